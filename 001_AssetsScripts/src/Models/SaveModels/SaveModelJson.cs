/*
 * Converts object graphs to System.Text.Json nodes and back by reflection. ToNode tests the
 * runtime value against a fixed order of cases: strings, bools, enums, DateTime, other primitives,
 * dictionaries, lists and arrays, and finally plain objects. It recurses with each member's
 * declared type. FromNode walks the same cases keyed on the expected type. Both sides use Members
 * to pick the same public fields and settable properties, so a member written by one is read by
 * the other, and a plain object's "$type" entry tells FromNode which type to build through Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Writes save models to JSON and reads them back through their public fields and settable
    /// properties. An object whose type differs from the declared one carries its type under "$type".
    /// </summary>
    public static class SaveModelJson
    {
        /// <summary>
        /// Written before any member, so it sits first in the object; FromNode looks it up by key,
        /// not by position.
        /// </summary>
        private const string TYPE_KEY = "$type";

        /// <summary>
        /// Returns null for a null value, which the parent then stores as an explicit JSON null.
        /// Only the plain-object case compares declaredType with the runtime type.
        /// </summary>
        public static JsonNode ToNode(object value, Type declaredType)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (value is string)
            {
                return JsonValue.Create((string)value);
            }
            // bool is a primitive type, so it has to be caught here or the IsPrimitive case would
            // write it as a number.
            if (value is bool)
            {
                return JsonValue.Create((bool)value);
            }
            if (type.IsEnum)
            {
                // Enums are written as their number; with default numbering, the third constant
                // becomes 2.
                return JsonValue.Create(Convert.ToInt32(value));
            }
            if (value is DateTime)
            {
                // The "o" round-trip format keeps the ticks and the Kind marker, which FromNode
                // restores with RoundtripKind.
                return JsonValue.Create(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive)
            {
                // Every other primitive travels as a double: an int 7 is written as 7, then read
                // back through GetValue<double> and Convert.ChangeType.
                return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            if (value is IDictionary)
            {
                var dictNode = new JsonObject();
                // Values are passed the dictionary's second type argument as their declared type,
                // so a subclass value still gets a "$type" entry.
                Type valueType = type.GetGenericArguments()[1];
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    // Keys become strings in the invariant culture; an enum key becomes its name,
                    // which FromNode parses back with Enum.Parse.
                    dictNode[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToNode(entry.Value, valueType);
                }
                return dictNode;
            }
            // Arrays also reach this branch because they implement IList; ElementType handles both
            // arrays and generic lists.
            if (value is IList)
            {
                var listNode = new JsonArray();
                Type elementType = ElementType(type);
                foreach (object element in (IList)value)
                {
                    listNode.Add(ToNode(element, elementType));
                }
                return listNode;
            }
            var objectNode = new JsonObject();
            // Compares exact types, so a subclass held in a base-typed member is tagged while a
            // value of the declared type stays untagged.
            if (type != declaredType)
            {
                // Namespace-qualified type name plus the simple assembly name, a form Type.GetType
                // accepts.
                objectNode[TYPE_KEY] = type.FullName + ", " + type.Assembly.GetName().Name;
            }
            foreach (MemberInfo member in Members(type))
            {
                var field = member as FieldInfo;
                objectNode[member.Name] = field != null
                    ? ToNode(field.GetValue(value), field.FieldType)
                    : ToNode(((PropertyInfo)member).GetValue(value), ((PropertyInfo)member).PropertyType);
            }
            return objectNode;
        }

        /// <summary>
        /// Must be given the same declared type that ToNode was given for this node.
        /// </summary>
        public static object FromNode(JsonNode node, Type type)
        {
            if (node == null)
            {
                // An explicit JSON null becomes the type's default: 0, false or a zeroed struct
                // for value types, null for everything else.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return node.GetValue<string>();
            }
            if (type == typeof(bool))
            {
                return node.GetValue<bool>();
            }
            if (type.IsEnum)
            {
                // The number is read as a double and cast to int before it is mapped to the enum
                // constant.
                return Enum.ToObject(type, (int)node.GetValue<double>());
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            }
            // Arrays are handled before IList because they have a fixed size and cannot be created
            // by Activator.CreateInstance without a length.
            if (type.IsArray)
            {
                JsonArray arrayNode = node.AsArray();
                Array array = Array.CreateInstance(type.GetElementType(), arrayNode.Count);
                for (int i = 0; i < arrayNode.Count; i++)
                {
                    array.SetValue(FromNode(arrayNode[i], type.GetElementType()), i);
                }
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                Type[] args = type.GetGenericArguments();
                foreach (KeyValuePair<string, JsonNode> pair in node.AsObject())
                {
                    // Keys that ToNode wrote as strings are converted back to the dictionary's key
                    // type; for an int key, "3" becomes 3.
                    object key = args[0].IsEnum
                        ? Enum.Parse(args[0], pair.Key)
                        : Convert.ChangeType(pair.Key, args[0], CultureInfo.InvariantCulture);
                    dict[key] = FromNode(pair.Value, args[1]);
                }
                return dict;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode element in node.AsArray())
                {
                    list.Add(FromNode(element, ElementType(type)));
                }
                return list;
            }
            JsonObject objectNode = node.AsObject();
            // Uses the runtime type recorded by ToNode when one is present, otherwise the expected
            // type.
            Type actualType = objectNode.ContainsKey(TYPE_KEY) ? Type.GetType(objectNode[TYPE_KEY].GetValue<string>()) : type;
            object instance = Create(actualType);
            foreach (MemberInfo member in Members(actualType))
            {
                // A member missing from the JSON keeps whatever Create left in it, unlike a member
                // present as null, which is reset to its default.
                if (!objectNode.ContainsKey(member.Name))
                {
                    continue;
                }
                var field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(instance, FromNode(objectNode[member.Name], field.FieldType));
                }
                else
                {
                    var property = (PropertyInfo)member;
                    property.SetValue(instance, FromNode(objectNode[member.Name], property.PropertyType));
                }
            }
            return instance;
        }

        private static Type ElementType(Type listType)
        {
            return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
        }

        private static object Create(Type type)
        {
            // Looks for a parameterless constructor of any visibility.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // Without such a constructor, GetUninitializedObject builds the object without running
            // any constructor or field initializer, so members absent from the JSON stay zero or
            // null.
            return type.IsValueType || ctor != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Public fields, and for classes also the readable properties that have a setter.
        /// </summary>
        private static List<MemberInfo> Members(Type type)
        {
            var members = new List<MemberInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            if (!type.IsValueType)
            {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // A private setter still counts, which lets FromNode restore properties
                    // declared with private set. Indexers are left out because they need
                    // arguments.
                    if (property.CanRead && property.GetSetMethod(true) != null && property.GetIndexParameters().Length == 0)
                    {
                        members.Add(property);
                    }
                }
            }
            return members;
        }
    }
}
