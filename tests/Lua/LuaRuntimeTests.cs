/*
 * Exercises the xLua bridge on its own. Lua functions are called from C# as typed delegates and as
 * LuaFunction, CLR generics, arrays and builders are used from Lua, and errors are followed across
 * the boundary in both directions.
 */
using System;
using System.Collections.Generic;
using XLua;
using Xunit;

public class LuaRuntimeTests
{
    [Fact]
    public void CallsBothWaysThroughTablesFunctionsAndDelegates()
    {
        using (var env = new LuaEnv())
        {
            // Builds M with its methods, a List<int> holding 5 and 7, a 3-element string array and
            // a StringBuilder. sum is 5 + 7 + 2 + 3 = 17.
            env.DoString(@"
                M = { total = 0 }
                function M.add(a, b) M.total = M.total + a + b end
                function M.new() return setmetatable({ name = 'obj' }, { __index = M }) end
                function M.concat(self, s) return self.name .. s end
                function M.flag(b) M.last = b end
                list = CS.System.Collections.Generic['List`1[System.Int32]']()
                list:Add(5) list:Add(7)
                arr = CS.System.Array.CreateInstance(typeof(CS.System.String), 3)
                sum = list[0] + list[1] + list.Count + arr.Length
                sb = CS.System.Text.StringBuilder('x')
                sb:Append(1):Append('y')
            ", "setup");
            var m = env.Global.Get<LuaTable>("M");
            // add is reached through two delegate types and through LuaFunction.Action. total
            // grows by 1+2 and then 3+4 to 10, which is read as long.
            m.Get<Action<float, float>>("add")(1, 2);
            m.Get<Action<bool>>("flag")(true);
            m.Get<LuaFunction>("add").Action(3, 4);
            Assert.Equal(10L, m.Get<long>("total"));
            Assert.True(m.Get<bool>("last"));
            // new returns an instance whose metatable indexes M, so concat finds its name "obj".
            LuaTable obj = m.Get<LuaFunction>("new").Func<LuaTable>();
            Assert.Equal("obj!", m.Get<LuaFunction>("concat").Func<LuaTable, string, string>(obj, "!"));
            // select(2, ...) drops the first vararg and leaves 3 and "a".
            object[] results = env.Global.Get<LuaFunction>("select").Call(2, "x", 3L, "a");
            Assert.Equal(new object[] { 3L, "a" }, results);
            Assert.Equal(17L, env.Global.Get<long>("sum"));
            Assert.Equal("x1y", env.DoString("return sb:ToString()")[0]);
            // A string[] reaches Lua as a C# object with a 0-based indexer, not as a table.
            env.Global.Set("strs", new[] { "p", "q" });
            Assert.Equal("q2userdata", env.DoString("return strs[1] .. strs.Length .. type(strs)")[0]);
            // A LuaTable passed as object goes as the table itself.
            env.Global.Set<string, object>("same", m);
            Assert.Equal(true, env.DoString("return same == M")[0]);
        }
    }

    [Fact]
    public void ErrorsFromCSharpAreRaisedInLuaAndCaughtByPcall()
    {
        using (var env = new LuaEnv())
        {
            // Int32.Parse throws a FormatException inside C#, which becomes a Lua error. Max with
            // no arguments matches no overload, and Max(2, 9) returns 9 as long.
            object[] r = env.DoString(@"
                local ok, err = pcall(function() return CS.System.Int32.Parse('nope') end)
                local ok2, err2 = pcall(function() return CS.System.Math.Max() end)
                return ok, err, ok2, err2, CS.System.Math.Max(2, 9)
            ");
            Assert.Equal(false, r[0]);
            Assert.Contains("FormatException", (string)r[1]);
            Assert.Equal(false, r[2]);
            Assert.Contains("invalid arguments", (string)r[3]);
            Assert.Equal(9L, r[4]);
            // An error not caught in Lua reaches C# as a LuaException thrown from DoString.
            var ex = Assert.Throws<LuaException>(() => env.DoString("error('boom')", "chunkname"));
            Assert.Contains("boom", ex.Message);
        }
    }
}
