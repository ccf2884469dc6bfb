// Stand-in for TMPro.TMPro_EventManager (TextMesh Pro): the text-changed event; cleared on EngineLoop.ResetState.
using UnityEngine;

namespace TMPro
{
    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();

        static TMPro_EventManager()
        {
            EngineLoop.ResetState += TEXT_CHANGED_EVENT.Clear;
        }
    }
}
