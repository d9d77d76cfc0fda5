/*
 * Builds a model from an SFSObject by reflection: Create makes the instance and walks its public
 * members, and ToType converts each value, calling back into Create for nested objects. For
 * example, an action 2 reply with "pots" holding two objects becomes a PotsTaiXiuModel[2], with
 * each element filled by Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

/// <summary>
/// The reverse of RequestBase: a model whose public properties and fields take the SFSObject's
/// values of the same name. Numbers are converted to the member's type, an SFSObject becomes a
/// nested model, an SFSArray an array or List of the element type, a ByteArray a byte[].
/// </summary>
public static class SFSDataModelFactory
{
    public static T CreateDataModel<T>(SFSObject obj) where T : new()
    {
        // The new() constraint covers T, but not nested model types. Activator.CreateInstance on a
        // nested type without a parameterless constructor throws.
        return (T)Create(typeof(T), obj);
    }

    private static object Create(Type type, ISFSObject obj)
    {
        object model = Activator.CreateInstance(type);
        // GetMembers also returns methods and constructors. The check below keeps only fields and
        // writable properties, so a read-only property such as PlayerModel.playerInfo is skipped.
        foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
        {
            PropertyInfo property = member as PropertyInfo;
            FieldInfo field = member as FieldInfo;
            if ((property == null || !property.CanWrite) && field == null)
                continue;
            // Keys are matched by exact member name. When a key is missing or its value is null,
            // the member keeps its default, for example size stays 0.
            object value = obj.GetValue(member.Name);
            if (value == null)
                continue;
            if (property != null)
                property.SetValue(model, ToType(value, property.PropertyType), null);
            else
                field.SetValue(model, ToType(value, field.FieldType));
        }
        return model;
    }

    private static object ToType(object value, Type type)
    {
        if (type.IsInstanceOfType(value))
            return value;
        // The byte array is unwrapped and checked again, so a byte[] member takes it at the next
        // IsInstanceOfType test.
        if (value is ByteArray)
            return ToType(((ByteArray)value).Bytes, type);
        if (value is ISFSObject)
            return Create(type, (ISFSObject)value);
        // The SFSArray is copied into a List<object> so that the IList branch below handles arrays
        // and lists in one place.
        if (value is ISFSArray)
        {
            ISFSArray array = (ISFSArray)value;
            List<object> items = new List<object>();
            for (int i = 0; i < array.Size(); i++)
                items.Add(array.GetElementAt(i));
            value = items;
        }
        if (value is IList)
        {
            IList source = (IList)value;
            Type elementType = ElementType(type);
            // An array is sized and filled by index. A List<T> is created empty and filled with
            // Add. Each element is converted recursively to the element type.
            IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, source.Count)
                : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            for (int i = 0; i < source.Count; i++)
            {
                object item = ToType(source[i], elementType);
                if (type.IsArray) list[i] = item; else list.Add(item);
            }
            return list;
        }
        // Plain values go through Convert.ChangeType. For example, an int 5 read for a long member
        // becomes 5L, and an int action becomes a byte.
        return Convert.ChangeType(value, type);
    }

    private static Type ElementType(Type type)
    {
        // A non-array target is taken to be generic with the element as its first argument, as
        // List<T> is.
        return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
    }
}
