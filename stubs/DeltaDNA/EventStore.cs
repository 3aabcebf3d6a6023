// Stand-in for the analytics SDK's event store: events kept in memory instead of files.
using System.Collections.Generic;

namespace DeltaDNA
{
    /// <summary>
    /// Push appends to the incoming list; Swap moves the incoming events to the outgoing list when
    /// that one is empty; Read gives the outgoing events.
    /// </summary>
    public class EventStore : IEventStore
    {
        private List<string> m_in = new List<string>();
        private List<string> m_out = new List<string>();

        public bool Push(string obj)
        {
            m_in.Add(obj);
            return true;
        }

        public bool Swap()
        {
            if (m_out.Count > 0)
                return false;
            List<string> tmp = m_out;
            m_out = m_in;
            m_in = tmp;
            return true;
        }

        public List<string> Read()
        {
            return new List<string>(m_out);
        }

        public void ClearOut()
        {
            m_out.Clear();
        }

        public void ClearAll()
        {
            m_in.Clear();
            m_out.Clear();
        }

        public void Dispose()
        {
            ClearAll();
        }
    }
}
