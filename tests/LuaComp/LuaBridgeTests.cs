/*
 * Checks C# components that call into a Lua table handed to them: the per-frame tick, a message
 * queue held until Init, SDK events sent through MainThreadFiber, and a looping scroll list whose
 * cells come from Lua. xUnit builds a new instance per test, so each test gets its own LuaEnv in
 * mEnv. Dispose resets the player before disposing that env, and table runs a script and casts its
 * first result to the table.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Blaze;
using Blaze.UI;
using Blaze.LuaExtensions;
using Fenralia.Hall;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;

namespace Tests.LuaComp
{
    /// <summary>The C# → Lua bridges that take a Lua table directly: the global tick, the hall queue and SDK events.</summary>
    public class LuaBridgeTests : IDisposable
    {
        private readonly LuaEnv mEnv = new LuaEnv();

        public LuaBridgeTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
            mEnv.Dispose();
        }

        private LuaTable table(string script)
        {
            return (LuaTable)mEnv.DoString(script)[0];
        }

        [Fact]
        public void UnityEventHelperForwardsTheTickEachFrame()
        {
            var t = table(@"
                local t = { log = '' }
                function t.Update(dt, udt) t.log = t.log .. string.format('U%.2f/%.2f ', dt, udt) end
                function t.LateUpdate() t.log = t.log .. 'L ' end
                function t.OnApplicationPause(b) t.log = t.log .. 'P' .. tostring(b) .. ' ' end
                return t");
            // Error lines are counted first, so the missing hooks can be shown to add none.
            var errors = Debug.Lines.Count(l => l.StartsWith("Error:"));
            new GameObject("events").AddComponent<UnityEventHelper>().Initialize(t);
            // With timeScale 0.5, frames of 0.1 and 0.2 s give a scaled dt of 0.05 and 0.10 and an
            // unscaled dt of 0.10 and 0.20, formatted to two decimals.
            Time.timeScale = 0.5f;
            Player.Frame(0.1f);
            Player.Frame(0.2f);
            // The pause hook receives true. OnApplicationQuit has no hook in the table and adds
            // nothing.
            Player.Broadcast("OnApplicationPause", true);
            Player.Broadcast("OnApplicationQuit");
            Assert.Equal("U0.05/0.10 L U0.10/0.20 L Ptrue ", t.Get<string>("log"));
            // The hooks the table lacks (FixedUpdate, focus, quit) are skipped.
            Assert.Equal(errors, Debug.Lines.Count(l => l.StartsWith("Error:")));
        }

        [Fact]
        public void HallListenerKeepsMessagesUntilInitThenDeliversThemInOrder()
        {
            var listener = new GameObject("hall").AddComponent<HallListener>();
            Assert.Same(listener, HallListener.Instance);
            var sdk = table(@"
                local t = { got = '' }
                function t:FenraliaHall_FromHall(msg)
                    if msg == 'bad' then error('cannot handle') end
                    self.got = self.got .. msg .. ';'
                end
                return t");
            // Messages sent before Init are held, not delivered.
            listener.FromHall("a");
            listener.FromHall("bad");
            listener.FromHall("b");
            Assert.Equal("", sdk.Get<string>("got"));

            // Init delivers the held messages in order. "bad" raises in Lua, is logged with its
            // message and skipped, and delivery carries on with "b".
            listener.Init(sdk);
            Assert.Equal("a;b;", sdk.Get<string>("got"));
            Assert.Contains(Debug.Lines, l => l.Contains("[HallListener]") && l.Contains("msg=bad"));
            // After Init, messages go straight through.
            listener.FromHall("c");
            Assert.Equal("a;b;c;", sdk.Get<string>("got"));

            // After Clear the queue holds messages again until the next Init.
            listener.Clear();
            listener.FromHall("d");
            Assert.Equal("a;b;c;", sdk.Get<string>("got"));
            listener.Init(sdk);
            Assert.Equal("a;b;c;d;", sdk.Get<string>("got"));
        }

        /// <summary>
        /// Minimal wrapper that keeps the Config table OnInit sees.
        /// </summary>
        private class TestSdk : SdkWrapperBase
        {
            public LuaTable InitConfig;

            protected override string ProviderName => "test";

            protected override void OnInit()
            {
                InitConfig = Config;
            }
        }

        [Fact]
        public void SdkEventsReachFromSdkWrapperOnTheMainThread()
        {
            var sdk = table(@"
                local t = { config = { app = 'x' } }
                function t.from_sdk_wrapper(provider, event, args)
                    t.got = provider .. '|' .. event .. '|' .. tostring(args)
                    t.thread = CS.System.Environment.CurrentManagedThreadId
                end
                return t");
            var wrapper = new GameObject("sdk").AddComponent<TestSdk>();
            wrapper.Init(sdk);
            Assert.Equal("x", wrapper.InitConfig.Get<string>("app"));

            // SendToGame on a pool thread only queues the event. The handler runs on the test's
            // thread once MainThreadFiber.Update drains the queue.
            Task.Run(() => wrapper.SendToGame("paid", "order-1")).Wait();
            Assert.Null(sdk.Get<string>("got"));
            MainThreadFiber.Update();
            Assert.Equal("test|paid|order-1", sdk.Get<string>("got"));
            Assert.Equal(Environment.CurrentManagedThreadId, sdk.Get<int>("thread"));

            // Without from_sdk_wrapper, Init stops before OnInit.
            var other = new GameObject("sdk2").AddComponent<TestSdk>();
            other.Init(table("return { config = {} }"));
            Assert.Null(other.InitConfig);
        }

        [Fact]
        public void LoopScrollRectGetsItsCellsFromLuaWithOneBasedIndexes()
        {
            // Four cells, each 100 high, in a Lua list indexed from 1. on_scroll_cell_get takes
            // them from its end with table.remove.
            var free = table("return { }");
            for (int i = 0; i < 4; i++)
            {
                var cell = new GameObject("free", typeof(RectTransform));
                cell.AddComponent<LayoutElement>().preferredHeight = 100;
                free.Set(i + 1, cell.transform);
            }
            // get logs the 1-based index and hands out a free cell, update names the cell after
            // that index, and put logs the name of the returned cell.
            var self = table(@"
                local t = { log = '' }
                function t:on_scroll_cell_get(i) self.log = self.log .. 'get' .. i .. ' ' return table.remove(self.free) end
                function t:on_scroll_cell_update(rt, i) rt.name = 'cell' .. i end
                function t:on_scroll_cell_put(rt) self.log = self.log .. 'put:' .. rt.name .. ' ' end
                return t");
            self.Set("free", free);
            var root = new GameObject("List", typeof(RectTransform));
            // Kept inactive while content and handler are set, then activated.
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(200, 200);
            var content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
            content.SetParent(root.transform, false);
            content.anchorMin = new Vector2(0, 1);
            content.anchorMax = new Vector2(1, 1);
            var scroll = root.AddComponent<LoopVerticalScrollRect>();
            scroll.content = content;
            scroll.handler = new LuaLoopScrollRectHandler(self);
            scroll.totalCount = 10;
            root.SetActive(true);

            // Refilling at 0 gets indexes 1 and 2. Refilling at 5 puts both back and gets 6 and 7,
            // so C# index 5 reaches Lua as 6 and the cells become cell6 and cell7.
            scroll.RefillCells(0);
            scroll.RefillCells(5);

            Assert.Equal(new[] { "cell6", "cell7" }, scroll.cells.Select(c => c.name).ToArray());
            Assert.Equal("get1 get2 put:cell1 put:cell2 get6 get7 ", self.Get<string>("log"));
        }
    }
}
