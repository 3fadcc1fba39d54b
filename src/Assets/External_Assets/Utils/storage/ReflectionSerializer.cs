/*
 * Turns an object graph into a tree of [Serializable] wrapper objects and rebuilds objects from
 * such a tree, using reflection. Serialize recurses by runtime type: strings, primitives and null
 * become ValueProperty, arrays ArrayProperty, lists ListProperty, and other classes and structs an
 * ObjectProperty holding a name-to-wrapper map of their fields. Deserialize walks the same tree,
 * creating instances with Activator and filling fields or elements from the recursively rebuilt
 * children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Assets.External_Assets.Utils.storage {
    internal static class ReflectionSerializer {
        public static object Serialize(object obj) {
            return SerializeProperty(obj);
        }

        public static T Deserialize<T>(object obj) {
            return (T) DeserializeProperty(obj);
        }
        

        private static object SerializeProperty(object obj) {
            // Null is kept as a ValueProperty with a null Value, which DeserializeProperty hands
            // back unchanged as null.
            if (obj == null) {
                return new ValueProperty() { Type = typeof(object), Value = null };
            }
            var type = obj.GetType();

            // The order of checks matters: string is a class and arrays implement IList, so both
            // must be caught before the later, broader tests would send them elsewhere.
            if (type == typeof(string)) {
                return new ValueProperty() { Type = type, Value = obj };
            }

            if (type.IsArray) {
                var collection = obj as ICollection;

                return new ArrayProperty() { Value = GetElements(collection), Type = type };
            }

            if (typeof(IList).IsAssignableFrom(type)) {
                ICollection collection = obj as ICollection;

                // Only the first generic argument is kept, and DeserializeProperty always rebuilds
                // a List<T> of it, so a list of another concrete type comes back as List<T>.
                return new ListProperty() {
                    Value = GetElements(collection),
                    Type = type.GetGenericArguments()[0]
                };
            }

            // Primitives are stored as they are; without this test they would fall into the
            // value-type branch and be broken into fields.
            if (type.IsPrimitive) {
                return new ValueProperty() { Type = type, Value = obj };
            }

            if (type.IsClass || type.IsValueType) {
                return SerializeObjectProperty(type, obj);
            }

            Debug.LogError("BINARY-SERIALIZATION: Unkown serialization type");
            return null;
        }

        /// <summary>
        /// Each element is wrapped through SerializeProperty, keeping the collection's enumeration
        /// order in the returned array.
        /// </summary>
        private static object[] GetElements(ICollection collection) {
            var count = collection.Count;
            var array = new object[count];
            var i = 0;
            foreach (var element in collection) {
                var prop = SerializeProperty(element);
                array[i] = prop;
                i++;
            }
            return array;
        }

        private static object DeserializeProperty(object obj) {
            var object_prop = obj as ObjectProperty;
            if (object_prop != null) {
                // Activator.CreateInstance needs a parameterless constructor for classes; fields
                // are then set by name, so the stored keys must still match field names on Type.
                var result = Activator.CreateInstance(object_prop.Type);
                foreach (var prop in object_prop.Properties) {
                    var value = DeserializeProperty(prop.Value);
                    var field = object_prop.Type.GetField(prop.Key, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    field.SetValue(result, value);
                }
                return result;
            }

            var array_prop = obj as ArrayProperty;
            if (array_prop != null) {
                var length = array_prop.Value.Length;
                // For an array type this overload creates a one-dimensional array of the given
                // length, e.g. int[] with 3 wrapped elements gives a new int[3].
                var result = Activator.CreateInstance(array_prop.Type, length) as Array;
                for (int i = 0; i < length; i++) {
                    var value = DeserializeProperty(array_prop.Value[i]);
                    result.SetValue(value, i);
                }
                return result;
            }

            var list_property = obj as ListProperty;
            if (list_property != null) {
                var typeExtension = typeof(List<>);
                var genericType = typeExtension.MakeGenericType(new Type[] { list_property.Type });
                var result = Activator.CreateInstance(genericType) as IList;
                var length = list_property.Value.Length;
                for (int i = 0; i < length; i++) {
                    var value = DeserializeProperty(list_property.Value[i]);
                    result.Add(value);
                }
                return result;
            }

            var val_prop = obj as ValueProperty;
            if (val_prop != null) {
                return val_prop.Value;
            }

            Debug.LogError("BINARY-DESERIALIZATION: Unkown serialization type");
            return null;
        }

        private static ObjectProperty SerializeObjectProperty(Type type, object value) {
            ObjectProperty result = new ObjectProperty();
            FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            result.Properties = new Dictionary<string, object>(16);
            result.Type = type;
            foreach (var fieldInfo in fields) {
                // Public fields are written unless marked NonSerialized; non-public ones only when
                // marked SerializeField.
                if (fieldInfo.IsPublic && fieldInfo.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                if (!fieldInfo.IsPublic && fieldInfo.GetCustomAttribute<SerializeField>() == null) continue;
                var val = fieldInfo.GetValue(value);
                var realProperty = SerializeProperty(val);
                result.Properties[fieldInfo.Name] = realProperty;
            }
            return result;
        }
    }
    [Serializable]
    internal class ObjectProperty {
        public Type Type;
        public Dictionary<string, object> Properties;
    }

    [Serializable]
    internal class ValueProperty {
        public Type Type;
        public object Value;
    }

    [Serializable]
    internal class ListProperty {
        public Type Type;
        public object[] Value;
    }

    [Serializable]
    internal class ArrayProperty {
        public Type Type;
        public object[] Value;
    }
}
