// Stand-in for UnityEngine.UI.Image (Unity UI): a UI image with its sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        // Nothing to size: sprites here have no pixels.
        public void SetNativeSize() { }
    }
}
