/*
 * Tracks which objects hold a lock; it is not a threading lock. It counts as locked while its list
 * of holders is non-empty, and one holder may own several entries. The bool conversions let a
 * Mutex be tested directly in conditions.
 */
using System.Collections.Generic;

public class Mutex
{
    private List<object> m_locks;

    public Mutex()
    {
		m_locks = new List<object>();
	}

	public Mutex(Mutex p_other)
    {
        //create copy
        m_locks = new List<object>(p_other.m_locks);
	}

    public bool Locked
    {
        get { return m_locks.Count > 0; }
    }

    public int RequireLock(object p_requestSender, bool p_forceAppend = false)
    {
        // Compares by reference. An existing holder gets back the index of its first entry, unless
        // p_forceAppend adds another entry.
        int lockIndex = m_locks.FindIndex(lockReq => lockReq == p_requestSender);
        
        bool firstRequest = (lockIndex == -1);
        if(firstRequest || p_forceAppend)
        {
            lockIndex = m_locks.Count;
            m_locks.Add(p_requestSender);
        }
        return lockIndex;
    }

    public int ReleaseLock(object p_requestSender)
    {
        // Removes a single entry, so a holder added twice still keeps the lock. Example: [A, B, A]
        // leaves 2 entries after ReleaseLock(A).
        m_locks.Remove(p_requestSender);
        return m_locks.Count;
    }

    public int ReleaseAllLocks(object p_requestSender)
    {
        m_locks.RemoveAll(lockReq => lockReq == p_requestSender);
        return m_locks.Count;
    }

    public void Free()
    {
        m_locks.Clear();
    }

    /*
     * Operator Overloading in the style of nullable types (.NET)
    */
    
    public static bool operator true(Mutex p_mutex)
    {
        return p_mutex.Locked;
    }
    
    public static bool operator false(Mutex p_mutex)
    {
        return !p_mutex.Locked;
    }

    public static implicit operator bool(Mutex p_mutex)
    {
        return p_mutex.Locked;
    }
}
