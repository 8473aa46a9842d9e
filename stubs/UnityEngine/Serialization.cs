// Stand-in for the engine's serialization rules: which fields the inspector holds, and the values
// that Unity gives them when a scene or prefab leaves them out (empty strings, arrays and lists,
// new instances of [Serializable] classes), so that scripts see what they would see in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Serialization
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The fields that Unity serializes on this type: public ones and [SerializeField] ones, not
		// [NonSerialized], not readonly, down to (not including) the engine's own base classes.
		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Instance | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
					{
						continue;
					}
					if (field.IsPublic || Attribute.GetCustomAttributes(field).Any(a => a.GetType().Name == "SerializeField"))
					{
						yield return field;
					}
				}
			}
		}

		// Gives every serialized field that holds null the value Unity would give it.
		public static void ApplyDefaults(object target, int depth = 0)
		{
			if (target == null || depth > 7)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				object value = field.GetValue(target);
				if (value == null)
				{
					value = DefaultFor(field.FieldType);
					if (value != null)
					{
						field.SetValue(target, value);
					}
				}
				if (value != null && IsPlainSerializable(field.FieldType))
				{
					ApplyDefaults(value, depth + 1);
					if (field.FieldType.IsValueType)
					{
						field.SetValue(target, value);
					}
				}
				else if (value is Array array && IsPlainSerializable(field.FieldType.GetElementType()))
				{
					foreach (object element in array)
					{
						ApplyDefaults(element, depth + 1);
					}
				}
			}
		}

		static object DefaultFor(Type type)
		{
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), new int[type.GetArrayRank()]);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			if (type == typeof(AnimationCurve))
			{
				return new AnimationCurve();
			}
			if (IsPlainSerializable(type) && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null)
			{
				return Activator.CreateInstance(type);
			}
			return null;
		}

		// A [Serializable] class or struct of the game's own (not an engine object, not a collection).
		public static bool IsPlainSerializable(Type type)
		{
			return type != null && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type)
				&& type.IsSerializable && !type.IsAbstract && type.Assembly != typeof(object).Assembly;
		}
	}
}
