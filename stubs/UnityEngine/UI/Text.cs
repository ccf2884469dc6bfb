// Stand-in for UnityEngine.UI.Text (Unity UI): a UI label holding its text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string mText = "";

        public virtual string text { get { return mText; } set { mText = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }
}
