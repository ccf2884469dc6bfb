// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled (OnEnable/OnDisable when its object is active).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                EngineLoop.Refresh(this);
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }

        internal override bool IsSwitchedOn { get { return mEnabled; } }
    }
}
