// Stand-in for UnityEngine.UI.Selectable (Unity UI): base of the controls, with the interactable switch.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
