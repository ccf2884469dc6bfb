// Stand-in for UnityEngine.UI.Graphic (Unity UI): a UI element with a tint colour (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color mColor = Color.white;

        public virtual Color color { get { return mColor; } set { mColor = value; } }
    }
}
