// Stand-in for UnityScript's runtime: UnityRuntimeServices, the late-bound calls of
// the converted code. Written from its callers in src/; member lookup, overload choice and
// conversions are handed on to Boo.Lang's RuntimeServices.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        // Calls the member by name. A returned IEnumerator on a script (an instance of scriptBaseType,
        // MonoBehaviour in the converted code) is started as a coroutine on it, and the Coroutine is
        // returned, so that "yield return Invoke(...)" waits for it.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            object result = RuntimeServices.Invoke(target, name, args);
            IEnumerator routine = result as IEnumerator;
            UnityEngine.MonoBehaviour script = target as UnityEngine.MonoBehaviour;
            if (routine != null && script != null && scriptBaseType != null && scriptBaseType.IsInstanceOfType(target))
                return script.StartCoroutine(routine);
            return result;
        }

        // Reads a field or property by name (static ones too, reached through an instance);
        // "length" also answers on .NET arrays and strings.
        public static object GetProperty(object target, string name)
        {
            if (name == "length")
            {
                System.Array array = target as System.Array;
                if (array != null) return array.Length;
                string text = target as string;
                if (text != null) return text.Length;
            }
            return RuntimeServices.GetProperty(target, name);
        }

        // A member of a value type was written on a boxed copy: the copy is written back into its
        // holder, and on up the chain as long as the holders are value types themselves.
        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (ValueTypeChange change in changes)
            {
                if (!(change.Value is ValueType)) break;
                if (!change.Propagate()) break;
            }
        }

        public abstract class ValueTypeChange
        {
            public object Target;
            public object Value;

            protected ValueTypeChange(object target, object value)
            {
                Target = target;
                Value = value;
            }

            public abstract bool Propagate();
        }

        // The boxed value came from the member "Member" of Target.
        public class MemberValueTypeChange : ValueTypeChange
        {
            public string Member;

            public MemberValueTypeChange(object target, string member, object value) : base(target, value)
            {
                Member = member;
            }

            public override bool Propagate()
            {
                RuntimeServices.SetProperty(Target, Member, Value);
                return true;
            }
        }

        // An enumerator over anything enumerable; for lists it remembers where it is, so that Update
        // can write a changed element (a value type) back.
        public static IEnumerator GetEnumerator(object enumerable)
        {
            IList list = enumerable as IList;
            System.Array array = enumerable as System.Array;
            if (list != null && (array == null || array.Rank == 1)) return new ListEnumerator(list);
            IEnumerator enumerator = enumerable as IEnumerator;
            if (enumerator != null) return enumerator;
            return RuntimeServices.GetEnumerable(enumerable).GetEnumerator();
        }

        // Called with the loop variable after each pass of a for-in loop.
        public static void Update(IEnumerator enumerator, object newValue)
        {
            ListEnumerator listEnumerator = enumerator as ListEnumerator;
            if (listEnumerator != null) listEnumerator.Update(newValue);
        }

        private sealed class ListEnumerator : IEnumerator
        {
            private readonly IList list;
            private int index = -1;

            public ListEnumerator(IList list) { this.list = list; }

            public object Current { get { return list[index]; } }

            public bool MoveNext() { return ++index < list.Count; }

            public void Reset() { index = -1; }

            public void Update(object newValue)
            {
                if (newValue is ValueType && index >= 0 && index < list.Count && !list.IsReadOnly && !Equals(list[index], newValue))
                    list[index] = newValue;
            }
        }

        // Numeric conversion used where an element or value must become a given primitive type.
        internal static object ConvertNumber(object value, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), System.Globalization.CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
