// Stands in for XLua's LuaDLL name as scripts in the global namespace write it (LuaDLL.Lua, LuaDLL.lua_CSFunction).
global using LuaDLL = XLua.LuaDLL;
