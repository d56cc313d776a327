/*
 * Builds a Java String[] through JNI: the array is created with every slot null, then each slot
 * gets a new UTF string. Null input returns IntPtr.Zero instead of an array.
 */
using System;
using UnityEngine;

namespace AndroidPlugin {
  internal static class AndroidJNIUtils{
    public static IntPtr NewStringArray(string[] values) {
      if (values != null) {
        IntPtr arrayPtr = AndroidJNI.NewObjectArray(values.Length, AndroidJNI.FindClass ("java/lang/String"), IntPtr.Zero);
        for (int i = 0; i < values.Length; i++) {
          AndroidJNI.SetObjectArrayElement (arrayPtr, i, AndroidJNI.NewStringUTF (values [i]));
        }
        return arrayPtr;
      }
      return IntPtr.Zero;
    }
  }
}
