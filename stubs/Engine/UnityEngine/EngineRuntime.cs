// NOT Unity API: the stand-in engine's own runtime, the part of the engine player that the host and tests drive.
//
//   EngineRuntime.Init(dataPath, persistentPath)   reset everything; set Application.dataPath / persistentDataPath
//   EngineRuntime.SceneBuilder = name => { ... }   called when a scene is loaded: build its root objects
//   EngineRuntime.FrameEnd = () => { ... }         called at the end of each frame (the host's own work between frames)
//   EngineRuntime.LoadScene(name)                  load a scene now (the first scene); the game uses Application.LoadLevel
//   EngineRuntime.Step(dt)                         one frame: time, input, Start/Update/invokes/coroutines/LateUpdate,
//                                                  end-of-frame coroutines, destroys, a pending level load
//   EngineRuntime.PressKey / KeyDown / KeyUp       keys, seen by Input from the next Step
//   EngineRuntime.SetMousePosition / MouseDown / MouseUp / Touch   pointer (screen pixels, origin bottom-left)
//   EngineRuntime.Pause(bool)                      OnApplicationPause to every script
//   EngineRuntime.Quit()                           OnApplicationQuit to every script, PlayerPrefs saved; IsQuitting set
//   EngineRuntime.IsQuitting                       set once Quit (or the game's Application.Quit) ran
//   EngineRuntime.LogHandler, Exceptions           where Debug output goes; exceptions thrown by scripts
//   EngineRuntime.ScreenWidth / ScreenHeight       Screen.width / height (default 1280 x 720)
//   EngineRuntime.SceneObjects()                   every object of the scene (the host's `show` lists the roots)
//   AndroidBridge (stubs/Engine/Android)           the Java side: its calls log, callback object name, platform
//
// Missing art: see Placeholders.cs (what Resources.Load / WWW.assetBundle hand out, and how Find / GetComponent
// fill in a placeholder's children).
//
// Single-threaded: everything here runs on the thread that calls Step; WWW downloads finish on other threads but
// are taken in by Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineRuntime
	{
		// Builds the root objects of the named scene (what the scene file would hold).
		public static Action<string> SceneBuilder;
		// Called at the end of each frame, after the destroys and a level load.
		public static Action FrameEnd;
		// Where Debug output goes; by default standard error.
		public static Action<string> LogHandler = s => Console.Error.WriteLine(s);
		// Exceptions thrown by the game's scripts (the engine logs them and carries on).
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;

		public static bool IsQuitting { get; private set; }

		private static readonly List<GameObject> s_lstObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_lstBehaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_lstCoroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_lstInvokes = new List<InvokeEntry>();
		private static readonly List<Object> s_lstDestroy = new List<Object>();
		private static readonly List<KeyValuePair<float, Object>> s_lstTimedDestroy = new List<KeyValuePair<float, Object>>();
		private static readonly List<Action> s_lstPollers = new List<Action>();
		private static readonly List<string> s_lstLevelNames = new List<string>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_dictMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static string s_strPendingLevel;
		private static AsyncOperation s_pendingAsync;

		private class InvokeEntry
		{
			public MonoBehaviour mb;
			public string strMethod;
			public float fTime;
			public float fRepeat;
		}

		public static void Init(string dataPath, string persistentPath)
		{
			s_lstObjects.Clear();
			s_lstBehaviours.Clear();
			s_lstCoroutines.Clear();
			s_lstInvokes.Clear();
			s_lstDestroy.Clear();
			s_lstTimedDestroy.Clear();
			s_lstPollers.Clear();
			s_lstLevelNames.Clear();
			Exceptions.Clear();
			s_strPendingLevel = null;
			s_pendingAsync = null;
			IsQuitting = false;
			Application.Reset(dataPath, persistentPath);
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			Resources.Reset();
			AndroidBridge.Reset();
		}

		public static void LoadScene(string name)
		{
			DoLoadLevel(name);
		}

		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (Action poll in s_lstPollers.ToArray())
				poll();
			if (s_pendingAsync != null)
				s_pendingAsync.Advance();

			for (int nPass = 0; nPass < 8; nPass++)
			{
				bool bAny = false;
				foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
				{
					if (mb.m_bStarted || !mb.m_bAwoken || mb.m_bDestroyed || !mb.isActiveAndEnabled)
						continue;
					mb.m_bStarted = true;
					bAny = true;
					CallMessage(mb, "Start", null);
				}
				if (!bAny)
					break;
			}

			foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
			{
				if (mb.m_bStarted && !mb.m_bDestroyed && mb.isActiveAndEnabled)
					CallMessage(mb, "Update", null);
			}

			RunInvokes();
			RunCoroutines(false);

			foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
			{
				if (mb.m_bStarted && !mb.m_bDestroyed && mb.isActiveAndEnabled)
					CallMessage(mb, "LateUpdate", null);
			}

			for (int i = s_lstTimedDestroy.Count - 1; i >= 0; i--)
			{
				if (s_lstTimedDestroy[i].Key <= Time.time)
				{
					DestroyLater(s_lstTimedDestroy[i].Value, 0f);
					s_lstTimedDestroy.RemoveAt(i);
				}
			}

			RunCoroutines(true);
			ProcessDestroys();

			if (s_strPendingLevel != null)
			{
				string strLevel = s_strPendingLevel;
				s_strPendingLevel = null;
				DoLoadLevel(strLevel);
			}
			if (s_pendingAsync != null && s_pendingAsync.ReadyToActivate)
			{
				AsyncOperation op = s_pendingAsync;
				s_pendingAsync = null;
				DoLoadLevel(op.m_strLevel);
				op.Finish();
			}
			// What OnLevelWasLoaded destroyed is gone before the next frame, as in the engine (before rendering).
			ProcessDestroys();
			if (FrameEnd != null)
				FrameEnd();
		}

		public static void PressKey(KeyCode key)
		{
			Input.Queue(0, () => Input.SetKey(key, true));
			Input.Queue(1, () => Input.SetKey(key, false));
		}

		public static void KeyDown(KeyCode key)
		{
			Input.Queue(0, () => Input.SetKey(key, true));
		}

		public static void KeyUp(KeyCode key)
		{
			Input.Queue(0, () => Input.SetKey(key, false));
		}

		public static void SetMousePosition(float x, float y)
		{
			Input.Queue(0, () => Input.SetMousePosition(x, y));
		}

		public static void MouseDown(int button)
		{
			Input.Queue(0, () => Input.SetMouseButton(button, true));
		}

		public static void MouseUp(int button)
		{
			Input.Queue(0, () => Input.SetMouseButton(button, false));
		}

		// A tap at a screen point: button 0 goes down in the next frame and up two frames later, held as a finger
		// is, over at least one of the fight's fixed steps (50 ms), in which alone the cannon reads the press.
		public static void Touch(float x, float y)
		{
			Input.Queue(0, () =>
			{
				Input.SetMousePosition(x, y);
				Input.SetMouseButton(0, true);
			});
			Input.Queue(2, () => Input.SetMouseButton(0, false));
		}

		public static void Pause(bool bPause)
		{
			Broadcast("OnApplicationPause", bPause);
		}

		public static void Quit()
		{
			if (IsQuitting)
				return;
			IsQuitting = true;
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// ---- inside the stand-in ----

		internal static void Log(string str)
		{
			Action<string> handler = LogHandler;
			if (handler != null)
				handler(str);
		}

		internal static void Broadcast(string strMessage, object arg)
		{
			foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
			{
				if (!mb.m_bDestroyed && mb.m_gameObject.activeInHierarchy)
					CallMessage(mb, strMessage, arg);
			}
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			return s_lstObjects;
		}

		internal static void RegisterGameObject(GameObject go)
		{
			s_lstObjects.Add(go);
		}

		internal static void AddPoller(Action poll)
		{
			s_lstPollers.Add(poll);
		}

		internal static void RemovePoller(Action poll)
		{
			s_lstPollers.Remove(poll);
		}

		internal static void RequestLevel(string name)
		{
			s_strPendingLevel = name;
		}

		internal static void RequestLevelAsync(AsyncOperation op)
		{
			s_pendingAsync = op;
		}

		internal static int LevelIndex(string name)
		{
			int n = s_lstLevelNames.IndexOf(name);
			if (n < 0)
			{
				s_lstLevelNames.Add(name);
				n = s_lstLevelNames.Count - 1;
			}
			return n;
		}

		private static void DoLoadLevel(string name)
		{
			foreach (GameObject go in s_lstObjects.ToArray())
			{
				if (!go.m_bDestroyed && go.transform.m_parent == null && !go.m_bDontDestroyOnLoad)
					DestroyNow(go);
			}
			Application.s_strLoadedLevelName = name;
			int nLevel = LevelIndex(name);
			if (SceneBuilder != null)
			{
				try
				{
					SceneBuilder(name);
				}
				catch (Exception e)
				{
					ReportException(e);
				}
			}
			Broadcast("OnLevelWasLoaded", nLevel);
		}

		// Runs after the action a change that may switch objects on or off in the hierarchy (SetActive, parent),
		// sending Awake/OnEnable or OnDisable to the scripts whose state changed.
		internal static void ChangeActive(GameObject go, Action change)
		{
			if (go.m_bIsAsset)
			{
				change();
				return;
			}
			List<GameObject> lstSubtree = new List<GameObject>();
			CollectSubtree(go, lstSubtree);
			bool[] arrBefore = new bool[lstSubtree.Count];
			for (int i = 0; i < lstSubtree.Count; i++)
				arrBefore[i] = lstSubtree[i].activeInHierarchy;
			change();
			for (int i = 0; i < lstSubtree.Count; i++)
			{
				GameObject g = lstSubtree[i];
				bool bNow = g.activeInHierarchy;
				if (bNow == arrBefore[i] || g.m_bDestroyed)
					continue;
				g.m_bWasActive |= bNow;
				foreach (Component c in g.m_lstComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_bDestroyed)
						continue;
					if (bNow)
						Activate(mb);
					else
						Deactivate(mb, true);
				}
			}
		}

		private static void CollectSubtree(GameObject go, List<GameObject> lst)
		{
			lst.Add(go);
			foreach (Transform child in go.transform.m_lstChildren)
				CollectSubtree(child.m_gameObject, lst);
		}

		private static void Activate(MonoBehaviour mb)
		{
			Awaken(mb);
			if (mb.m_bEnabled && !mb.m_bOnEnableCalled && !mb.m_bDestroyed && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_bOnEnableCalled = true;
				CallMessage(mb, "OnEnable", null);
			}
		}

		// Awake, once.
		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.m_bAwoken && !mb.m_gameObject.m_bIsAsset)
			{
				mb.m_bAwoken = true;
				CallMessage(mb, "Awake", null);
			}
		}

		private static void Deactivate(MonoBehaviour mb, bool bStopCoroutines)
		{
			if (bStopCoroutines)
				StopCoroutines(mb, null);
			if (mb.m_bOnEnableCalled)
			{
				mb.m_bOnEnableCalled = false;
				CallMessage(mb, "OnDisable", null);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			GameObject go = c.m_gameObject;
			MonoBehaviour mb = c as MonoBehaviour;
			if (go.m_bIsAsset || mb == null)
				return;
			s_lstBehaviours.Add(mb);
			if (go.activeInHierarchy)
				Activate(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_gameObject == null || mb.m_gameObject.m_bIsAsset || !mb.m_gameObject.activeInHierarchy)
				return;
			if (mb.m_bEnabled)
				Activate(mb);
			else
				Deactivate(mb, false);
		}

		// Makes the objects of a freshly cloned hierarchy part of the scene and wakes their scripts.
		internal static void AdoptClone(GameObject root)
		{
			List<GameObject> lst = new List<GameObject>();
			CollectSubtree(root, lst);
			foreach (GameObject g in lst)
			{
				g.m_bIsAsset = false;
				s_lstObjects.Add(g);
				foreach (Component c in g.m_lstComponents)
				{
					if (c is MonoBehaviour)
						s_lstBehaviours.Add((MonoBehaviour)c);
				}
			}
			foreach (GameObject g in lst)
			{
				if (!g.activeInHierarchy || g.m_bDestroyed)
					continue;
				g.m_bWasActive = true;
				foreach (Component c in g.m_lstComponents.ToArray())
				{
					if (c is MonoBehaviour && !c.m_bDestroyed)
						Activate((MonoBehaviour)c);
				}
			}
		}

		// ---- messages ----

		// The message method of that name (any visibility, the most derived class first); with bWithArg a
		// one-parameter method is preferred to a parameterless one, otherwise the other way round.
		private static MethodInfo FindMethod(Type type, string strName, bool bWithArg)
		{
			Dictionary<string, MethodInfo> dict;
			if (!s_dictMethods.TryGetValue(type, out dict))
			{
				dict = new Dictionary<string, MethodInfo>();
				s_dictMethods[type] = dict;
			}
			string strKey = bWithArg ? strName + "/1" : strName;
			MethodInfo method;
			if (dict.TryGetValue(strKey, out method))
				return method;
			int nWant = bWithArg ? 1 : 0;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int nParams = m.GetParameters().Length;
					if (m.Name != strName || nParams > 1 || m.IsGenericMethodDefinition)
						continue;
					if (method == null || (nParams == nWant && method.GetParameters().Length != nWant))
						method = m;
				}
				if (method != null)
					break;
			}
			dict[strKey] = method;
			return method;
		}

		// Calls the named message on the script if it has it; false when it has none.
		internal static bool CallMessage(MonoBehaviour mb, string strName, object arg)
		{
			MethodInfo method = FindMethod(mb.GetType(), strName, arg != null);
			if (method == null)
				return false;
			// A message written as an IEnumerator (IEnumerator Start()) runs as a coroutine.
			IEnumerator routine = Invoke(mb, method, arg) as IEnumerator;
			if (routine != null)
				StartCoroutine(mb, routine, null);
			return true;
		}

		private static object Invoke(MonoBehaviour mb, MethodInfo method, object arg)
		{
			ParameterInfo[] arrParams = method.GetParameters();
			object[] args = null;
			if (arrParams.Length == 1)
			{
				Type pt = arrParams[0].ParameterType;
				if (arg == null && pt.IsValueType)
					arg = Activator.CreateInstance(pt);
				else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
					arg = Convert.ChangeType(arg, pt);
				args = new object[] { arg };
			}
			try
			{
				return method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				ReportException(e);
			}
			return null;
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Log("Exception: " + e);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour mb, string strMethod, float fTime, float fRepeat)
		{
			s_lstInvokes.Add(new InvokeEntry { mb = mb, strMethod = strMethod, fTime = Time.time + fTime, fRepeat = fRepeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string strMethod)
		{
			s_lstInvokes.RemoveAll(e => ReferenceEquals(e.mb, mb) && (strMethod == null || e.strMethod == strMethod));
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_lstInvokes.ToArray())
			{
				if (!s_lstInvokes.Contains(e))
					continue;
				if (e.mb.m_bDestroyed)
				{
					s_lstInvokes.Remove(e);
					continue;
				}
				if (e.fTime > Time.time)
					continue;
				if (e.fRepeat > 0f)
					e.fTime += e.fRepeat;
				else
					s_lstInvokes.Remove(e);
				if (!CallMessage(e.mb, e.strMethod, null))
					Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.strMethod + " couldn't be called.");
			}
		}

		// ---- coroutines ----

		internal static IEnumerator CallCoroutineMethod(MonoBehaviour mb, string strMethod)
		{
			MethodInfo method = FindMethod(mb.GetType(), strMethod, false);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + strMethod + "' couldn't be started!");
				return null;
			}
			return Invoke(mb, method, null) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string strMethod)
		{
			if (routine == null)
				return null;
			if (mb.m_gameObject.m_bIsAsset || !mb.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = mb, m_routine = routine, m_strMethod = strMethod };
			s_lstCoroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string strMethod)
		{
			foreach (Coroutine co in s_lstCoroutines.ToArray())
			{
				if (ReferenceEquals(co.m_owner, mb) && (strMethod == null || co.m_strMethod == strMethod))
					Finish(co);
			}
		}

		private static void Finish(Coroutine co)
		{
			co.m_bDone = true;
			s_lstCoroutines.Remove(co);
		}

		private static void Resume(Coroutine co)
		{
			bool bMore;
			try
			{
				bMore = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				ReportException(e);
				bMore = false;
			}
			if (co.m_bDone)
				return;
			if (!bMore)
			{
				Finish(co);
				return;
			}
			object wait = co.m_routine.Current;
			co.m_nYieldFrame = Time.frameCount;
			if (wait is WaitForSeconds)
				co.m_fResumeTime = Time.time + ((WaitForSeconds)wait).m_fSeconds;
			else if (wait is IEnumerator)
				wait = StartCoroutine(co.m_owner, (IEnumerator)wait, null);
			co.m_wait = wait;
		}

		private static bool IsReady(Coroutine co)
		{
			object wait = co.m_wait;
			if (wait is WaitForSeconds)
				return Time.time >= co.m_fResumeTime;
			if (wait is Coroutine)
				return ((Coroutine)wait).m_bDone;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			return true;
		}

		private static void RunCoroutines(bool bEndOfFrame)
		{
			foreach (Coroutine co in s_lstCoroutines.ToArray())
			{
				if (co.m_bDone)
					continue;
				MonoBehaviour mb = co.m_owner;
				if (mb.m_bDestroyed || !mb.m_gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if ((co.m_wait is WaitForEndOfFrame) != bEndOfFrame)
					continue;
				if (!bEndOfFrame && co.m_nYieldFrame >= Time.frameCount)
					continue;
				if (IsReady(co))
					Resume(co);
			}
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj, float t)
		{
			if (Object.IsNull(obj))
				return;
			if (t > 0f)
			{
				s_lstTimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
				return;
			}
			if (!s_lstDestroy.Contains(obj))
				s_lstDestroy.Add(obj);
		}

		private static void ProcessDestroys()
		{
			while (s_lstDestroy.Count > 0)
			{
				Object obj = s_lstDestroy[0];
				s_lstDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> lst = new List<GameObject>();
				CollectSubtree(go, lst);
				foreach (GameObject g in lst)
				{
					foreach (Component c in g.m_lstComponents.ToArray())
					{
						if (c is MonoBehaviour)
							Deactivate((MonoBehaviour)c, true);
					}
				}
				foreach (GameObject g in lst)
				{
					foreach (Component c in g.m_lstComponents.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_bAwoken && !mb.m_bDestroyed)
							CallMessage(mb, "OnDestroy", null);
					}
				}
				Transform parent = go.transform.m_parent;
				if (parent != null)
					parent.m_lstChildren.Remove(go.transform);
				go.transform.m_parent = null;
				foreach (GameObject g in lst)
				{
					foreach (Component c in g.m_lstComponents)
						Forget(c);
					g.m_bDestroyed = true;
					s_lstObjects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Deactivate(mb, true);
					if (mb.m_bAwoken)
						CallMessage(mb, "OnDestroy", null);
				}
				if (comp.m_gameObject != null)
					comp.m_gameObject.m_lstComponents.Remove(comp);
				Forget(comp);
				return;
			}
			obj.m_bDestroyed = true;
		}

		private static void Forget(Component c)
		{
			c.m_bDestroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			s_lstBehaviours.Remove(mb);
			StopCoroutines(mb, null);
			CancelInvoke(mb, null);
		}
	}
}
