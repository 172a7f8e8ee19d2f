/*
 * Checks the Lua-backed components on a hall started the way it would be at run time. The
 * constructor resets the player and enters the store fixture. It then writes an app config whose
 * res_version luacomp names the store written next, which holds main.lua and the two scripts
 * below. Last it adds a Bootstrap and runs one frame. Tests reach the module's env through Env and
 * read Lua globals through global. Dispose resets the player before disposing that env and then
 * the store. Probe records each callback into probe_log as "object:callback ", and the tests
 * compare the whole string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Blaze;
using Blaze.Diagnostics.Internal;
using Blaze.LuaExtensions;
using Fenralia.Hall;
using UnityEngine;
using XLua;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.LuaComp
{
    /// <summary>
    /// The Lua components on a started hall: Fenralia.Hall.Bootstrap mounts a store holding the
    /// scripts below and starts its Lua module, as the host does.
    /// </summary>
    public class LuaBehaviourTests : IDisposable
    {
        /// <summary>
        /// Class-style module: new() returns an instance with M as its metatable, and each hook
        /// appends to probe_log. When a title field has been injected, Awake also joins all
        /// injected fields into probe_fields.
        /// </summary>
        private const string Probe = @"
            local M = {}
            M.__index = M
            function M.new() return setmetatable({}, M) end
            local function rec(self, name) probe_log = (probe_log or '') .. self.gameObject.name .. ':' .. name .. ' ' end
            function M:Awake()
                rec(self, 'Awake')
                if self.title then
                    probe_fields = table.concat({ self.go.name, self.title, tostring(self.speed), tostring(self.on),
                        self.peer.gameObject.name, self.body.name, self.asset.name }, ',')
                end
            end
            function M:OnEnable() rec(self, 'OnEnable') end
            function M:Start() rec(self, 'Start') end
            function M:Update() rec(self, 'Update') end
            function M:OnDisable() rec(self, 'OnDisable') end
            function M:OnDestroy() rec(self, 'OnDestroy') end
            function M:OnAnimationEvent(args) rec(self, args[0] .. '+' .. args[1]) end
            function M:OnScrollCellIndex(i) rec(self, 'cell' .. i) end
            return M";

        /// <summary>
        /// Records the state-machine hooks into state_log. Awake overwrites the log, so every new
        /// binding starts it afresh.
        /// </summary>
        private const string State = @"
            local S = {}
            S.__index = S
            function S.new() return setmetatable({}, S) end
            function S:Awake() state_log = 'Awake ' end
            function S:OnEnable() state_log = state_log .. 'OnEnable ' end
            function S:OnStateEnter(animator, info, layer, controller)
                state_log = state_log .. 'Enter:' .. animator.gameObject.name .. ':' .. layer .. ' '
            end
            function S:OnStateMachineExit(animator, hash, controller) state_log = state_log .. 'MachineExit:' .. hash end
            return S";

        private readonly IDisposable mStore;
        private readonly Fenralia.Hall.Bootstrap mBootstrap;

        public LuaBehaviourTests()
        {
            Player.Reset();
            mStore = StoreFixture.Enter();
            File.WriteAllText(PathUtility.GetPersistentDataPath(AppConfig.FileName),
                "{\"res_version\":\"luacomp\",\"version_name\":\"" + Application.version + "\"}");
            StoreFixture.WriteStore(Blaze.FileSystems.FileSystem.Default.Root, "luacomp",
                StoreFixture.Text("main.lua", "return {}", "comp/probe.lua", Probe, "comp/state.lua", State));
            mBootstrap = new GameObject("Bootstrap").AddComponent<Fenralia.Hall.Bootstrap>();
            Player.Frame();
        }

        public void Dispose()
        {
            Player.Reset();
            Env.Dispose();
            mStore.Dispose();
        }

        /// <summary>
        /// Cast to XLuaModule, so these tests rely on Bootstrap's module being one.
        /// </summary>
        private LuaEnv Env => ((XLuaModule)mBootstrap.LuaModule).Env;

        private string global(string name)
        {
            return Env.Global.Get<string>(name);
        }

        /// <summary>
        /// Builds one serialized field entry: V holds object references, V1 holds strings, and V2
        /// holds numbers and booleans, with 1 read as true.
        /// </summary>
        private static LuaFieldPair pair(string k, LuaFieldType t, Object v = null, string v1 = null, float v2 = 0)
        {
            return new LuaFieldPair { K = k, T = t, V = v, V1 = v1, V2 = v2 };
        }

        [Fact]
        public void LuaBehaviourForwardsItsLifecycleWithInjectedFields()
        {
            var target = new GameObject("target");
            var peerObject = new GameObject("peer");
            // Both objects start inactive, so their paths and fields are set before any Awake
            // runs.
            peerObject.SetActive(false);
            var peer = peerObject.AddComponent<LuaBehaviour>();
            peer.LuaFilePath = "comp.probe";
            var go = new GameObject("probe");
            go.SetActive(false);
            var lb = go.AddComponent<LuaBehaviour>();
            lb.LuaFilePath = "comp.probe";
            lb.AutoInject = true;
            lb.Fields = new List<LuaFieldPair>
            {
                pair("go", LuaFieldType.GameObject, target),
                pair("title", LuaFieldType.String, v1: "hello"),
                pair("speed", LuaFieldType.Number, v2: 2.5f),
                pair("on", LuaFieldType.Boolean, v2: 1),
                pair("peer", LuaFieldType.LuaTable, peer),
                pair("body", LuaFieldType.Component, target.transform),
                pair("asset", LuaFieldType.Asset, new TextAsset(new byte[0]) { name = "notes" }),
            };
            // Called by hand to turn the Fields list into the behaviour's lookups, as loading
            // serialized data would.
            lb.OnAfterDeserialize();

            // Activation runs Awake and OnEnable, and the frame adds Start and Update. The
            // expected log puts peer:Awake before probe:Awake, so the inactive peer gets bound
            // when its table is injected.
            go.SetActive(true);
            Player.Frame();
            // "hit,2" is split at the comma into args[0] and args[1].
            lb.LuaAnimationEvent("hit,2");
            go.SendMessage("OnScrollCellIndex", 4);
            go.SetActive(false);
            Object.Destroy(go);
            Player.Frame();

            Assert.Equal("peer:Awake probe:Awake probe:OnEnable probe:Start probe:Update probe:hit+2 probe:cell4 probe:OnDisable probe:OnDestroy ",
                global("probe_log"));
            // Each field arrives by its type: GameObject and Component as those objects, String
            // as-is, Number as 2.5, Boolean as true, LuaTable as the peer's table and Asset as the
            // TextAsset.
            Assert.Equal("target,hello,2.5,true,peer,target,notes", global("probe_fields"));
            Assert.Equal("hello", lb.GetStringField("title"));
            Assert.Equal(2.5f, lb.GetNumberField("speed"));
            Assert.True(lb.GetBooleanField("on"));
            // With a type given, GetField converts the stored GameObject to its Transform.
            Assert.Same(target.transform, lb.GetField("go", typeof(Transform)));
            Assert.Null(lb.GetField("missing"));

            // A module without new() is reported and not bound.
            var bad = new GameObject("bad");
            bad.SetActive(false);
            var unbound = bad.AddComponent<LuaBehaviour>();
            unbound.LuaFilePath = "main";
            // main returns a table without new(), so Initialize fails and logs the error.
            Assert.False(unbound.Initialize());
            Assert.Contains("Error: main.new() function required", Debug.Lines);
            // It stays unbound through its lifecycle, with no null reference.
            var nulls = Debug.Lines.Count(l => l.Contains("NullReferenceException"));
            Assert.False(unbound.Initialize());
            bad.SetActive(true);
            Player.Frame();
            Object.Destroy(bad);
            Player.Frame();
            Assert.Equal(nulls, Debug.Lines.Count(l => l.Contains("NullReferenceException")));
        }

        [Fact]
        public void DestroyedBehavioursAreReleased()
        {
            // The objects are made in a separate method so no local in this frame holds them. A
            // frame runs the destroys, Lua collects its garbage, and the CLR collects twice around
            // the finalizers before both weak references are checked.
            var released = destroyedBehaviours();
            Player.Frame();
            Env.DoString("collectgarbage()");
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.All(released, r => Assert.False(r.IsAlive));
        }

        /// <summary>
        /// NoInlining keeps the strong references inside this method's own frame, so once it
        /// returns only the weak references remain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference[] destroyedBehaviours()
        {
            var go = new GameObject("gone");
            var lb = go.AddLuaBehaviour("comp.probe");
            var state = ScriptableObject.CreateInstance<StateProbe>();
            Object.Destroy(go);
            Object.Destroy(state);
            return new[] { new WeakReference(lb), new WeakReference(state) };
        }

        [Fact]
        public void AddLuaTableBindsOnActiveObjectsAndReloadLuaDestroysThemWithoutErrors()
        {
            var a = new GameObject("a");
            var b = new GameObject("b");
            // On active objects, AddLuaTable runs Awake and OnEnable at once, as the log shows.
            Assert.NotNull(a.AddLuaTable("comp.probe"));
            Assert.NotNull(b.AddLuaTable("comp.probe"));
            Assert.Same(a.GetLuaBehaviour("comp.probe"), a.GetComponent<LuaBehaviour>());
            Assert.Equal("a:Awake a:OnEnable b:Awake b:OnEnable ", global("probe_log"));
            // A path not bound on the object gives null.
            Assert.Null(a.GetLuaTable("comp.other"));
            Player.Frame();
            // Error lines are counted after the frame, so the reload can be shown to add none.
            var errors = Debug.Lines.Count(l => l.StartsWith("Error:"));

            // The reload destroys both bound objects. The new env has no probe_log and no new
            // Error line appears.
            mBootstrap.ReloadLua();
            Player.Run(2);

            Assert.True(a == null && b == null);
            Assert.Null(global("probe_log"));
            Assert.Equal(errors, Debug.Lines.Count(l => l.StartsWith("Error:")));
        }

        [Fact]
        public void GameLuaBehaviourBindsToTheGameModule()
        {
            var module = (DynamicLuaModule)mBootstrap.LuaModule;
            // CreateGame sets up the game module that GameLuaBehaviour binds through. Activating
            // the object then runs Awake and OnEnable.
            module.CreateGame("poker");
            var go = new GameObject("game");
            go.SetActive(false);
            var glb = go.AddComponent<GameLuaBehaviour>();
            glb.LuaFilePath = "comp.probe";
            go.SetActive(true);

            Assert.Equal("game:Awake game:OnEnable ", global("probe_log"));
            Assert.Same(glb.LuaTable, LuaBehaviour.GetTable(go));
            // DisposeGame leaves Game null.
            module.DisposeGame();
            Assert.Null(module.Game);
        }

        [Fact]
        public void StateMachineCallbacksReachLua()
        {
            // As Unity creates it: the path is deserialized before Awake and OnEnable.
            var behaviour = ScriptableObject.CreateInstance<StateProbe>();
            var animator = new GameObject("dice").AddComponent<Animator>();

            // The animator and the layer reach Lua, and the log shows that Awake and OnEnable
            // already ran when the instance was created.
            behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 2);
            behaviour.OnStateMachineExit(animator, 77);

            Assert.Equal("Awake OnEnable Enter:dice:2 MachineExit:77", global("state_log"));

            // A reload disposes its table; Initialize then binds a new one in the new env.
            mBootstrap.ReloadLua();
            Player.Run(2);
            // Initialize runs Awake but not OnEnable, so the new log holds only Awake before the
            // next Enter.
            Assert.True(behaviour.Initialize());
            behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 3);
            Assert.Equal("Awake Enter:dice:3 ", global("state_log"));
        }

        /// <summary>
        /// Sets the script path to comp.state for every instance.
        /// </summary>
        private class StateProbe : LuaStateMachineBehaviour
        {
            public StateProbe() { LuaFilePath = "comp.state"; }
        }

        [Fact]
        public void RemoteCommandsAreListedFromTheServerAndRunTheirScript()
        {
            // The command script writes three things into ran.txt: the argument count, a marker
            // when print is the global print, and the thread id it runs on.
            var ran = Path.Combine(StoreFixture.Persistent, "ran.txt");
            var files = new Dictionary<string, string>
            {
                { "/cmd/index.json", "{\"category\":\"root\",\"children\":[\"tools\"],\"commands\":[\"hello\"]}" },
                { "/cmd/tools/index.json", "{\"category\":\"tools\",\"children\":[],\"commands\":[\"deep\"]}" },
                { "/cmd/hello.lua", "CS.System.IO.File.WriteAllText([[" + ran + "]], tostring(#args) .. (print == _G.print and ' global ' or '') .. CS.System.Environment.CurrentManagedThreadId)" },
            };
            // Port 0 makes the OS choose a free port, which is read and then released so
            // HttpListener can bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Answers from the dictionary: 200 with the text when the path is known, otherwise 404
            // with an empty body. GetContext throws once the listener stops, which ends the loop.
            var serving = Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); }
                    catch (Exception) { return; }
                    var found = files.TryGetValue(context.Request.Url.AbsolutePath, out var text);
                    context.Response.StatusCode = found ? 200 : 404;
                    var body = Encoding.UTF8.GetBytes(text ?? "");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            try
            {
                var list = new LuaRemoteCmdList("http://127.0.0.1:" + port);
                // The list loads from the server on its own and must be ready within 10 s. It
                // lists the root's command and then the one from the tools child.
                Assert.True(SpinWait.SpinUntil(() => list.Ready, 10000));
                Assert.Equal(new[] { "hello", "deep" }, list.Select(d => d.Name).ToArray());

                // Calling the first command downloads and runs its script. Frames are pumped until
                // the completion line for hello.lua is logged.
                list.First().Callback();
                // The script runs on the main thread, in a frame after its download.
                Assert.True(SpinWait.SpinUntil(() => { Player.Frame(); return Debug.Lines.Any(l => l.Contains("hello.lua") && l.Contains("执行完毕")); }, 10000));
                // "0 global " shows no arguments and the global print. The thread id equals the
                // test's own, the thread that pumped the frames.
                Assert.Equal("0 global " + Environment.CurrentManagedThreadId, File.ReadAllText(ran));
            }
            finally
            {
                // Stopping the listener makes GetContext throw, so the serving task returns and
                // Wait ends.
                server.Stop();
                serving.Wait(5000);
            }
        }
    }
}
