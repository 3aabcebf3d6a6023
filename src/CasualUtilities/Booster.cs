/*
 * A booster component whose lifecycle runs from activation to abort or end, then disposal, raising
 * an event at each step for listeners such as a manager and a button. Public methods check and set
 * the state flags, then hand game-specific work to the hooks a subclass implements. Unity calls
 * Awake, which copies m_passive into Passive before InitializeBooster, and Update, which runs
 * UpdateBooster only while activated or when ForceUpdateWhenInactive is set.
 */
using UnityEngine;

namespace CasualUtilities
{
	public abstract class Booster : MonoBehaviour
	{
        public delegate void BoosterEventsHandler(Booster p_booster);
        public event BoosterEventsHandler OnActivation;
        public event BoosterEventsHandler OnAbortion;
        public event BoosterEventsHandler OnEnd;
        public event BoosterEventsHandler OnDispose;

        public bool m_passive;
        public UIAtlas m_atlas;
        public string m_iconName;
        public string m_type;

        public bool Locked { get; set; }
        public bool Activated { get; protected set; }
        public bool Inactive { get; set; }
        public bool Passive { get; protected set; }
        public bool Used { get; protected set; }
        public bool ForceUpdateWhenInactive { get; protected set; }

        private void SafeEventCallback(BoosterEventsHandler p_event)
        {
            if (p_event != null)
                p_event(this);
        }
        public bool Activate()
        {
            if (Activated || Inactive)
                return false;

            // Here the booster is neither active nor Inactive, so it turns on only when neither
            // Locked nor Used. Activated is set before the event, so OnActivation listeners
            // already see it true.
            Activated = !Locked && !Used;

            if (Activated)
            {
                SafeEventCallback(OnActivation);
                ActivateBooster();
            }

            return Activated;
		}
		
		public void ActivateWithoutFeedback()
		{
			Activate();
		}

        public void Dispose()
        {
            DisposeBooster();
            SafeEventCallback(OnDispose);
        }
		
		public bool Abort()
		{
			if (!Activated)
				return false;
			
			// Success depends on whether AbortBooster really cleared Activated. The default hook
			// keeps passive boosters active, so for them Abort returns false and raises no event.
			bool t_activated = Activated;
			AbortBooster();
			if (t_activated && !Activated)
			{
				SafeEventCallback(OnAbortion);
				return true;
			}

            return false;
		}
        public void End()
        {
            if (!Activated)
                return;
            Activated = false;
            // OnEnd fires before EndBooster, so under the default hook listeners still see Used as
            // false.
            SafeEventCallback(OnEnd);
            EndBooster();
        }

        void Update()
        {
			if (Activated || ForceUpdateWhenInactive)
			{
				UpdateBooster();
			}
        }

        protected virtual void Awake()
        {
            Passive = m_passive;
			ForceUpdateWhenInactive = false;
            InitializeBooster();
        }

        protected virtual void EndBooster()
        {
            Used = true;
        }
		
		protected virtual void AbortBooster()
		{
			if(!Passive)
			{
				Activated = false;
			}
		}
        protected abstract void InitializeBooster();
        protected abstract void ActivateBooster();
        protected abstract void UpdateBooster();
        protected abstract void DisposeBooster();
	}
}
