/*
 * Runs Lua through the dynamic hall module and through bare xLua envs. The tests cover loading
 * modules from a mounted store and from a debug folder, reloading, the generated wraps, LuaUtil
 * calls and the rapidjson build-in. mountStore writes each script as an object, writes an index
 * built from the same entries, and mounts the result, so require can find scripts by path. The
 * module test runs inside the IDisposable returned by StoreFixture.Enter, and each xLua env is
 * disposed through using.
 */
using System.IO;
using System.Linq;
using System.Text;
using Blaze;
using Blaze.FileSystems;
using UnityEngine;
using XLua;
using Xunit;

public class LuaModuleTests
{
    private static void mountStore(params (string path, string text)[] files)
    {
        var fs = FileSystem.Default;
        // Each entry is a tuple of the path, a zero byte and the UTF-8 text. StoreFixture.Index
        // turns these tuples into the bytes of the index stored under lua/v1.
        var entries = files.Select(f => (f.path, (byte)0, Encoding.UTF8.GetBytes(f.text))).ToArray();
        foreach (var e in entries)
            fs.WriteObject(new MemoryStream(e.Item3));
        fs.WriteIndex("lua/v1", new MemoryStream(StoreFixture.Index(entries)));
        fs.Mount("lua/v1");
    }

    [Fact]
    public void RequiresFromTheStoreAndTheDebugFolderAndReloads()
    {
        using (StoreFixture.Enter())
        {
            // main.lua counts its own runs in the global started, and its table holds the names of
            // two other required modules. game/init.lua reports its chunk source.
            mountStore(
                ("main.lua", "started = (started or 0) + 1 return { dbg = require('tools.debugmod').name, ai = require('ai_xiangqi').name }"),
                ("game/init.lua", "return { source = debug.getinfo(1, 'S').source }"));
            var dir = Path.Combine(PathUtility.GetPersistentDataPath("lua"), "tools");
            Directory.CreateDirectory(dir);
            // The debug module exists only in the persistent lua folder, and its text begins with
            // a byte order mark that loading has to accept.
            File.WriteAllText(Path.Combine(dir, "debugmod.lua"), "\uFEFFreturn { name = 'from the debug folder' }");

            var module = new Fenralia.Hall.DynamicLuaModule();
            int reloads = 0;
            module.Reloading += () => reloads++;
            module.Initialize();
            LuaTable main = module.Require("main");
            Assert.Equal("from the debug folder", main.Get<string>("dbg"));
            // ai_xiangqi is in neither the store nor the folder, yet require still returns a table
            // whose name is the module name.
            Assert.Equal("ai_xiangqi", main.Get<string>("ai"));
            Assert.Equal("@fs://game/init.lua", module.Require("game").Get<string>("source"));
            // A name that is found nowhere raises LuaException, with a message naming
            // CustomLoaders.
            var ex = Assert.Throws<LuaException>(() => module.Require("missing.mod"));
            Assert.Contains("no such file 'missing.mod' in CustomLoaders", ex.Message);

            // Reload raises Reloading once and replaces Env with a new instance.
            LuaEnv first = module.Env;
            module.Reload();
            Assert.Equal(1, reloads);
            Assert.NotSame(first, module.Env);
            // The old env is disposed once the frame ends; then its table refuses to run.
            Player.Run(2);
            Assert.Throws<System.InvalidOperationException>(() => main.Get<string>("dbg"));
            // started reads 1 in the new env, so main ran there exactly once after the reload.
            Assert.Equal(1L, module.DoString("return started")[0]);
            module.Env.Dispose();
        }
    }

    [Fact]
    public void LuaUsesTheGeneratedWrapsAndCatchesTheirArgumentErrors()
    {
        using (var env = new LuaEnv())
        {
            // The generated registration runs before the script, so the CS types in it go through
            // those wraps.
            XLua_Gen_Initer_Register__.Init(env);
            // pcall catches the wrap's argument error on session.Closed. A tagged int, a tagged
            // string and an int array are written to an EProto stream and read back, and the
            // constructor called with 'x' fails inside pcall.
            object[] r = env.DoString(@"
                local session = CS.Fenralia.Platform.Core.ClientSession()
                session.IsShort = true
                local connected = 0
                session:Connected('+', function(sender, e) connected = connected + 1 end)
                local ok, err = pcall(session.Closed, session, '+', 42)

                local ins = CS.EProto.EProtoInStream()
                ins:WriteIntWithTag(-123456, 3)
                ins:WriteStringWithTag('hello', 4)
                ins:WriteIntArray({ 7, 8, 9 }, 5)
                local out = CS.EProto.EProtoOutStream(ins)
                local t1, n1, v = out:ReadByte(), out:ReadByte(), out:ReadInt()
                local t2, s = out:ReadByte(), out:ReadString()
                local t3, size = out:ReadByte(), out:ReadVarSize()
                local arr = out:ReadIntArray({ 0, 0, 0 })
                local ok2, err2 = pcall(function() return CS.EProto.EProtoInStream('x') end)
                return session.IsShort, ok, err, t1, v, t2, s, t3, arr[2] + arr.Length, ok2, err2,
                    CS.Fenralia.Platform.Core.Protocols.NetConstant.PACKHEAD
            ");
            Assert.Equal(true, r[0]);
            Assert.Equal(false, r[1]);
            Assert.Equal("#3 need System.EventHandler!", r[2]);
            // Expected values: tag 3 with -123456, tag 4 with "hello", then tag 5. arr is a C#
            // array indexed from 0, so arr[2] + arr.Length = 9 + 3 = 12. Last comes ok2 as false.
            Assert.Equal(new object[] { 3L, -123456L, 4L, "hello", 5L, 12L, false }, r.Skip(3).Take(7).ToArray());
            Assert.Equal("invalid arguments to EProto.EProtoInStream constructor!", r[10]);
            // Lua integers come back as long, so the constant is cast before comparing.
            Assert.Equal((long)Fenralia.Platform.Core.Protocols.NetConstant.PACKHEAD, r[11]);
            // The process goes on: the env still runs code after the caught errors.
            Assert.Equal(2L, env.DoString("return 1 + 1")[0]);
        }
    }

    [Fact]
    public void LuaCallsLuaUtilThroughReflection()
    {
        using (var env = new LuaEnv())
        {
            var go = new GameObject("target");
            env.Global.Set("go", go);
            // BatchSetPosition gets a valid transform followed by a string where a second
            // transform would go. position.y of 8 shows that the first set still applied.
            object[] r = env.DoString(@"
                CS.LuaUtil.SetTransformPosition(go.transform, 1, 2, 3)
                local v3 = CS.LuaUtil.ToVector3(CS.UnityEngine.Vector2(4, 6), 5)
                local v2 = CS.LuaUtil.ToVector2(v3)
                CS.LuaUtil.BatchSetPosition(go.transform, 7, 8, 9, 'not a transform', 1, 1, 1)
                local ok, err = pcall(CS.LuaUtil.AssertValidObject, nil)
                local parts = CS.StringUtil.Split('a,,b', 44, false)
                return go.transform.position.y, v3.z, v2.y, CS.LuaUtil.IsValid(go), type(CS.LuaUtil.BatchSetPosition), ok, err,
                    parts.Length .. parts[0] .. parts[1] .. parts[2]
            ");
            // ToVector3 of (4, 6) with 5 gives z = 5, and ToVector2 of that keeps y = 6. Lua
            // floats return as double and booleans as bool.
            Assert.Equal(new object[] { 8.0, 5.0, 6.0, true, "function", false }, r.Take(6).ToArray());
            // For r[7], 44 is the code of ',', so 'a,,b' splits into 'a', '' and 'b', and the
            // Length of 3 joined with them gives "3ab".
            Assert.Contains("not a valid object in lua", (string)r[6]);
            // A Lua number goes to a char parameter, as xLua passes it.
            Assert.Equal("3ab", r[7]);
            // DestroyImmediate removes the object at once, since no frame runs after this point.
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void RapidJsonRoundTrips()
    {
        using (var env = new LuaEnv())
        {
            // rapidjson has to be added as a build-in before require can find it.
            env.AddBuildin("rapidjson", XLua.LuaDLL.Lua.LoadRapidJson);
            object[] r = env.DoString(@"
                local json = require('rapidjson')
                local text = json.encode({ name = '棋', list = { 1, 2.5, true, json.null }, nested = { k = -3 } })
                local back = json.decode(text)
                local bad, msg = json.decode('{oops')
                local ok, err = pcall(json.encode, { f = print })
                return back.name, back.list[2], back.list[3], back.list[4] == json.null, back.nested.k, json.encode({ 1, 2 }), bad, msg ~= nil, ok, err
            ");
            // decode of '{oops' returns nil and a message rather than raising an error, while
            // encoding a function raises and pcall catches it. -3 returns as long and 2.5 as
            // double.
            Assert.Equal(new object[] { "棋", 2.5, true, true, -3L, "[1,2]", null, true, false }, r.Take(9).ToArray());
            Assert.Contains("cannot be encoded", (string)r[9]);
        }
    }
}
