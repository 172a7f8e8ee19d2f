// The Unity stand-in's frame loop (its only non-Unity API): a host calls RuntimeInitialize once, then Frame/Run; it sends MonoBehaviour messages in Unity's order and runs coroutines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Player
    {
        private struct Pending
        {
            public Object Target;
            public float At;
        }

        private sealed class Scheduled
        {
            public MonoBehaviour Target;
            public string Method;
            public float At;
        }

        private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        private static readonly List<Pending> sDestroyQueue = new List<Pending>();
        private static readonly List<Scheduled> sInvokes = new List<Scheduled>();
        private static readonly List<Action> sEndOfFrame = new List<Action>();
        private static readonly System.Collections.Concurrent.ConcurrentQueue<Action> sPosted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
        private static float sFixedAccumulator;

        /// <summary>The deltaTime of each Frame() (default 1/60 s).</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Runs the static [RuntimeInitializeOnLoadMethod] methods of the assemblies, BeforeSceneLoad ones first.</summary>
        public static void RuntimeInitialize(params Assembly[] assemblies)
        {
            if (assemblies.Length == 0)
                assemblies = new[] { typeof(Player).Assembly };
            var methods = new List<(MethodInfo, RuntimeInitializeLoadType)>();
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && m.GetParameters().Length == 0)
                            methods.Add((m, a.loadType));
                    }
                }
            }
            foreach (var (m, _) in methods.OrderBy(x => x.Item2 == RuntimeInitializeLoadType.AfterSceneLoad ? 1 : 0))
                m.Invoke(null, null);
        }

        /// <summary>Runs one frame with the deltaTime FrameTime.</summary>
        public static void Frame()
        {
            Frame(FrameTime);
        }

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            // deltaTime is used without a clamp, whereas Unity caps it at Time.maximumDeltaTime.
            // Here the only limit on catch-up is the fixed-step loop below, which stops after 10
            // steps and leaves the remainder in the accumulator for later frames.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            while (sPosted.TryDequeue(out var posted))
                posted();
            SceneManager.ProcessLoads();

            foreach (var mb in snapshot())
            {
                if (!mb.mStartCalled && mb.mAwakeCalled && mb.isActiveAndEnabled)
                {
                    mb.mStartCalled = true;
                    Messages.Send(mb, "Start");
                }
            }

            sFixedAccumulator += Time.deltaTime;
            var steps = 0;
            while (sFixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps++ < 10)
            {
                sFixedAccumulator -= Time.fixedDeltaTime;
                send("FixedUpdate");
                Coroutine.Resume(Coroutine.Wait.FixedUpdate);
            }

            send("Update");
            runInvokes();
            Coroutine.Resume(Coroutine.Wait.NextFrame);
            send("LateUpdate");

            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            foreach (var action in sEndOfFrame.ToArray())
                action();
            sEndOfFrame.Clear();
            processDestroys();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (var i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame) or maxFrames have run; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames, int sleepMilliseconds = 0)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Frame();
                if (sleepMilliseconds > 0)
                    System.Threading.Thread.Sleep(sleepMilliseconds);
            }
            return condition();
        }

        /// <summary>Ends the run as Unity does: OnApplicationQuit to every script, then every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            send("OnApplicationQuit", true);
            DestroyAll();
        }

        /// <summary>Destroys every object at once and clears the loop's queues and clock (between tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            Coroutine.Running.Clear();
            sInvokes.Clear();
            sEndOfFrame.Clear();
            sFixedAccumulator = 0f;
            SceneManager.Reset();
            Time.frameCount = 0;
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
        }

        private static void DestroyAll()
        {
            foreach (var go in GameObject.All.ToArray())
            {
                if (go && go.transform.parent == null)
                    go.DestroyNow();
            }
            sDestroyQueue.Clear();
            sBehaviours.Clear();
        }

        /// <summary>Runs the action at the end of the current frame (after LateUpdate and WaitForEndOfFrame).</summary>
        public static void AtEndOfFrame(Action action)
        {
            sEndOfFrame.Add(action);
        }

        /// <summary>Runs the action on the frame loop's thread at the start of the next frame; callable from any thread.</summary>
        internal static void Post(Action action)
        {
            sPosted.Enqueue(action);
        }

        internal static void Register(MonoBehaviour mb)
        {
            sBehaviours.Add(mb);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            sDestroyQueue.Add(new Pending { Target = obj, At = Time.time + delay });
        }

        private static void processDestroys()
        {
            var due = sDestroyQueue.Where(p => p.At <= Time.time).ToArray();
            sDestroyQueue.RemoveAll(p => p.At <= Time.time);
            foreach (var p in due)
            {
                if (p.Target)
                    p.Target.DestroyNow();
            }
            sBehaviours.RemoveAll(mb => !mb);
        }

        private static List<MonoBehaviour> snapshot()
        {
            sBehaviours.RemoveAll(mb => !mb);
            return sBehaviours.ToList();
        }

        private static void send(string message, bool all = false)
        {
            foreach (var mb in snapshot())
            {
                if (mb && (all || (mb.mStartCalled && mb.isActiveAndEnabled)))
                    Messages.Send(mb, message);
            }
        }

        /// <summary>Sends a message (e.g. OnApplicationPause, OnApplicationFocus) to every active script.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in snapshot())
            {
                if (mb && mb.isActiveAndEnabled)
                    Messages.Send(mb, message, arg, arg != null);
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay)
        {
            sInvokes.Add(new Scheduled { Target = target, Method = method, At = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            sInvokes.RemoveAll(s => s.Target == (object)target && (method == null || s.Method == method));
        }

        private static void runInvokes()
        {
            foreach (var s in sInvokes.ToArray())
            {
                if (s.At > Time.time || !sInvokes.Contains(s))
                    continue;
                sInvokes.Remove(s);
                if (s.Target && s.Target.isActiveAndEnabled)
                    Messages.Send(s.Target, s.Method);
            }
        }
    }
}
