using System.Collections.Generic;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// A popup under the UI root. Close destroys it and runs onClose; Cancel (its cancel button,
    /// or the back key when PopUpTools registered it) closes it, then runs onCancel.
    /// </summary>
    public class PopUp : BaseMonoBehaviour
    {
        public List<EventDelegate> onCancel;
        public List<EventDelegate> onClose;

        private bool m_closed;

        public void Close()
        {
            if (m_closed)
                return;
            m_closed = true;

            AndroidKeysManager.RemoveMethod(Cancel);
            Destroy(gameObject);
            EventDelegate.Execute(onClose);
        }

        public void Cancel()
        {
            if (m_closed)
                return;
            Close();
            EventDelegate.Execute(onCancel);
        }
    }
}
