using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets.External_Assets.Utils.extensions {
	public static class ObjectExtensions {
		private static readonly MethodInfo m_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

		/// <summary>
		/// True for a null reference and for an engine object that was destroyed (which still
		/// exists as a C# object but compares equal to null).
		/// </summary>
		public static bool IsNullOrDestroyed(this object obj) {
			if (ReferenceEquals(obj, null)) {
				return true;
			}

			if (obj is UnityEngine.Object) {
				return (UnityEngine.Object) obj == null;
			}

			return false;
		}

		/// <summary>
		/// Destroys the object unless it is already null or destroyed.
		/// </summary>
		public static void DestroySave(this UnityEngine.Object obj) {
			if (obj.IsNullOrDestroyed()) {
				return;
			}

			UnityEngine.Object.Destroy(obj);
		}

		/// <summary>
		/// Copy of the whole object graph: every class and collection reached from obj is copied,
		/// shared references stay shared in the copy. Strings, engine objects, delegates, types and
		/// comparers are kept as they are.
		/// </summary>
		public static T DeepClone<T>(this T obj) {
			return (T) Copy(obj, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}

		private static object Copy(object obj, Dictionary<object, object> copies) {
			if (obj == null) {
				return null;
			}

			Type type = obj.GetType();
			if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal || obj is Type || obj is Delegate || obj is UnityEngine.Object || IsComparer(type)) {
				return obj;
			}

			object copy;
			if (!type.IsValueType && copies.TryGetValue(obj, out copy)) {
				return copy;
			}

			var array = obj as Array;
			if (array != null) {
				var arrayCopy = (Array) array.Clone();
				copies[obj] = arrayCopy;
				if (array.Rank == 1) {
					for (int i = 0; i < array.Length; i++) {
						arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
					}
				}
				return arrayCopy;
			}

			copy = type.IsValueType ? obj : m_MemberwiseClone.Invoke(obj, null);
			if (!type.IsValueType) {
				copies[obj] = copy;
			}

			for (Type t = type; t != null; t = t.BaseType) {
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.FieldType.IsPrimitive || field.FieldType == typeof(string)) {
						continue;
					}
					field.SetValue(copy, Copy(field.GetValue(copy), copies));
				}
			}

			return copy;
		}

		private static bool IsComparer(Type type) {
			return type.GetInterfaces().Any(i => i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IEqualityComparer<>) || i.GetGenericTypeDefinition() == typeof(IComparer<>)));
		}
	}
}
