/// <summary>
/// One member of a C# object as LuaDebugTool.getUserDataInfo reports it to the Lua debugger.
/// </summary>
public class LuaValueInfo
{
    public string name;
    public string valueStr;
    public string valueType;
    public bool isValue;
}
