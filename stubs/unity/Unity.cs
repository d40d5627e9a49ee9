// Stand-in for the UnityEngine types the game uses (MonoBehaviour with pumped coroutines and messages, GameObject, HideInInspector, AndroidJava*, QualitySettings, Application, SystemInfo, RenderTextureFormat).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		private static readonly List<Coroutine> running_ = new List<Coroutine>();

		// runs the routine up to its first yield now, the rest from StepCoroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			if (c.Step()) running_.Add(c);
			return c;
		}

		// once a frame (after the update): resumes every waiting coroutine
		public static void StepCoroutines()
		{
			foreach (Coroutine c in running_.ToArray())
			{
				if (!c.Step()) running_.Remove(c);
			}
		}

		// Unity's message call: runs the behaviour's method of that name (public or not, anywhere up its class chain); an exception is logged, as in Unity
		public void SendMessage(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null); }
				catch (Exception e) { Debug.LogError(e); }
				return;
			}
		}

		// Object.Destroy: the behaviour gets OnDestroy
		public static void Destroy(MonoBehaviour behaviour) { behaviour.SendMessage("OnDestroy"); }

		// one fixed-rate step of the host for these behaviours: FixedUpdate of each, then the waiting coroutines resume
		public static void FixedFrame(params MonoBehaviour[] behaviours)
		{
			foreach (MonoBehaviour b in behaviours) b.SendMessage("FixedUpdate");
			StepCoroutines();
		}
	}

	// a scene object, as far as adding a behaviour goes: Awake runs at once, as in Unity
	public class GameObject
	{
		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T c = new T();
			c.SendMessage("Awake");
			return c;
		}
	}

	public class Coroutine
	{
		private readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		private float wait_;
		private Coroutine waitFor_;
		internal bool done_;

		internal Coroutine(IEnumerator routine)
		{
			stack_.Push(routine);
		}

		// false when finished (an exception is logged and ends the coroutine, as in Unity). Yields: null/other = next frame, WaitForSeconds = after Time.deltaTime adds up, IEnumerator = nested, Coroutine = until it ends
		internal bool Step()
		{
			try
			{
				return Resume();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				done_ = true;
				return false;
			}
		}

		private bool Resume()
		{
			if (waitFor_ != null)
			{
				if (!waitFor_.done_) return true;
				waitFor_ = null;
			}
			if (wait_ > 0)
			{
				wait_ -= Time.deltaTime;
				if (wait_ > 0) return true;
			}
			while (stack_.Count > 0)
			{
				IEnumerator e = stack_.Peek();
				if (!e.MoveNext())
				{
					stack_.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) { stack_.Push(nested); continue; }
				if (y is WaitForSeconds w) wait_ = w.m_Seconds;
				else if (y is Coroutine c && !c.done_) waitFor_ = c;
				return true;
			}
			done_ = true;
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute
	{
	}

	// no Java VM here: calls do nothing and every answer is the default value
	public class AndroidJavaObject
	{
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public T Get<T>(string field) { return default(T); }
	}

	public static class AndroidJNIHelper
	{
		// Unity's switch that logs the calls made through the JNI helpers
		public static bool debug;

		internal static void LogCall(string className, string method, object[] args)
		{
			if (!debug) return;
			var shown = new List<string>();
			foreach (object a in args) shown.Add(a is string ? "\"" + a + "\"" : "" + a);
			Debug.Log("AndroidJNI: " + className + "." + method + "(" + string.Join(", ", shown) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private readonly string className_;

		public AndroidJavaClass(string className)
		{
			className_ = className;
		}

		public void CallStatic(string method, params object[] args) { AndroidJNIHelper.LogCall(className_, method, args); }
		public T CallStatic<T>(string method, params object[] args) { AndroidJNIHelper.LogCall(className_, method, args); return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	public enum RenderTextureFormat { ARGB32, Depth, ARGB4444, RGB565 }

	public static class SystemInfo
	{
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}
}
