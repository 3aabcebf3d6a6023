using System.Collections.Generic;
using LitJson;
using TELVOVIO.ClanOfTheCloud;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// A dream the player saves crystals for; price is the crystals one ticket costs. Ticket
    /// counts and the gauge follow the account's crystals.
    /// </summary>
    public class Dream
    {
        public int id = 0;
        public string titleLocalization;
        public string descriptionLocalization;
        public string mediaURL;
        public int price = 0;

        public int IntDreamTickets
        {
            get { return price > 0 ? AccountCrystals / price : 0; }
        }

        public Vector3 PourcentNextTicket
        {
            get { return GetPourcentNextTicket(AccountCrystals); }
        }

        /// <summary>
        /// A gauge scale: x is the share of the way to the next ticket, y and z are 1; zero when
        /// the dream has no price.
        /// </summary>
        public Vector3 GetPourcentNextTicket(int _crystals)
        {
            if (price <= 0)
                return Vector3.zero;
            return new Vector3((float)(Mathf.Max(0, _crystals) % price) / price, 1f, 1f);
        }

        static int AccountCrystals
        {
            get { return AccountManager.Instance != null ? (int)AccountManager.Instance.userAccount.jadCrystals : 0; }
        }
    }

    /// <summary>
    /// The dreams on the game server and the one the player chose (on the website).
    /// </summary>
    public class DreamManager : Singleton<DreamManager>
    {
        /// <summary>The player's chosen dream, null when none.</summary>
        public Dream dream = null;
        /// <summary>Executed each time the chosen dream has been reloaded.</summary>
        public List<EventDelegate> OnDreamLoaded = new List<EventDelegate>();

        private List<Dream> m_dreams = new List<Dream>();

        public bool HasDream()
        {
            return dream != null && dream.id > 0;
        }

        /// <summary>
        /// The dream with this id from the server's list (the last list read when the server does
        /// not answer); null for 0 or an unknown id.
        /// </summary>
        public Dream GetDreamByID(int _id)
        {
            if (_id <= 0)
                return null;
            if (Singleton<CloudBuilderManager>.Instance != null)
                Singleton<CloudBuilderManager>.Instance.RunBatch("GetDreams", null, ReadDreams, null);
            return m_dreams.Find(d => d.id == _id);
        }

        /// <summary>Reloads the account's chosen dream, then executes OnDreamLoaded.</summary>
        public void LoadDream()
        {
            dream = AccountManager.Instance != null ? GetDreamByID((int)AccountManager.Instance.userAccount.chosenDream) : null;
            EventDelegate.Execute(OnDreamLoaded);
        }

        void ReadDreams(JsonData _list)
        {
            m_dreams.Clear();
            for (int i = 0; i < _list.Count; i++)
            {
                m_dreams.Add(new Dream()
                {
                    id = CloudBuilderManager.JsonInt(_list[i], "id"),
                    titleLocalization = CloudBuilderManager.JsonString(_list[i], "title"),
                    descriptionLocalization = CloudBuilderManager.JsonString(_list[i], "description"),
                    mediaURL = CloudBuilderManager.JsonString(_list[i], "mediaURL"),
                    price = CloudBuilderManager.JsonInt(_list[i], "price"),
                });
            }
        }
    }
}
