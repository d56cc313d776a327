// Stand-in for the Android Java side, written for this project: AndroidJNI's raw calls as the game
// makes them. Java objects are kept in a table here and handed out as handles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        static readonly List<object> objects = new List<object> { null };

        static IntPtr Handle(object value) { objects.Add(value); return (IntPtr)(objects.Count - 1); }

        public static IntPtr FindClass(string name) { return Handle(name); }
        public static IntPtr NewStringUTF(string value) { return Handle(value); }
        public static IntPtr NewObjectArray(int size, IntPtr elementClass, IntPtr initialElement)
        {
            var array = new object[size];
            for (int i = 0; i < size; i++) array[i] = objects[(int)initialElement];
            return Handle(array);
        }
        public static void SetObjectArrayElement(IntPtr array, int index, IntPtr value)
        {
            ((object[])objects[(int)array])[index] = objects[(int)value];
        }
    }
}
