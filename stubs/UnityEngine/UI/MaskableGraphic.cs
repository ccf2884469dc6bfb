// Stand-in for UnityEngine.UI.MaskableGraphic (Unity UI): base of Image and Text.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
