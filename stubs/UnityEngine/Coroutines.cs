// Engine stand-in: the coroutine scheduler, Invoke timers and SendMessage delivery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Coroutines
	{
		const int WaitNone = 0, WaitFrame = 1, WaitSeconds = 2, WaitEndOfFrame = 3;

		static readonly List<Coroutine> s_all = new List<Coroutine>();
		static long s_serial;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null.");
				return null;
			}
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.m_gameObject == null ? "" : owner.m_gameObject.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_methodName = methodName;
			co.m_stack.Push(routine);
			s_all.Add(co);
			Advance(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			co.m_stack.Clear();
		}

		/// <summary>Runs the coroutine until its next wait (nested routines run at once inside it).</summary>
		static void Advance(Coroutine co)
		{
			co.m_waitKind = WaitNone;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				co.m_waitSerial = ++s_serial;
				co.m_waitFrame = EngineLoop.frameCount;
				if (y == null) { co.m_waitKind = WaitFrame; return; }
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null)
				{
					co.m_waitKind = WaitSeconds;
					// The deadline here is counted on the real clock, so Time.timeScale never
					// stretches or pauses it in this stub, unlike Unity, where WaitForSeconds
					// counts scaled game time.
					co.m_waitUntil = Time.realtimeSinceStartupDouble + ws.m_Seconds;
					return;
				}
				if (y is WaitForEndOfFrame) { co.m_waitKind = WaitEndOfFrame; return; }
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_stack.Push(nested); continue; }
				// Any other yielded value, a Coroutine returned by StartCoroutine included, only
				// waits one frame in this stub, unlike Unity, where yielding a Coroutine waits
				// until that coroutine has finished.
				co.m_waitKind = WaitFrame;
				return;
			}
		}

		/// <summary>Resumes the coroutines whose wait is over: the normal pass after Update, or the end-of-frame pass.</summary>
		internal static void Process(bool endOfFrame)
		{
			long serial = s_serial;
			int frame = EngineLoop.frameCount;
			foreach (Coroutine co in s_all.ToArray())
			{
				if (co.m_done) continue;
				MonoBehaviour owner = co.m_owner;
				if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy) { Finish(co); continue; }
				if (co.m_waitSerial > serial) continue;
				bool ready;
				if (endOfFrame) ready = co.m_waitKind == WaitEndOfFrame;
				else
				{
					switch (co.m_waitKind)
					{
						case WaitFrame: ready = frame > co.m_waitFrame; break;
						case WaitSeconds: ready = frame > co.m_waitFrame && Time.realtimeSinceStartupDouble >= co.m_waitUntil; break;
						default: ready = false; break;
					}
				}
				if (ready) Advance(co);
			}
		}

		internal static void Compact() { s_all.RemoveAll(c => c.m_done); }

		internal static void Clear()
		{
			foreach (Coroutine co in s_all) Finish(co);
			s_all.Clear();
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine co in s_all)
				if (!co.m_done && ReferenceEquals(co.m_owner, owner) && ReferenceEquals(co.m_routine, routine)) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && !routine.m_done) Finish(routine);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_all)
				if (!co.m_done && ReferenceEquals(co.m_owner, owner) && co.m_methodName == methodName) Finish(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_all)
				if (!co.m_done && ReferenceEquals(co.m_owner, owner)) Finish(co);
		}
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public int frame;
			public bool cancelled;
		}

		static readonly List<Entry> s_all = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float time)
		{
			if (owner.m_destroyed) return;
			// The due time is counted on the real clock in this stub, unlike Unity, where an
			// Invoke delay counts scaled game time and stops while Time.timeScale is zero.
			s_all.Add(new Entry { owner = owner, method = method, time = Time.realtimeSinceStartupDouble + Math.Max(0f, time), frame = EngineLoop.frameCount });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Entry e in s_all)
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
			s_all.RemoveAll(e => e.cancelled);
		}

		internal static void Clear() { s_all.Clear(); }

		internal static void Process()
		{
			int frame = EngineLoop.frameCount;
			foreach (Entry e in s_all.ToArray())
			{
				if (e.cancelled) continue;
				if (e.owner.m_destroyed) { e.cancelled = true; continue; }
				if (frame <= e.frame || Time.realtimeSinceStartupDouble < e.time) continue;
				e.cancelled = true;
				MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.method, 0, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else Messages.Invoke(e.owner, m, null);
			}
			s_all.RemoveAll(x => x.cancelled);
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The most derived instance method of that name (public or not) with 0 or 1 parameter; for 1,
		/// one whose parameter accepts value (any, when value is null and matchValue is false).</summary>
		internal static MethodInfo FindMethod(Type type, string name, int paramCount, object value)
		{
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != paramCount) continue;
				if (paramCount == 1 && !Accepts(ps[0].ParameterType, value)) continue;
				return m;
			}
			return null;
		}

		static bool Accepts(Type t, object value)
		{
			if (value == null) return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
			return t.IsInstanceOfType(value);
		}

		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] result;
			if (s_cache.TryGetValue((type, name), out result)) return result;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					bool overridden = false;
					foreach (MethodInfo seen in list)
						if (seen.GetParameters().Length == m.GetParameters().Length && seen.GetBaseDefinition() == m.GetBaseDefinition()) overridden = true;
					if (!overridden) list.Add(m);
				}
			}
			result = list.ToArray();
			s_cache[(type, name)] = result;
			return result;
		}

		/// <summary>Calls the method; an IEnumerator result is started as a coroutine; errors are logged.</summary>
		internal static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !target.m_destroyed && target.m_gameObject != null && target.m_gameObject.activeInHierarchy)
				Coroutines.Start(target, routine, m.Name);
		}

		/// <summary>Delivers to every MonoBehaviour of go that has the method (no receiver is no error: the game
		/// sends with DontRequireReceiver only).</summary>
		internal static void Send(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go == null || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				MethodInfo m = null;
				object[] args = null;
				if (hasValue)
				{
					m = FindMethod(mb.GetType(), methodName, 1, value);
					if (m != null) args = new object[] { value };
					else m = FindMethod(mb.GetType(), methodName, 0, null);
				}
				else
				{
					m = FindMethod(mb.GetType(), methodName, 0, null);
					if (m == null)
					{
						m = FindMethod(mb.GetType(), methodName, 1, null);
						if (m != null)
						{
							ParameterInfo p = m.GetParameters()[0];
							args = new object[] { p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null) };
						}
					}
				}
				if (m != null) Invoke(mb, m, args);
			}
		}
	}
}
