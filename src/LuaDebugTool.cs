/*
 * Turns a C# object into a flat, one-level list of entries, each holding a name, a value text, a
 * type name and an isValue flag; the class carries xLua's CSharpCallLua attribute. Arrays and
 * generic lists are listed by index. Any other object is listed by its public instance and static
 * properties, followed by its public fields. isValue comes from checkIsValue, and null values
 * appear as "Null" with a blank type name.
 */
using System;
using System.Collections.Generic;
using Blaze.Logging;
using UnityEngine;
using XLua;

[CSharpCallLua]
public class LuaDebugTool
{
    /// <summary>
    /// Returns false for bool, the integer and floating types, char, decimal, string and any enum,
    /// and true for every other type. For example, an int gives false and a List&lt;int&gt; gives
    /// true.
    /// </summary>
    static private bool checkIsValue(Type valueType)
    {
        bool isValueType = false;
        if (valueType == typeof(bool) ||
            valueType == typeof(byte) ||
            valueType == typeof(sbyte) ||
            valueType == typeof(char) ||
            valueType == typeof(decimal) ||
            valueType == typeof(double) ||
            valueType == typeof(float) ||
            valueType == typeof(int) ||
            valueType == typeof(uint) ||
            valueType == typeof(long) ||
            valueType == typeof(ulong) ||
            valueType == typeof(short) ||
            valueType == typeof(ushort) ||
            valueType == typeof(string)
            || valueType.IsEnum
            )
        {
            isValueType = false;
        }
        else
        {
            isValueType = true;
        }
        return isValueType;
    }

    /// <summary>  
    /// 获取对象(包括匿名对象)的元素、公共属性及字段的名称和值,此方法不展开对象类中包含的对象  
    /// </summary>  
    /// <param name="obj">对象名</param>  
    static public List<LuaValueInfo> getUserDataInfo(object obj)
    {
        // obj must not be null, because its runtime type is read first.
        Type type = obj.GetType();
        List<LuaValueInfo> valueList = new List<LuaValueInfo>();
        //数组
        if (type.IsArray)
        {
            Array array = (Array)obj;
            int index = 0;
            // The index counts every element, nulls included, so names stay aligned with array
            // positions. For new int[]{5, 7} the entries are "[0]" with "5" and "[1]" with "7",
            // both typed System.Int32.
            foreach (var value in array)
            {
                string valueStr = value == null ? "Null" : value.ToString();
                valueList.Add(new LuaValueInfo()
                {
                    name = "[" + index + "]",
                    valueStr = valueStr.ToString(),
                    valueType = value == null ? " " : value.GetType().ToString(),
                    isValue = value != null && checkIsValue(value.GetType())
                });
                index += 1;
            }
            return valueList;
        }

        //泛型
        if (type.IsGenericType && obj is System.Collections.IList)
        {
            // A generic list is read through reflected "Count" and "Item" properties; other generic
            // types are listed by their properties and fields below.
            int num = System.Convert.ToInt32(type.GetProperty("Count").GetValue(obj, null));
            for (int i = 0; i < num; i++)
            {
                // Each element is read through the reflected indexer, passing the index as its
                // single argument.
                var value = type.GetProperty("Item").GetValue(obj, new object[] { i });
                valueList.Add(new LuaValueInfo()
                {
                    name = "[" + i + "]",
                    valueStr = value == null ? "Null" : value.ToString(),
                    valueType = value == null ? " " : value.GetType().ToString(),
                    isValue = value != null && checkIsValue(value.GetType())
                });
            }
            return valueList;
        }
        //类中属性
        System.Reflection.PropertyInfo[] properties = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        // Type.GetProperties also returns inherited public properties, so base-class members are
        // listed too.
        foreach (System.Reflection.PropertyInfo pi in properties)
        {
            try
            {
                // A null value makes val.GetType() throw, and an indexer throws when read without
                // arguments. Both cases land in the catch and are recorded as "Null" entries, so
                // every property gets a row.
                var val = pi.GetValue(obj, null);
                Type valueType = val.GetType();
                valueList.Add(new LuaValueInfo()
                {
                    name = pi.Name,
                    valueStr = val.ToString(),
                    valueType = valueType.ToString(),
                    isValue = checkIsValue(valueType)
                });
            }
            catch
            {
                valueList.Add(new LuaValueInfo()
                {
                    name = pi.Name,
                    valueStr = "Null",
                    valueType = " ",
                    isValue = false
                });
            }

        }

        //类中的字段
        System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        foreach (System.Reflection.FieldInfo pi in fields)
        {
            // Unlike properties, a field whose read throws is left out of the list entirely, while
            // a field holding null still gets a "Null" entry.
            try
            {
                string name = pi.Name;
                var value = pi.GetValue(obj);
                System.Type valueType = null;
                if (value == null)
                {
                    valueList.Add(new LuaValueInfo()
                    {
                        name = name,
                        valueStr = "Null",
                        valueType = " ",
                        isValue = false
                    });
                }
                else
                {
                    valueType = value.GetType();
                    valueList.Add(new LuaValueInfo()
                    {
                        name = name,
                        valueStr = value.ToString(),
                        valueType = valueType.ToString(),
                        isValue = checkIsValue(valueType)
                    });
                }

            }
            catch { }
        }



        return valueList;
    }




}
