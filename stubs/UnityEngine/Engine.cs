// Engine stand-in driver (no Unity counterpart): scenes, prefabs, the frame loop with Unity's messages, coroutines, Invoke and Destroy; the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> snap = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Coroutine> coSnap = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, Func<MonoBehaviour, object> call, double due)> invokes = new List<(MonoBehaviour, Func<MonoBehaviour, object>, double)>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Predicate<MonoBehaviour> gone = mb => mb.destroyed || mb.gameObjectRef.isAsset;
        private static readonly Predicate<Coroutine> finished = c => c.done;
        private static int? pendingLoad;
        private static bool booted, building, quit;
        private static double advanced;
        private static DateTime bootClock = DateTime.Now;

        internal static int ActiveScene = -1;
        internal static int FrameCount;
        internal static int FixedSteps;
        internal static bool InFixedStep;
        internal static bool InEndOfFrame;

        /// <summary>The key pressed for the next frame; Input.GetKeyDown reads it; cleared after the frame.</summary>
        public static KeyCode? KeyDownThisFrame;

        public static bool HasQuit => quit;
        public static DateTime Now => bootClock + TimeSpan.FromSeconds(RealTime);
        internal static bool Running => booted && !quit && !building;
        internal static double GameTime => FrameCount / 60.0;
        internal static double RealTime => GameTime + advanced;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go && !go.isAsset) MakePrefab(go);
            resources[path] = asset;
        }

        internal static Object Resource(string path) => resources.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Takes go and its hierarchy out of the scene as an asset: no messages, not found by Find; blanks filled now.</summary>
        public static void MakePrefab(GameObject go)
        {
            Transform t = go.transformRef;
            if (t.parentRef is null) roots.Remove(go);
            else
            {
                t.parentRef.children.Remove(t);
                t.parentRef = null;
            }
            SetAssetTree(go, true);
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) BlankFiller.Fill(mb);
        }

        /// <summary>Clears what a previous run left, then loads scene 0 at once with Awake/OnEnable.</summary>
        public static void Boot()
        {
            foreach (GameObject root in roots.ToArray()) Kill(root, false);
            roots.Clear();
            behaviours.Clear();
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoad = null;
            FrameCount = 0;
            FixedSteps = 0;
            advanced = 0;
            bootClock = DateTime.Now;
            quit = false;
            KeyDownThisFrame = null;
            PlayerPrefs.Forget();
            booted = true;
            LoadNow(0);
        }

        /// <summary>One frame of 1/60 s in Unity's order.</summary>
        public static void Frame()
        {
            if (!booted || quit) return;
            FrameCount++;
            int steps = FrameCount * 5 / 6;
            while (FixedSteps < steps)
            {
                FixedSteps++;
                InFixedStep = true;
                SendAll(i => i.FixedUpdate);
                ResumeCoroutines(0);
                InFixedStep = false;
            }
            // Scripts start here, after this frame's fixed steps, so a script added since the
            // previous frame gets no FixedUpdate in the frame it starts; Unity calls Start before
            // that frame's first FixedUpdate.
            Snapshot();
            foreach (MonoBehaviour mb in snap)
            {
                if (mb.started || !mb.onEnabled) continue;
                mb.started = true;
                if (mb.info.Start != null && Call(mb, mb.info.Start) is IEnumerator routine) StartCoroutine(mb, routine);
                // As in Unity, a starting script also gets OnApplicationPause(false).
                CallBool(mb, mb.info.OnApplicationPause, false);
            }
            SendAll(i => i.Update);
            ResumeCoroutines(1);
            for (int i = 0; i < invokes.Count;)
            {
                var inv = invokes[i];
                if (inv.owner.destroyed) invokes.RemoveAt(i);
                else if (GameTime >= inv.due - 1e-6)
                {
                    invokes.RemoveAt(i);
                    Call(inv.owner, inv.call);
                }
                else i++;
            }
            SendAll(i => i.LateUpdate);
            InEndOfFrame = true;
            ResumeCoroutines(2);
            InEndOfFrame = false;
            ApplyDestroys();
            if (pendingLoad != null)
            {
                int index = pendingLoad.Value;
                pendingLoad = null;
                LoadNow(index);
            }
            KeyDownThisFrame = null;
        }

        /// <summary>Frames until that much game time has run (or the game quits).</summary>
        public static void Run(double seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-6);
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        /// <summary>OnApplicationPause(paused), then OnApplicationFocus(!paused), to every active MonoBehaviour.</summary>
        public static void Pause(bool paused)
        {
            if (!Running) return;
            var list = new List<MonoBehaviour>(behaviours);
            foreach (MonoBehaviour mb in list) CallBool(mb, mb.info.OnApplicationPause, paused);
            foreach (MonoBehaviour mb in list) CallBool(mb, mb.info.OnApplicationFocus, !paused);
        }

        /// <summary>While paused: the clock moves on, no frame runs.</summary>
        public static void AdvanceClock(double seconds) => advanced += seconds;

        /// <summary>OnApplicationQuit to every active MonoBehaviour (once), then HasQuit.</summary>
        public static void Quit()
        {
            if (quit) return;
            if (Running)
            {
                foreach (MonoBehaviour mb in new List<MonoBehaviour>(behaviours))
                {
                    if (mb.awoken && mb.gameObjectRef.activeInHier) Call(mb, mb.info.OnApplicationQuit);
                }
            }
            // Unity then disables and destroys every object, sending OnDisable and OnDestroy; here
            // the objects are left as they are, and only the quit flag changes.
            quit = true;
        }

        /// <summary>The live root objects (scene and DontDestroyOnLoad), in creation order.</summary>
        public static List<GameObject> SceneRoots() => new List<GameObject>(roots);

        internal static void RequestLoad(int buildIndex) => pendingLoad = buildIndex;

        private static void LoadNow(int index)
        {
            // An index that was never registered throws here, when a frame ends, and the exception
            // leaves Frame; Unity logs an error at the LoadScene call instead and loads nothing.
            if (!scenes.TryGetValue(index, out Action build)) throw new InvalidOperationException("Scene " + index + " is not registered.");
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad) Kill(root, true);
            }
            Compact();
            ActiveScene = index;
            int from = behaviours.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            int to = behaviours.Count;
            for (int i = from; i < to; i++) BlankFiller.Fill(behaviours[i]);
            Snapshot();
            foreach (MonoBehaviour mb in snap) Refresh(mb);
        }

        private static void Snapshot()
        {
            snap.Clear();
            snap.AddRange(behaviours);
        }

        private static void SendAll(Func<ComponentInfo, Func<MonoBehaviour, object>> message)
        {
            Snapshot();
            foreach (MonoBehaviour mb in snap)
            {
                if (mb.started && mb.onEnabled) Call(mb, message(mb.info));
            }
        }

        private static object Call(MonoBehaviour mb, Func<MonoBehaviour, object> message)
        {
            if (message == null) return null;
            try
            {
                return message(mb);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        private static void CallBool(MonoBehaviour mb, Action<MonoBehaviour, bool> message, bool value)
        {
            if (message == null || !mb.awoken || !mb.gameObjectRef.activeInHier || mb.destroyed) return;
            try
            {
                message(mb, value);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>An exception in a message or coroutine is printed and the game goes on, as in Unity.</summary>
        internal static void Report(Exception e) => Console.Error.WriteLine(e);

        /// <summary>Brings a script's messages up to date with its object: Awake once active, OnEnable/OnDisable, coroutines stopped when inactive.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (!Running || mb.destroyed || mb.gameObjectRef.isAsset) return;
            GameObject go = mb.gameObjectRef;
            if (!go.activeInHier)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, mb.info.OnDisable);
                }
                StopCoroutines(mb);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, mb.info.Awake);
                if (mb.destroyed || !go.activeInHier) return;
            }
            if (mb.enabledFlag && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, mb.info.OnEnable);
            }
            else if (!mb.enabledFlag && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, mb.info.OnDisable);
            }
        }

        /// <summary>Recomputes activeInHierarchy below go and sends the messages that follow.</summary>
        internal static void RefreshActive(GameObject go)
        {
            Transform parent = go.transformRef.parentRef;
            SetActiveFlags(go, parent is null || parent.gameObjectRef.activeInHier);
            if (!Running || go.isAsset) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(mb);
        }

        private static void SetActiveFlags(GameObject go, bool parentActive)
        {
            go.activeInHier = go.activeSelfFlag && parentActive;
            foreach (Transform child in go.transformRef.children) SetActiveFlags(child.gameObjectRef, go.activeInHier);
        }

        internal static void Reparented(GameObject go, Transform oldParent)
        {
            Transform parent = go.transformRef.parentRef;
            if (oldParent is null && !go.isAsset) roots.Remove(go);
            bool asset = parent is null ? go.isAsset : parent.gameObjectRef.isAsset;
            if (parent is null && !asset) roots.Add(go);
            if (asset != go.isAsset) SetAssetTree(go, asset);
            RefreshActive(go);
        }

        /// <summary>Marks a hierarchy as an asset (out of the scene) or as live (its scripts join the scene).</summary>
        internal static void SetAssetTree(GameObject go, bool asset)
        {
            MonoBehaviour[] list = go.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (GameObject g in Tree(go)) g.isAsset = asset;
            if (asset) behaviours.RemoveAll(gone);
            else behaviours.AddRange(list);
        }

        private static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                list.Add(g);
                foreach (Transform child in g.transformRef.children) stack.Push(child.gameObjectRef);
            }
            return list;
        }

        internal static void ForEachLive(Type type, Func<Object, bool> visit)
        {
            foreach (GameObject root in roots)
            {
                if (!Visit(root, type, visit)) return;
            }
        }

        private static bool Visit(GameObject go, Type type, Func<Object, bool> visit)
        {
            if (!go.activeInHier) return true;
            if (type.IsInstanceOfType(go) && !visit(go)) return false;
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c) && !visit(c)) return false;
            }
            foreach (Transform child in go.transformRef.children)
            {
                if (!Visit(child.gameObjectRef, type, visit)) return false;
            }
            return true;
        }

        internal static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObjectRef;
            // An asset, a Transform, and any object that is neither a GameObject nor a component
            // (a clip or sprite made at runtime, say) are silently skipped; Unity logs an error
            // for the first two and destroys the last.
            if (go == null || go.isAsset || obj is Transform) return;
            pendingDestroy.Add(obj);
        }

        private static void ApplyDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in list) Kill(obj, true);
            }
            Compact();
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy (when messages), then the object and its hierarchy compare equal to null.</summary>
        private static void Kill(Object obj, bool messages)
        {
            if (obj.destroyed) return;
            var scripts = new List<MonoBehaviour>();
            List<GameObject> objects = null;
            if (obj is GameObject go)
            {
                Transform t = go.transformRef;
                if (t.parentRef is null) roots.Remove(go);
                else t.parentRef.children.Remove(t);
                objects = Tree(go);
                scripts.AddRange(go.GetComponentsInChildren<MonoBehaviour>(true));
            }
            else if (obj is MonoBehaviour single) scripts.Add(single);
            if (messages && Running)
            {
                foreach (MonoBehaviour mb in scripts)
                {
                    if (!mb.onEnabled) continue;
                    mb.onEnabled = false;
                    Call(mb, mb.info.OnDisable);
                }
                foreach (MonoBehaviour mb in scripts)
                {
                    if (mb.awoken) Call(mb, mb.info.OnDestroy);
                }
            }
            if (objects == null)
            {
                ((Component)obj).gameObjectRef.components.Remove((Component)obj);
                obj.destroyed = true;
            }
            else
            {
                foreach (GameObject g in objects)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.destroyed) c.done = true;
            }
        }

        private static void Compact()
        {
            behaviours.RemoveAll(gone);
            coroutines.RemoveAll(finished);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObjectRef.activeInHier)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        /// <summary>Phase 0: after a fixed step; 1: after Update; 2: end of frame.</summary>
        private static void ResumeCoroutines(int phase)
        {
            coSnap.Clear();
            coSnap.AddRange(coroutines);
            foreach (Coroutine c in coSnap)
            {
                if (!c.done && c.Ready(phase)) c.Step();
            }
            coroutines.RemoveAll(finished);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            Func<MonoBehaviour, object> call = owner.info.Method(methodName);
            if (call == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
            else invokes.Add((owner, call, GameTime + time));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            Func<MonoBehaviour, object> call = owner.info.Method(methodName);
            invokes.RemoveAll(inv => inv.owner == owner && inv.call == call);
        }
    }
}
