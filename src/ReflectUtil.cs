/*
 * Static helpers wrapping .NET reflection: they look up types, create instances and generic List
 * or Dictionary objects, parse enums, read and write fields by name, convert argument arrays, and
 * call methods or delegates by name. The helpers are independent of each other and keep no state
 * beyond the two open generic type definitions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public static class ReflectUtil
{
    private readonly static Type _listType = typeof(List<>);
    private readonly static Type _dictionaryType = typeof(Dictionary<,>);

    public static Type GetType(string typeName)
    {
        // With throwOnError false, an unknown name returns null instead of throwing.
        return System.Type.GetType(typeName, throwOnError: false);
    }

    public static Type GetInstanceType(object instance)
    {
        if (instance == null)
            return null;
        return instance.GetType();
    }

    public static object CreateInstance(Type type, params object[] args)
    {
        return Activator.CreateInstance(type, args);
    }

    public static object MakeList(Type elementType)
    {
        // Closes the open List<> over elementType, so MakeList(typeof(int)) yields an empty
        // List<int>.
        var genericType = _listType.MakeGenericType(new Type[] { elementType });
        return Activator.CreateInstance(genericType);
    }

    public static object MakeDictionary(Type keyType, Type valueType)
    {
        var genericType = _dictionaryType.MakeGenericType(new Type[] { keyType, valueType });
        return Activator.CreateInstance(genericType);
    }

    public static object MakeEnum(Type type, string value)
    {
        // Enum.Parse matches names case-sensitively and throws when a non-numeric string matches
        // no member.
        return Enum.Parse(type, value);
    }

    public static void SetField(object instance, string fieldName, object value)
    {
        Type type = instance.GetType();
        // The lookup covers public and non-public instance fields of the runtime type, but not
        // private fields declared on base classes. A name that matches nothing leaves field null,
        // and SetValue then throws.
        FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        field.SetValue(instance, value);
    }

    public static void SetFields(object instance, string[] fieldNames, object[] values)
    {
        Type type = instance.GetType();
        // Names and values are paired by index, so values needs at least as many items as
        // fieldNames.
        for (int i = 0; i < fieldNames.Length; ++i)
        {
            FieldInfo field = type.GetField(fieldNames[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(instance, values[i]);
        }
    }

    public static object GetField(object instance, string fieldName)
    {
        FieldInfo field = instance.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        // A missing field and a field holding null both return null.
        if (field != null)
            return field.GetValue(instance);
        return null;
    }

    public static object GetField(Type type, object instance, string fieldName)
    {
        // Static is included here, so a static field can be read by passing null as instance.
        FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        if (field != null)
            return field.GetValue(instance);
        return null;
    }

    public static object[] ChangeTypes(Type[] types, object[] values)
    {
        object[] convertedValues = new object[values.Length];
        for (int i = 0; i < values.Length; ++i)
        {
            // Each value is converted to the type at the same index; for example, the string "5"
            // with typeof(int) becomes 5. A value that cannot be converted throws.
            convertedValues[i] = Convert.ChangeType(values[i], types[i]);
        }
        return convertedValues;
    }

    public static object Invoke(Type type, object instance, string methodName, Type[] argTypes, object[] args)
    {
        // Null argument arrays become empty ones, so the lookup then finds the parameterless
        // overload.
        argTypes = argTypes ?? new Type[] { };
        args = args ?? new object[] { };
        // FlattenHierarchy adds public and protected static methods of base classes to the search.
        MethodInfo methodInfo = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy, null, argTypes, null);
        return methodInfo.Invoke(instance, args);
    }

    public static object InvokeInstance(object instance, string methodName, Type[] argTypes, object[] args)
    {
        argTypes = argTypes ?? new Type[] { };
        args = args ?? new object[] { };
        // Uses the runtime type of instance, so instance cannot be null here.
        Type type = instance.GetType();
        MethodInfo methodInfo = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy, null, argTypes, null);
        return methodInfo.Invoke(instance, args);
    }

    public static object InvokeDelegate(Delegate delegateInstance, object[] args)
    {
        // DynamicInvoke is late-bound, so argument count and types are checked only when the call
        // runs.
        return delegateInstance.DynamicInvoke(args);
    }
}
