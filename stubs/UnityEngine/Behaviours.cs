// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (Invoke, coroutines) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal bool m_started;

		/// <summary>Calls the named method after time seconds (scaled time); it still fires while disabled or inactive.</summary>
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

		/// <summary>Runs the routine at once up to its first yield; stops when this is destroyed or its object deactivated.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		/// <summary>As Unity: stops only the coroutines started by this method name, and StartCoroutine here takes none, so it stops nothing.</summary>
		public void StopCoroutine(string methodName) { }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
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

	/// <summary>A scene load in progress: held while allowSceneActivation is false.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		public bool isDone { get { return m_isDone; } }
		public bool allowSceneActivation { get; set; }

		public AsyncOperation() { allowSceneActivation = true; }
	}
}
