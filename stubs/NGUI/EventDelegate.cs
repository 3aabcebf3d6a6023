// Stand-in for NGUI: EventDelegate, a call kept as target + method name (run by reflection) or as a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>One argument of the method: a fixed value.</summary>
	[Serializable]
	public class Parameter
	{
		/// <summary>
		/// This stub holds only a fixed value given to the constructor and has no setter. NGUI's
		/// Parameter can also take its value from a field or property of another object, and its
		/// value can be set.
		/// </summary>
		[NonSerialized] object mValue;

		public Parameter() { }
		public Parameter(object val) { mValue = val; }

		public object value { get { return mValue; } }
	}

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;

	[NonSerialized] Callback mCallback;
	[NonSerialized] Parameter[] mParameters;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public void Set(Callback call)
	{
		mCallback = call;
		mParameters = null;
		target = call != null ? call.Target as MonoBehaviour : null;
		methodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mParameters = null;
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>A callback, or a live target with a method name (a destroyed target is not valid).</summary>
	public bool isValid
	{
		get
		{
			if (mCallback != null) return !(mCallback.Target is UnityEngine.Object) || (UnityEngine.Object)mCallback.Target != null;
			return target != null && !string.IsNullOrEmpty(methodName);
		}
	}

	/// <summary>The method's arguments: one slot per parameter of the target's method (empty for a callback).</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = mCallback == null ? FindMethod(-1) : null;
				int count = m != null ? m.GetParameters().Length : 0;
				mParameters = new Parameter[count];
				for (int i = 0; i < count; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	MethodInfo FindMethod(int paramCount)
	{
		if (ReferenceEquals(target, null) || string.IsNullOrEmpty(methodName)) return null;
		MethodInfo found = null;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName) continue;
				int n = m.GetParameters().Length;
				if (n == paramCount) return m;
				if (found == null || (paramCount < 0 && n < found.GetParameters().Length)) found = m;
			}
			if (found != null && paramCount < 0) return found;
		}
		return found;
	}

	/// <summary>Runs the call; false when there is nothing to run (no method, or a destroyed target).</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		int count = mParameters != null ? mParameters.Length : -1;
		MethodInfo method = FindMethod(count);
		if (method == null)
		{
			Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
			return false;
		}
		ParameterInfo[] infos = method.GetParameters();
		object[] args = null;
		if (infos.Length > 0)
		{
			args = new object[infos.Length];
			for (int i = 0; i < infos.Length; i++)
			{
				Parameter p = mParameters != null && i < mParameters.Length ? mParameters[i] : null;
				object v = p != null ? p.value : null;
				args[i] = v ?? (infos[i].ParameterType.IsValueType ? Activator.CreateInstance(infos[i].ParameterType) : null);
			}
		}
		try
		{
			method.Invoke(target, args);
		}
		catch (TargetInvocationException ex)
		{
			ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback) obj = new EventDelegate((Callback)obj);
		EventDelegate other = obj as EventDelegate;
		if (other == null) return obj == null && !isValid;
		if (mCallback != null && other.mCallback != null) return mCallback.Equals(other.mCallback);
		return ReferenceEquals(target, other.target) && methodName == other.methodName;
	}

	public override int GetHashCode() { return methodName != null ? methodName.GetHashCode() : 0; }

	public override string ToString()
	{
		if (ReferenceEquals(target, null)) return mCallback != null ? "[delegate]" : null;
		return target.GetType().Name + "/" + methodName;
	}

	/// <summary>Runs every delegate of the list; a oneShot one is removed once run. A callback may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try
				{
					del.Execute();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback unless the list already holds it; returns the list's entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(callback)) return existing;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	/// <summary>Adds a copy of ev (same call and parameters) unless the list already holds an equal one.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(ev)) return;
		EventDelegate copy = new EventDelegate();
		copy.target = ev.target;
		copy.methodName = ev.methodName;
		copy.mCallback = ev.mCallback;
		if (ev.mParameters != null) copy.mParameters = (Parameter[])ev.mParameters.Clone();
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return Remove(list, new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
