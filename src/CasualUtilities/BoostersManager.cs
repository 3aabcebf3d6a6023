/*
 * Keeps the registered boosters, tracks which are currently activated and rebroadcasts each
 * booster's events as manager-level events. AddBooster subscribes the private listeners to a
 * booster. After that, activation, abort, end and disposal update the lists and raise the matching
 * manager events. The combined BoosterEndedOrAborted fires after the specific event.
 */
using System.Collections.Generic;
namespace CasualUtilities
{
	public class BoostersManager
	{
		public delegate void BoosterEventHandler(Booster p_booster);

		public event BoosterEventHandler BoosterAdded;
		public event BoosterEventHandler BoosterRemoved;
		public event BoosterEventHandler BoosterActivated;
		public event BoosterEventHandler BoosterAborted;
		public event BoosterEventHandler BoosterEnded;
		public event BoosterEventHandler BoosterEndedOrAborted;
		
		protected List<Booster> m_boosters;

        public BoostersManager()
        {
            m_boosters = new List<Booster>();
            ActivatedBoosters = new List<Booster>();
        }

		public List<Booster> Boosters
		{
			// Returns a copy, so callers can change the registered set only through AddBooster or
			// disposal.
			get { return new List<Booster>(m_boosters); }
			private set { m_boosters = value; }
		}

		public List<Booster> ActivatedBoosters { get; set; }

        protected virtual void RaiseBoosterEvent(BoosterEventHandler p_event, Booster p_booster)
        {
            if (p_event != null)
            {
                p_event(p_booster);
            }
        }

		private void BoosterActivationListener(Booster p_booster)
		{
			ActivatedBoosters.Add(p_booster);

			RaiseBoosterEvent(BoosterActivated, p_booster);
		}
		
		private void BoosterAbortionListener(Booster p_booster)
		{
			ActivatedBoosters.Remove(p_booster);
			RaiseBoosterEvent(BoosterAborted, p_booster);
			RaiseBoosterEvent(BoosterEndedOrAborted, p_booster);
		}

		private void BoosterEndListener(Booster p_booster)
		{
			ActivatedBoosters.Remove(p_booster);
			RaiseBoosterEvent(BoosterEnded, p_booster);
			RaiseBoosterEvent(BoosterEndedOrAborted, p_booster);
		}

		private void BoosterDisposedListener(Booster p_booster)
		{
			// Only disposal removes a booster from the registered list.
			m_boosters.Remove(p_booster);
			RaiseBoosterEvent(BoosterRemoved, p_booster);
		}

		public virtual void ApplyPassiveBoosters()
		{
			foreach (Booster currentBooster in m_boosters)
			{
				if (currentBooster.Passive)
				{
					// Activate returns false, with no events, for a passive booster that is
					// already active, locked, used or Inactive.
					currentBooster.Activate();
				}
			}
        }

		public virtual void LockAll()
		{
			foreach (var currentBooster in m_boosters)
			{
                currentBooster.Locked = true;
			}
		}

		public virtual void UnlockAll()
		{
			foreach (var currentBooster in m_boosters)
			{
                currentBooster.Locked = false;
			}
		}

		public virtual void AddBooster(Booster p_booster)
		{
			// Nothing checks for duplicates, so adding the same booster twice subscribes twice and
			// each of its events reaches the manager twice.
			m_boosters.Add(p_booster);

            p_booster.OnActivation += new Booster.BoosterEventsHandler(BoosterActivationListener);
            p_booster.OnAbortion += new Booster.BoosterEventsHandler(BoosterAbortionListener);
            p_booster.OnEnd += new Booster.BoosterEventsHandler(BoosterEndListener);
            p_booster.OnDispose += new Booster.BoosterEventsHandler(BoosterDisposedListener);

			RaiseBoosterEvent(BoosterAdded, p_booster);
		}

	}
}
