#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using System;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    public class EProtoEProtoInStreamWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(EProto.EProtoInStream);
			Utils.BeginObjectRegister(type, L, translator, 0, 42, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginCacheString", _m_BeginCacheString);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddCacheString", _m_AddCacheString);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EndCacheString", _m_EndCacheString);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteFixedLengthString", _m_WriteFixedLengthString);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteStringArray", _m_WriteStringArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteStringList", _m_WriteStringList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteStream", _m_WriteStream);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteStreamWithArraySize", _m_WriteStreamWithArraySize);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBytesArray", _m_WriteBytesArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteByteList", _m_WriteByteList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteSBytesArray", _m_WriteSBytesArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteSByteList", _m_WriteSByteList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteShortArray", _m_WriteShortArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteShortList", _m_WriteShortList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUShortArray", _m_WriteUShortArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUShortList", _m_WriteUShortList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteIntArray", _m_WriteIntArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteIntList", _m_WriteIntList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUintArray", _m_WriteUintArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUintList", _m_WriteUintList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteLongArray", _m_WriteLongArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteLongList", _m_WriteLongList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteULongArray", _m_WriteULongArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteULongList", _m_WriteULongList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteFloatArray", _m_WriteFloatArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteFloatList", _m_WriteFloatList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteDoubleArray", _m_WriteDoubleArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteDoubleList", _m_WriteDoubleList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBoolArray", _m_WriteBoolArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBoolList", _m_WriteBoolList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteStringWithTag", _m_WriteStringWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteByteWithTag", _m_WriteByteWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteSByteWithTag", _m_WriteSByteWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteShortWithTag", _m_WriteShortWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUShortWithTag", _m_WriteUShortWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteIntWithTag", _m_WriteIntWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteUIntWithTag", _m_WriteUIntWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteLongWithTag", _m_WriteLongWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteULongWithTag", _m_WriteULongWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteFloatWithTag", _m_WriteFloatWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteDoubleWithTag", _m_WriteDoubleWithTag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WriteBoolWithTag", _m_WriteBoolWithTag);
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
		    
		    
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    EProto.EProtoInStream gen_ret = new EProto.EProtoInStream();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                if(LuaAPI.lua_gettop(L) == 2 && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))
                {
                    int length = LuaAPI.xlua_tointeger(L, 2);
                    
                    EProto.EProtoInStream gen_ret = new EProto.EProtoInStream(length);
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to EProto.EProtoInStream constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BeginCacheString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
                
                {
                    
                    gen_to_be_invoked.BeginCacheString(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_AddCacheString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                string str = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.AddCacheString( str );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_EndCacheString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 2);
                
                gen_to_be_invoked.EndCacheString( tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteFixedLengthString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                string str = LuaAPI.lua_tostring(L, 2);
                int length = LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteFixedLengthString( str, length );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteStringArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                string[] strs = (string[])translator.GetObject(L, 2, typeof(string[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteStringArray( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteStringList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<string> strs = (System.Collections.Generic.List<string>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<string>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteStringList( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteStream(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.IO.MemoryStream stream = (System.IO.MemoryStream)translator.GetObject(L, 2, typeof(System.IO.MemoryStream));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteStream( stream, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteStreamWithArraySize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.IO.MemoryStream stream = (System.IO.MemoryStream)translator.GetObject(L, 2, typeof(System.IO.MemoryStream));
                int arraySize = LuaAPI.xlua_tointeger(L, 3);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 4);
                
                gen_to_be_invoked.WriteStreamWithArraySize( stream, arraySize, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBytesArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                byte[] strs = LuaAPI.lua_tobytes(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteBytesArray( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteByteList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<byte> strs = (System.Collections.Generic.List<byte>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<byte>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteByteList( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteSBytesArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                sbyte[] strs = (sbyte[])translator.GetObject(L, 2, typeof(sbyte[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteSBytesArray( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteSByteList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<sbyte> strs = (System.Collections.Generic.List<sbyte>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<sbyte>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteSByteList( strs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteShortArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                short[] shorts = (short[])translator.GetObject(L, 2, typeof(short[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteShortArray( shorts, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteShortList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<short> shorts = (System.Collections.Generic.List<short>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<short>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteShortList( shorts, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUShortArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                ushort[] ushorts = (ushort[])translator.GetObject(L, 2, typeof(ushort[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUShortArray( ushorts, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUShortList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<ushort> ushorts = (System.Collections.Generic.List<ushort>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<ushort>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUShortList( ushorts, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteIntArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                int[] ints = (int[])translator.GetObject(L, 2, typeof(int[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteIntArray( ints, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteIntList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<int> ints = (System.Collections.Generic.List<int>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<int>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteIntList( ints, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUintArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                uint[] uints = (uint[])translator.GetObject(L, 2, typeof(uint[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUintArray( uints, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUintList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<uint> uints = (System.Collections.Generic.List<uint>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<uint>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUintList( uints, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteLongArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                long[] longs = (long[])translator.GetObject(L, 2, typeof(long[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteLongArray( longs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteLongList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<long> longs = (System.Collections.Generic.List<long>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<long>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteLongList( longs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteULongArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                ulong[] ulongs = (ulong[])translator.GetObject(L, 2, typeof(ulong[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteULongArray( ulongs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteULongList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<ulong> ulongs = (System.Collections.Generic.List<ulong>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<ulong>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteULongList( ulongs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteFloatArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                float[] floats = (float[])translator.GetObject(L, 2, typeof(float[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteFloatArray( floats, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteFloatList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<float> floats = (System.Collections.Generic.List<float>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<float>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteFloatList( floats, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteDoubleArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                double[] doubles = (double[])translator.GetObject(L, 2, typeof(double[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteDoubleArray( doubles, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteDoubleList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<double> doubles = (System.Collections.Generic.List<double>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<double>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteDoubleList( doubles, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBoolArray(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                bool[] bs = (bool[])translator.GetObject(L, 2, typeof(bool[]));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteBoolArray( bs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBoolList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                System.Collections.Generic.List<bool> bs = (System.Collections.Generic.List<bool>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<bool>));
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteBoolList( bs, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteStringWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                string str = LuaAPI.lua_tostring(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteStringWithTag( str, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteByteWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                byte b = (byte)LuaAPI.xlua_tointeger(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteByteWithTag( b, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteSByteWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                sbyte s = (sbyte)LuaAPI.xlua_tointeger(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteSByteWithTag( s, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteShortWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                short s = (short)LuaAPI.xlua_tointeger(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteShortWithTag( s, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUShortWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                ushort s = (ushort)LuaAPI.xlua_tointeger(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUShortWithTag( s, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteIntWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                int i = LuaAPI.xlua_tointeger(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteIntWithTag( i, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteUIntWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                uint u = (uint)LuaAPI.xlua_touint(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteUIntWithTag( u, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteLongWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                long l = LuaAPI.lua_toint64(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteLongWithTag( l, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteULongWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                ulong u = LuaAPI.lua_touint64(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteULongWithTag( u, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteFloatWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                float f = (float)LuaAPI.lua_tonumber(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteFloatWithTag( f, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteDoubleWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                double d = LuaAPI.lua_tonumber(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteDoubleWithTag( d, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WriteBoolWithTag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                EProto.EProtoInStream gen_to_be_invoked = (EProto.EProtoInStream)translator.FastGetCSObj(L, 1);
            
            
                bool b = LuaAPI.lua_toboolean(L, 2);
                byte tag = (byte)LuaAPI.xlua_tointeger(L, 3);
                
                gen_to_be_invoked.WriteBoolWithTag( b, tag );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
    }
}
