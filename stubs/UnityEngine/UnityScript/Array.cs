// Stand-in for UnityScript's runtime: UnityScript.Lang.Array, the dynamic list of
// the converted code. Written from its callers in src/. Elements are plain objects that the callers
// cast or hand to the late-bound runtime services.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public Array() { }

        // UnityScript's Array holds nulls like any other value (CollectionBase refuses them by default).
        protected override void OnValidate(object value) { }

        // Elements come back as object: the converted code casts them or uses them late-bound. Setting past the end
        // grows the array (with nulls between), as a script array does.
        public object this[int index]
        {
            get { return InnerList[index]; }
            set
            {
                while (InnerList.Count <= index) InnerList.Add(null);
                InnerList[index] = value;
            }
        }

        public int length
        {
            get { return InnerList.Count; }
        }

        public void Push(object value)
        {
            InnerList.Add(value);
        }

        public void Add(object value)
        {
            InnerList.Add(value);
        }

        public void Remove(object value)
        {
            InnerList.Remove(value);
        }

        // Removes and returns the last element (null when empty).
        public object Pop()
        {
            if (InnerList.Count == 0) return null;
            object last = InnerList[InnerList.Count - 1];
            InnerList.RemoveAt(InnerList.Count - 1);
            return last;
        }

        // Removes and returns the first element (null when empty).
        public object Shift()
        {
            if (InnerList.Count == 0) return null;
            object first = InnerList[0];
            InnerList.RemoveAt(0);
            return first;
        }

        // Puts the value in front of the first element.
        public void Unshift(object value)
        {
            InnerList.Insert(0, value);
        }

        // A .NET array of the given element type holding the elements.
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++)
            {
                object value = InnerList[i];
                if (value != null && !type.IsInstanceOfType(value))
                    value = value is IConvertible && (type.IsPrimitive || type.IsEnum)
                        ? UnityRuntimeServices.ConvertNumber(value, type)
                        : Boo.Lang.Runtime.RuntimeServices.Coerce(value, type);
                result.SetValue(value, i);
            }
            return result;
        }
    }
}
