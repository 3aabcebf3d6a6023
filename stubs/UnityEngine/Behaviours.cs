// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (Invoke, coroutines) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal bool m_started;

		/// <summary>Calls the named method after time seconds (scaled time); it still fires while disabled or inactive.</summary>
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		/// <summary>Runs the routine at once up to its first yield; stops when this is destroyed or its object deactivated.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, 1 - (value != null ? 1 : 0));
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_routine == routine) Engine.StopCoroutine(c);
		}
		/// <summary>As Unity: stops only the coroutines started by this method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_methodName == methodName) Engine.StopCoroutine(c);
		}
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) Engine.StopCoroutine(c); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;
		internal int m_yieldFrame;
		internal float m_waitUntil;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A scene load in progress: held at progress 0.9 while allowSceneActivation is false.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_progress; } }
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }

		public AsyncOperation() { allowSceneActivation = true; }
	}
}
