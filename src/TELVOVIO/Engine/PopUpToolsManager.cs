using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Loading boxes shown after a delay unless cancelled first.
    /// </summary>
    public class PopUpToolsManager : Singleton<PopUpToolsManager>
    {
        public class CreateBoxCall
        {
            public string message;
            public bool cancelled;
            public PopUp popup;
        }

        private List<CreateBoxCall> m_calls = new List<CreateBoxCall>();

        /// <summary>
        /// A "LoadingBox" popup with the message, at once for a delay of 0; it has no button and
        /// stays until CancelOrClosePopUp.
        /// </summary>
        public CreateBoxCall CreateDelayedLoadingBox(string message, float delay)
        {
            CreateBoxCall call = new CreateBoxCall();
            call.message = message;
            m_calls.Add(call);

            if (delay <= 0f)
                Show(call);
            else
                StartCoroutine(ShowAfter(call, delay));
            return call;
        }

        /// <summary>
        /// Cancels the call's box if not shown yet, else closes it; null does so for every pending
        /// or open loading box.
        /// </summary>
        public void CancelOrClosePopUp(CreateBoxCall call)
        {
            foreach (CreateBoxCall c in call == null ? m_calls.ToArray() : new CreateBoxCall[] { call })
            {
                c.cancelled = true;
                if (c.popup != null)
                    c.popup.Close();
                m_calls.Remove(c);
            }
        }

        private IEnumerator ShowAfter(CreateBoxCall call, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (!call.cancelled)
                Show(call);
        }

        private void Show(CreateBoxCall call)
        {
            call.popup = PopUpTools.Create("LoadingBox", call.message, string.Empty, null, null, null, null, null, false);
        }
    }
}
