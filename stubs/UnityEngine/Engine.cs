// Stand-in for the Unity engine's player loop: the live objects, the messages sent to scripts, the
// frame (Start, Update, coroutines, physics, destroys, level loads), Instantiate's copy and the
// registered scenes. Host.cs is how the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

		/// <summary>While a scene is being built, Awake and OnEnable wait for the whole scene.</summary>
		static bool loadingScene;
		static List<GameObject> loadedObjects;
		static string pendingLevel;
		internal static int errorCount;

		class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int resumeFrame;
			public double resumeTime;
		}

		//////////////////////////////////////// Registry

		internal static void Register(GameObject go) {
			objects.Add(go);
			if (loadingScene) {
				loadedObjects.Add(go);
			}
		}

		internal static void ComponentAdded(Component c) {
			InitSerializedFields(c);
			Collider col = c as Collider;
			if (col != null) {
				colliders.Add(col);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				return;
			}
			behaviours.Add(mb);
			if (!loadingScene && c.go.activeInHierarchy) {
				Awaken(mb);
			}
		}

		/// <summary>
		/// Forgets every object at once, as when the program ends: no messages are sent.
		/// </summary>
		internal static void Clear() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			pendingLevel = null;
			loadingScene = false;
			errorCount = 0;
		}

		//////////////////////////////////////// Messages

		static MethodInfo FindMessage(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found)) {
				return found;
			}
			// The most derived declaration wins; a virtual one is then called once, through it.
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						if (found == null || m.GetParameters().Length > found.GetParameters().Length) {
							found = m;
						}
					}
				}
				if (found != null) {
					break;
				}
			}
			messageCache[key] = found;
			return found;
		}

		internal static void Invoke(MonoBehaviour mb, string name, object arg) {
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null) {
				return;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				args = new object[] { ps[0].ParameterType.IsInstanceOfType(arg) ? arg : null };
			}
			try {
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) {
				// An exception thrown by a script message is counted in errorCount and written to
				// standard error, whereas Unity logs it to its own console; in both cases the
				// other scripts still get the message.
				errorCount++;
				Console.Error.WriteLine("Exception in " + mb.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		internal static void SendMessage(GameObject go, string name, object arg) {
			// A message that no script on the object takes is dropped silently here, without the
			// error Unity's SendMessage logs by default when no receiver is found.
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) {
					Invoke(mb, name, arg);
				}
			}
		}

		/// <summary>
		/// Sends a message to every active script of every object, as for OnApplicationPause.
		/// </summary>
		internal static void Broadcast(string name, object arg) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) {
					Invoke(mb, name, arg);
				}
			}
		}

		//////////////////////////////////////// Activity

		static void Awaken(MonoBehaviour mb) {
			if (mb.destroyed) {
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (!mb.destroyed && mb.enabledField && mb.go.activeInHierarchy) {
				Invoke(mb, "OnEnable", null);
			}
		}

		/// <summary>
		/// Called after an object's own or inherited activity may have changed; sends Awake/OnEnable
		/// or OnDisable through the part of the hierarchy that changed.
		/// </summary>
		internal static void ActivityChanged(GameObject go, bool wasActive) {
			bool isActive = go.activeInHierarchy;
			if (wasActive == isActive || loadingScene) {
				return;
			}
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectScripts(go, list, true);
			foreach (MonoBehaviour mb in list) {
				if (isActive) {
					Awaken(mb);
				}
				else if (mb.awoken && mb.enabledField && !mb.destroyed) {
					Invoke(mb, "OnDisable", null);
				}
			}
		}

		/// <summary>
		/// The scripts of go and of its children below it that are active themselves.
		/// </summary>
		static void CollectScripts(GameObject go, List<MonoBehaviour> list, bool root) {
			if (!root && !go.activeSelfField) {
				return;
			}
			foreach (Component c in go.components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					list.Add(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				CollectScripts(child.go, list, false);
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || loadingScene || !mb.go.activeInHierarchy) {
				return;
			}
			Invoke(mb, mb.enabledField ? "OnEnable" : "OnDisable", null);
		}

		//////////////////////////////////////// Frame

		internal static void RunFrame() {
			LoadPendingLevel();
			RunStarts();
			// What this frame's Updates switch on gets its first Update in the next frame.
			foreach (MonoBehaviour mb in behaviours.FindAll(b => b.started && Runs(b))) {
				if (Runs(mb)) {
					Invoke(mb, "Update", null);
				}
			}
			RunCoroutines();
			// What this frame created starts before any physics message reaches it.
			RunStarts();
			// Physics steps once per frame here, after Update and the coroutines, whereas Unity
			// runs physics in fixed time steps ahead of Update.
			Physics.Simulate();
			ProcessDestroys();
			behaviours.RemoveAll(mb => mb.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			LoadPendingLevel();
		}

		static void RunStarts() {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Invoke(mb, "Start", null);
				}
			}
		}

		static bool Runs(MonoBehaviour mb) {
			return !mb.destroyed && mb.awoken && mb.enabledField && mb.go.activeInHierarchy;
		}

		//////////////////////////////////////// Coroutines

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			if (Advance(co)) {
				coroutines.Add(co);
			}
		}

		/// <summary>
		/// Runs the coroutine to its next yield; false once it has ended.
		/// </summary>
		static bool Advance(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			}
			catch (Exception e) {
				errorCount++;
				Console.Error.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				return false;
			}
			if (!more) {
				return false;
			}
			// Only WaitForSeconds is read here; any other yielded value, null included, resumes
			// the coroutine in the next frame, while Unity makes some yield instructions wait
			// otherwise (WaitForEndOfFrame resumes later in the same frame).
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = wait != null ? Time.timeField + wait.seconds - 1e-6 : 0;
			return true;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				// A coroutine ends with its script, or when its object is deactivated.
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) {
					coroutines.Remove(co);
					continue;
				}
				if (Time.frameCount >= co.resumeFrame && Time.timeField >= co.resumeTime) {
					if (!Advance(co)) {
						coroutines.Remove(co);
					}
				}
			}
		}

		//////////////////////////////////////// Destroy

		internal static void Destroy(Object obj, float t) {
			if ((object)obj == null || obj.destroyed) {
				return;
			}
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeField + t));
		}

		static void ProcessDestroys() {
			while (true) {
				List<Object> due = new List<Object>();
				for (int i = pendingDestroys.Count - 1; i >= 0; i--) {
					if (pendingDestroys[i].Value <= Time.timeField + 1e-6) {
						due.Insert(0, pendingDestroys[i].Key);
						pendingDestroys.RemoveAt(i);
					}
				}
				if (due.Count == 0) {
					return;
				}
				foreach (Object o in due) {
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null) {
				// Destroying a Transform does nothing here, without the error Unity logs for it.
				if (c is Transform) {
					return;
				}
				DestroyComponent(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go) {
			bool active = go.activeInHierarchy;
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyGameObject(child.go);
			}
			foreach (Component c in go.components.ToArray()) {
				DestroyComponent(c, active);
			}
			Transform p = go.transform.parentField;
			if ((object)p != null) {
				p.children.Remove(go.transform);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active) {
			if (c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (active && mb.enabledField) {
					Invoke(mb, "OnDisable", null);
				}
				Invoke(mb, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target) {
			Component c = target as Component;
			GameObject go = c != null ? c.go : target as GameObject;
			if (go == null) {
				return;
			}
			while ((object)go.transform.parentField != null) {
				go = go.transform.parentField.go;
			}
			go.dontDestroyOnLoad = true;
		}

		//////////////////////////////////////// Finding

		internal static Object FindObjectOfType(Type type) {
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (!c.destroyed && type.IsInstanceOfType(c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		internal static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						T t = c as T;
						if (t != null && !c.destroyed) {
							found.Add(t);
						}
					}
				}
			}
			return found.ToArray();
		}

		internal static GameObject FindActive(string name) {
			foreach (GameObject go in objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		//////////////////////////////////////// Scenes

		internal static void LoadLevel(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.Log("Level '" + name + "' is not registered");
				return;
			}
			pendingLevel = name;
		}

		/// <summary>
		/// A level asked for between frames (by the host, or a button it submitted) loads as the
		/// next frame begins.
		/// </summary>
		internal static void LoadPendingLevel() {
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		/// <summary>
		/// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene; its
		/// objects get Awake and OnEnable once all of them exist, as a loaded scene's do.
		/// </summary>
		static void LoadLevelNow(string name) {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && (object)go.transform.parentField == null && !go.dontDestroyOnLoad) {
					DestroyNow(go);
				}
			}
			behaviours.RemoveAll(mb => mb.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			loadingScene = true;
			loadedObjects = new List<GameObject>();
			try {
				scenes[name]();
			}
			finally {
				loadingScene = false;
			}
			AwakenAll(loadedObjects);
			loadedObjects = null;
		}

		static void AwakenAll(List<GameObject> created) {
			foreach (GameObject go in created) {
				if (!go.destroyed && go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null) {
							Awaken(mb);
						}
					}
				}
			}
		}

		/// <summary>
		/// As Unity's serializer does for a new script: its serialized strings, arrays and lists start
		/// empty and its [Serializable] class fields start as new instances, never null.
		/// </summary>
		static void InitSerializedFields(Component c) {
			if (c.GetType().Assembly == typeof(Engine).Assembly) {
				return;
			}
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) {
						continue;
					}
					Type ft = f.FieldType;
					if (ft.IsArray) {
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
						f.SetValue(c, Activator.CreateInstance(ft));
					}
					else if (ft == typeof(string)) {
						f.SetValue(c, "");
					}
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)) {
						f.SetValue(c, Activator.CreateInstance(ft, true));
					}
				}
			}
		}

		//////////////////////////////////////// Instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) {
				throw new ArgumentException("Instantiate of a null object");
			}
			Component comp = original as Component;
			GameObject source = comp != null ? comp.go : original as GameObject;
			// Only a GameObject or a Component can be copied here; any other Object throws,
			// whereas Unity's Instantiate also clones other Objects, such as materials or
			// ScriptableObjects.
			if (source == null) {
				throw new NotSupportedException("Instantiate of " + original.GetType().Name);
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject copy = Clone(source, null, map, created);
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform;
			t.localPositionField = position.HasValue ? position.Value : source.transform.position;
			t.localRotationField = rotation.HasValue ? rotation.Value : source.transform.rotation;
			t.localScaleField = source.transform.lossyScale;
			foreach (GameObject go in created) {
				objects.Add(go);
				if (loadingScene) {
					loadedObjects.Add(go);
				}
				foreach (Component c in go.components) {
					if (c is Collider) {
						colliders.Add((Collider)c);
					}
					if (c is MonoBehaviour) {
						behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			if (!loadingScene) {
				AwakenAll(created);
			}
			return comp != null ? map[comp] : copy;
		}

		/// <summary>
		/// A new object for source and each of its children, with a new instance of every component
		/// (its field initialisers run); fields are copied once the whole hierarchy exists.
		/// </summary>
		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created) {
			Transform st = source.transform;
			Transform tt = (Transform)Activator.CreateInstance(st.GetType(), true);
			GameObject copy = new GameObject(source.name, tt);
			copy.layer = source.layer;
			copy.activeSelfField = source.activeSelfField;
			tt.localPositionField = st.localPositionField;
			tt.localRotationField = st.localRotationField;
			tt.localScaleField = st.localScaleField;
			RectTransform srt = st as RectTransform;
			if (srt != null) {
				((RectTransform)tt).sizeDeltaField = srt.sizeDeltaField;
				((RectTransform)tt).pivotField = srt.pivotField;
			}
			if (parent != null) {
				tt.parentField = parent;
				parent.children.Add(tt);
			}
			map[source] = copy;
			map[st] = tt;
			created.Add(copy);
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children) {
				Clone(child.go, tt, map, created);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			Behaviour b = from as Behaviour;
			if (b != null) {
				((Behaviour)to).enabledField = b.enabledField;
			}
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) {
						continue;
					}
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) {
						continue;
					}
					object value;
					if (CopyValue(f.GetValue(from), f.FieldType, map, out value)) {
						f.SetValue(to, value);
					}
				}
			}
		}

		/// <summary>
		/// Copies a serialized value: references into the copied hierarchy point at their copies,
		/// arrays, lists and [Serializable] classes are copied element by element, other values as
		/// they are. False for what Unity does not serialize.
		/// </summary>
		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object result) {
			result = value;
			if (typeof(Delegate).IsAssignableFrom(type)) {
				return false;
			}
			if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) {
				return true;
			}
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				if (map.TryGetValue(o, out mapped)) {
					result = mapped;
				}
				return true;
			}
			if (type.IsArray) {
				Array src = (Array)value;
				Type et = type.GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) {
					object v;
					if (!CopyValue(src.GetValue(i), et, map, out v)) {
						return false;
					}
					dst.SetValue(v, i);
				}
				result = dst;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)value;
				Type et = type.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object e in src) {
					object v;
					if (!CopyValue(e, et, map, out v)) {
						return false;
					}
					dst.Add(v);
				}
				result = dst;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false)) {
				object dst = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) {
						object v;
						if (CopyValue(f.GetValue(value), f.FieldType, map, out v)) {
							f.SetValue(dst, v);
						}
					}
				}
				result = dst;
				return true;
			}
			return false;
		}
	}
}
