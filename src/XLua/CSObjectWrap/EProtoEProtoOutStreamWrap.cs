/*
 * Exposes EProtoOutStream to Lua through xLua: __Register fills the object's method and getter
 * tables with static callbacks and installs __CreateInstance as the constructor. Each callback
 * takes the stream from Lua argument 1, reads any further arguments off the Lua stack, calls the
 * matching stream method, and pushes the result back. Its return value is how many values it left
 * for Lua. Scalar reads push Lua integers, numbers or booleans directly, while most array and list
 * reads go through ReadInto, which passes a container from Lua by reference and hands the
 * resulting object back. Every callback turns a C# exception into a Lua error through RaiseError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EProto;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no state: every member is static and works only on the Lua state it is given, so one
    /// set of callbacks serves every stream instance.
    /// </summary>
    public class EProtoEProtoOutStreamWrap
    {
        /// <summary>
        /// A Func or Action cannot take a ref parameter, so this delegate lets ReadInto forward a
        /// container by reference to stream methods such as ReadIntArray(ref v).
        /// </summary>
        private delegate void ReadByRef<T>(EProtoOutStream stream, ref T target);

        /// <summary>
        /// Builds the Lua-side type for EProtoOutStream. Registration must run between the Begin
        /// and End calls of each pair, because the Begin calls leave the target tables on the Lua
        /// stack at the negative indexes used below.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(EProtoOutStream);
            // The 41 and the 1 equal the number of method registrations (index -3) and getter
            // registrations (index -2) that follow. Change them together with the list when adding
            // or removing an entry.
            Utils.BeginObjectRegister(type, L, translator, 0, 41, 1, 0, -1);
            // Index -3 is the method table, so each of these names is called from Lua with colon
            // syntax, for example stream:ReadInt().
            Utils.RegisterFunc(L, -3, "ReadSbyte", new LuaCSFunction(_m_ReadSbyte));
            Utils.RegisterFunc(L, -3, "ReadByte", new LuaCSFunction(_m_ReadByte));
            Utils.RegisterFunc(L, -3, "ReadShort", new LuaCSFunction(_m_ReadShort));
            Utils.RegisterFunc(L, -3, "ReadUShort", new LuaCSFunction(_m_ReadUShort));
            Utils.RegisterFunc(L, -3, "ReadUShortNoOffset", new LuaCSFunction(_m_ReadUShortNoOffset));
            Utils.RegisterFunc(L, -3, "ReadInt", new LuaCSFunction(_m_ReadInt));
            Utils.RegisterFunc(L, -3, "ReadUint", new LuaCSFunction(_m_ReadUint));
            Utils.RegisterFunc(L, -3, "ReadLong", new LuaCSFunction(_m_ReadLong));
            Utils.RegisterFunc(L, -3, "ReadULong", new LuaCSFunction(_m_ReadULong));
            Utils.RegisterFunc(L, -3, "ReadFloat", new LuaCSFunction(_m_ReadFloat));
            Utils.RegisterFunc(L, -3, "ReadDouble", new LuaCSFunction(_m_ReadDouble));
            Utils.RegisterFunc(L, -3, "ReadBool", new LuaCSFunction(_m_ReadBool));
            Utils.RegisterFunc(L, -3, "ReadVarSize", new LuaCSFunction(_m_ReadVarSize));
            Utils.RegisterFunc(L, -3, "ReadString", new LuaCSFunction(_m_ReadString));
            Utils.RegisterFunc(L, -3, "ReadStringWithLen", new LuaCSFunction(_m_ReadStringWithLen));
            Utils.RegisterFunc(L, -3, "ReadStringArray", new LuaCSFunction(_m_ReadStringArray));
            Utils.RegisterFunc(L, -3, "ReadStringList", new LuaCSFunction(_m_ReadStringList));
            Utils.RegisterFunc(L, -3, "ReadByteArray", new LuaCSFunction(_m_ReadByteArray));
            Utils.RegisterFunc(L, -3, "ReadByteList", new LuaCSFunction(_m_ReadByteList));
            Utils.RegisterFunc(L, -3, "ReadSByteArray", new LuaCSFunction(_m_ReadSByteArray));
            Utils.RegisterFunc(L, -3, "ReadSByteList", new LuaCSFunction(_m_ReadSByteList));
            Utils.RegisterFunc(L, -3, "ReadShortArray", new LuaCSFunction(_m_ReadShortArray));
            Utils.RegisterFunc(L, -3, "ReadUShortArray", new LuaCSFunction(_m_ReadUShortArray));
            Utils.RegisterFunc(L, -3, "ReadShortList", new LuaCSFunction(_m_ReadShortList));
            Utils.RegisterFunc(L, -3, "ReadUShortList", new LuaCSFunction(_m_ReadUShortList));
            Utils.RegisterFunc(L, -3, "ReadIntArray", new LuaCSFunction(_m_ReadIntArray));
            Utils.RegisterFunc(L, -3, "ReadUIntArray", new LuaCSFunction(_m_ReadUIntArray));
            Utils.RegisterFunc(L, -3, "ReadIntList", new LuaCSFunction(_m_ReadIntList));
            Utils.RegisterFunc(L, -3, "ReadUIntList", new LuaCSFunction(_m_ReadUIntList));
            Utils.RegisterFunc(L, -3, "ReadLongArray", new LuaCSFunction(_m_ReadLongArray));
            Utils.RegisterFunc(L, -3, "ReadULongArray", new LuaCSFunction(_m_ReadULongArray));
            Utils.RegisterFunc(L, -3, "ReadLongList", new LuaCSFunction(_m_ReadLongList));
            Utils.RegisterFunc(L, -3, "ReadULongList", new LuaCSFunction(_m_ReadULongList));
            Utils.RegisterFunc(L, -3, "ReadFloatArray", new LuaCSFunction(_m_ReadFloatArray));
            Utils.RegisterFunc(L, -3, "ReadDoubleArray", new LuaCSFunction(_m_ReadDoubleArray));
            Utils.RegisterFunc(L, -3, "ReadDoubleList", new LuaCSFunction(_m_ReadDoubleList));
            Utils.RegisterFunc(L, -3, "ReadFloatList", new LuaCSFunction(_m_ReadFloatList));
            Utils.RegisterFunc(L, -3, "ReadBoolArray", new LuaCSFunction(_m_ReadBoolArray));
            Utils.RegisterFunc(L, -3, "ReadBoolList", new LuaCSFunction(_m_ReadBoolList));
            // Offset and SetPosition push nothing and return 0, so in Lua they yield no value and
            // only move the stream.
            Utils.RegisterFunc(L, -3, "Offset", new LuaCSFunction(_m_Offset));
            Utils.RegisterFunc(L, -3, "SetPosition", new LuaCSFunction(_m_SetPosition));
            // Index -2 is the getter table, so Position is read in Lua as a field
            // (stream.Position), not as a method call.
            Utils.RegisterFunc(L, -2, "Position", new LuaCSFunction(_g_get_Position));
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Passing __CreateInstance here makes a Lua call on the class itself build a new
            // stream.
            Utils.BeginClassRegister(type, L, new LuaCSFunction(__CreateInstance), 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Argument 1 is the receiver of a colon call. Every caller invokes this inside its try
        /// block, so a bad receiver becomes a Lua error rather than an unhandled exception.
        /// </summary>
        private static EProtoOutStream GetSelf(IntPtr L)
        {
            return (EProtoOutStream)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
        }

        /// <summary>
        /// The message joins a prefix with the exception's ToString(), so Lua sees the exception
        /// type, message and stack trace. The int returned is what the callback hands back to Lua.
        /// </summary>
        private static int RaiseError(IntPtr L, Exception e)
        {
            return LuaAPI.luaL_error(L, "c# exception:" + e);
        }

        /// <summary>
        /// Shared path for container reads. It takes the stream from argument 1 and the current
        /// container from argument 2, runs the read with the container passed by ref, then pushes
        /// the container as it stands afterwards. If the stream method replaces the reference, Lua
        /// receives the new object, so Lua code should keep the return value, e.g. arr =
        /// s:ReadIntArray(arr).
        /// </summary>
        private static int ReadInto<T>(IntPtr L, ReadByRef<T> read)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                EProtoOutStream stream = (EProtoOutStream)translator.FastGetCSObj(L, 1);
                // The translator converts argument 2 to the exact container type T. A mismatch
                // raises inside the try and becomes a Lua error.
                T target = (T)translator.GetObject(L, 2, typeof(T));
                read(stream, ref target);
                // Pushes exactly one value, matching the return of 1.
                translator.Push(L, (object)target);
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Constructor callback. Arguments are counted from the top of the stack, and both accepted
        /// forms need exactly two values there, the second being the constructor argument. A Lua
        /// string or nil becomes a byte array for the byte constructor, and a MemoryStream object
        /// uses the stream constructor.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaAPI.lua_gettop(L) == 2)
                {
                    // The string-or-nil test runs before the MemoryStream test, so a string
                    // argument never reaches the stream branch. A number argument fails this test
                    // and is then tried as a MemoryStream.
                    if (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    {
                        EProtoOutStream fromBytes = new EProtoOutStream(LuaAPI.lua_tobytes(L, 2));
                        translator.Push(L, (object)fromBytes);
                        return 1;
                    }
                }
                // Only reached when argument 2 was neither nil nor a string.
                if (LuaAPI.lua_gettop(L) == 2 && translator.Assignable<MemoryStream>(L, 2))
                {
                    MemoryStream source = (MemoryStream)translator.GetObject(L, 2, typeof(MemoryStream));
                    EProtoOutStream fromStream = new EProtoOutStream(source);
                    translator.Push(L, (object)fromStream);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
            // Reached for any other argument count, or when argument 2 is neither nil, a string
            // nor a MemoryStream. An exception inside the try returns earlier through RaiseError
            // instead.
            return LuaAPI.luaL_error(L, "invalid arguments to EProto.EProtoOutStream constructor!");
        }

        /// <summary>
        /// The scalar reads from here to ReadVarSize all share one pattern: read one value from the
        /// stream and push it as a single Lua value, returning 1.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadSbyte(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadSbyte());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadByte(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadByte());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadShort(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadShort());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUShort(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadUShort());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUShortNoOffset(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadUShortNoOffset());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadInt(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadInt());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUint(IntPtr L)
        {
            try
            {
                // Uses the unsigned push so uint values above int.MaxValue reach Lua without
                // turning negative.
                LuaAPI.xlua_pushuint(L, GetSelf(L).ReadUint());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadLong(IntPtr L)
        {
            try
            {
                // 64-bit values are pushed with the int64 push, so the full long range reaches Lua
                // as a 64-bit integer.
                LuaAPI.lua_pushint64(L, GetSelf(L).ReadLong());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadULong(IntPtr L)
        {
            try
            {
                // The unsigned 64-bit push covers values above long.MaxValue, the range a signed
                // push would turn negative.
                LuaAPI.lua_pushuint64(L, GetSelf(L).ReadULong());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadFloat(IntPtr L)
        {
            try
            {
                // The float is widened to double for lua_pushnumber. Widening is exact, so Lua
                // sees exactly the stored float value.
                LuaAPI.lua_pushnumber(L, GetSelf(L).ReadFloat());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadDouble(IntPtr L)
        {
            try
            {
                LuaAPI.lua_pushnumber(L, GetSelf(L).ReadDouble());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadBool(IntPtr L)
        {
            try
            {
                LuaAPI.lua_pushboolean(L, GetSelf(L).ReadBool());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadVarSize(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).ReadVarSize());
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Chooses the ReadString overload by argument count. With the stream alone it calls
        /// ReadString(). With one extra number it calls ReadString(length), e.g. s:ReadString(5)
        /// passes 5. Any other shape falls through to the error below.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadString(IntPtr L)
        {
            try
            {
                EProtoOutStream stream = GetSelf(L);
                int argCount = LuaAPI.lua_gettop(L);
                if (argCount == 1)
                {
                    LuaAPI.lua_pushstring(L, stream.ReadString());
                    return 1;
                }
                // The type check stops a string or table in argument 2 from being read as a
                // length. It is tested before conversion.
                if (argCount == 2 && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))
                {
                    int length = LuaAPI.xlua_tointeger(L, 2);
                    LuaAPI.lua_pushstring(L, stream.ReadString(length));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
            // Reached only when neither overload matched. An exception inside the try returns
            // earlier through RaiseError instead.
            return LuaAPI.luaL_error(L, "invalid arguments to EProto.EProtoOutStream.ReadString!");
        }

        /// <summary>
        /// Unlike ReadString, this reads argument 2 as an integer length with no type check or
        /// argument count check before calling the stream.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadStringWithLen(IntPtr L)
        {
            try
            {
                EProtoOutStream stream = GetSelf(L);
                int length = LuaAPI.xlua_tointeger(L, 2);
                LuaAPI.lua_pushstring(L, stream.ReadStringWithLen(length));
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Container reads from here to ReadBoolList, apart from ReadByteArray, delegate to
        /// ReadInto with the matching element type and stream method. Lua passes the container as
        /// argument 2 and gets the resulting container back as one value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadStringArray(IntPtr L)
        {
            return ReadInto<string[]>(L, (EProtoOutStream s, ref string[] v) => s.ReadStringArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadStringList(IntPtr L)
        {
            return ReadInto<List<string>>(L, (EProtoOutStream s, ref List<string> v) => s.ReadStringList(ref v));
        }

        /// <summary>
        /// Bytes are handled apart from ReadInto because a byte array maps to a Lua string.
        /// Argument 2 is taken as raw bytes, and the array the stream method leaves in buffer is
        /// pushed back as a Lua string.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadByteArray(IntPtr L)
        {
            try
            {
                EProtoOutStream stream = GetSelf(L);
                // lua_tobytes reads argument 2 as a Lua string, so Lua passes a string here, not a
                // translated C# object.
                byte[] buffer = LuaAPI.lua_tobytes(L, 2);
                stream.ReadByteArray(ref buffer);
                // The byte array overload of lua_pushstring keeps the raw bytes, so the Lua string
                // can hold any byte values.
                LuaAPI.lua_pushstring(L, buffer);
                return 1;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Unlike ReadByteArray, this goes through ReadInto, so Lua passes and receives a
        /// translated List&lt;byte&gt; object rather than a string.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadByteList(IntPtr L)
        {
            return ReadInto<List<byte>>(L, (EProtoOutStream s, ref List<byte> v) => s.ReadByteList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadSByteArray(IntPtr L)
        {
            return ReadInto<sbyte[]>(L, (EProtoOutStream s, ref sbyte[] v) => s.ReadSByteArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadSByteList(IntPtr L)
        {
            return ReadInto<List<sbyte>>(L, (EProtoOutStream s, ref List<sbyte> v) => s.ReadSByteList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadShortArray(IntPtr L)
        {
            return ReadInto<short[]>(L, (EProtoOutStream s, ref short[] v) => s.ReadShortArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUShortArray(IntPtr L)
        {
            return ReadInto<ushort[]>(L, (EProtoOutStream s, ref ushort[] v) => s.ReadUShortArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadShortList(IntPtr L)
        {
            return ReadInto<List<short>>(L, (EProtoOutStream s, ref List<short> v) => s.ReadShortList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUShortList(IntPtr L)
        {
            return ReadInto<List<ushort>>(L, (EProtoOutStream s, ref List<ushort> v) => s.ReadUShortList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadIntArray(IntPtr L)
        {
            return ReadInto<int[]>(L, (EProtoOutStream s, ref int[] v) => s.ReadIntArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUIntArray(IntPtr L)
        {
            return ReadInto<uint[]>(L, (EProtoOutStream s, ref uint[] v) => s.ReadUIntArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadIntList(IntPtr L)
        {
            return ReadInto<List<int>>(L, (EProtoOutStream s, ref List<int> v) => s.ReadIntList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadUIntList(IntPtr L)
        {
            return ReadInto<List<uint>>(L, (EProtoOutStream s, ref List<uint> v) => s.ReadUIntList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadLongArray(IntPtr L)
        {
            return ReadInto<long[]>(L, (EProtoOutStream s, ref long[] v) => s.ReadLongArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadULongArray(IntPtr L)
        {
            return ReadInto<ulong[]>(L, (EProtoOutStream s, ref ulong[] v) => s.ReadULongArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadLongList(IntPtr L)
        {
            return ReadInto<List<long>>(L, (EProtoOutStream s, ref List<long> v) => s.ReadLongList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadULongList(IntPtr L)
        {
            return ReadInto<List<ulong>>(L, (EProtoOutStream s, ref List<ulong> v) => s.ReadULongList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadFloatArray(IntPtr L)
        {
            return ReadInto<float[]>(L, (EProtoOutStream s, ref float[] v) => s.ReadFloatArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadDoubleArray(IntPtr L)
        {
            return ReadInto<double[]>(L, (EProtoOutStream s, ref double[] v) => s.ReadDoubleArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadDoubleList(IntPtr L)
        {
            return ReadInto<List<double>>(L, (EProtoOutStream s, ref List<double> v) => s.ReadDoubleList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadFloatList(IntPtr L)
        {
            return ReadInto<List<float>>(L, (EProtoOutStream s, ref List<float> v) => s.ReadFloatList(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadBoolArray(IntPtr L)
        {
            return ReadInto<bool[]>(L, (EProtoOutStream s, ref bool[] v) => s.ReadBoolArray(ref v));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_ReadBoolList(IntPtr L)
        {
            return ReadInto<List<bool>>(L, (EProtoOutStream s, ref List<bool> v) => s.ReadBoolList(ref v));
        }

        /// <summary>
        /// Argument 2 is read as an integer and passed to stream.Offset(count). Nothing is pushed,
        /// so Lua gets no result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_Offset(IntPtr L)
        {
            try
            {
                EProtoOutStream stream = GetSelf(L);
                int count = LuaAPI.xlua_tointeger(L, 2);
                stream.Offset(count);
                return 0;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Argument 2 is read as an integer position and handed to the stream. The call returns 0,
        /// so Lua gets no result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _m_SetPosition(IntPtr L)
        {
            try
            {
                EProtoOutStream stream = GetSelf(L);
                int position = LuaAPI.xlua_tointeger(L, 2);
                stream.SetPosition(position);
                return 0;
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
        }

        /// <summary>
        /// Getter for the Position field, called from Lua with the stream as argument 1 when
        /// stream.Position is read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        private static int _g_get_Position(IntPtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, GetSelf(L).Position);
            }
            catch (Exception e)
            {
                return RaiseError(L, e);
            }
            // The return of 1 sits after the try, so it runs only when the push succeeded. The
            // catch returns its own value instead.
            return 1;
        }
    }
}
