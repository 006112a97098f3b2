// Stand-in for UnityScript's runtime library (UnityScript.Lang), which can't be had here: the
// growable Array that SpawnManager keeps its sections in, and the parseInt that PlayerScript calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        private List<object> items = new List<object>();

        public int length
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Push(object value)
        {
            items.Add(value);
        }
    }

    public static class UnityBuiltins
    {
        /// <summary>
        /// The whole part of the number.
        /// </summary>
        public static int parseInt(float value)
        {
            return (int)value;
        }
    }
}
