/*
 * Reads a value by reflection, either from a named field or property of a component on a
 * GameObject, or from a member of a static singleton instance. ScriptFieldRoot holds the
 * serialized description of where to look. ScriptField<T>.f resolves that description lazily and
 * caches the result. The closed subclasses below each fix T to one observable or player-preference
 * type.
 */
using System;
using System.Reflection;
using UnityEngine;


[Serializable]
public abstract class ScriptFieldRoot
{
    public GameObject mb;
    public string ty;
    public string field;

    public bool isSingleton;
    public string singletonTy;
    public string singletonInstance;
    public string singletonField;
}


[Serializable]
public class ScriptField<T> : ScriptFieldRoot
{
    private bool initialized_ = false;

    /// <summary>
    /// Makes the next read of f resolve the value again.
    /// </summary>
    public void reset()
    {
        initialized_ = false;
    }

    /// <summary>
    /// For example, a GameObject named "Player" with field "coins" gives "Player/coins".
    /// </summary>
    public string smallName
    {
        get
        {
            if (isSingleton)
                return singletonTy + "/" + singletonInstance + "/" + singletonField;
            else
                return mb.name + "/" + field;
        }
    }

    private T t;

    public T f
    {
        get
        {
            // Only in play mode is initialized_ set, and it is set before the lookup, so a failed
            // lookup is not retried and later reads return the cached t. In edit mode every read
            // resolves again.
            if (!initialized_)
            {
                if (Application.isPlaying)
                    initialized_ = true;
                if (isSingleton)
                {
                    if (string.IsNullOrEmpty(singletonTy))
                        return default(T);
                    // The singleton type is looked up by name in the executing assembly, and its
                    // instance is read from a static property (null target).
                    Type tyType = Assembly.GetExecutingAssembly().GetType(singletonTy);
                    if (tyType == null)
                        return default(T);
                    var insProperty = tyType.GetProperty(singletonInstance);
                    if (insProperty == null)
                        return default(T);
                    var instance = insProperty.GetValue(null, null);
                    if (instance == null)
                        return default(T);
                    // A field is tried first, with a property of the same name as fallback; the
                    // singleton path does the same.
                    FieldInfo fiel = tyType.GetField(singletonField);
                    if (fiel == null)
                    {
                        PropertyInfo poly = tyType.GetProperty(singletonField);
                        if (poly == null)
                            return default(T);
                        t = (T) poly.GetValue(instance, null);
                    }
                    else
                        t = (T) fiel.GetValue(instance);
                }
                else
                {
                    if (mb == null)
                    {
                        return default(T);
                    }
                    // The component is found by its type name string, ty.
                    var com = mb.GetComponent(ty);
                    if (com == null)
                    {
                        return default(T);
                    }
                    Type type = com.GetType();
                    if (type == null)
                        return default(T);
                    FieldInfo fiel = type.GetField(field);
                    if (fiel == null)
                    {
                        PropertyInfo poly = type.GetProperty(field);
                        if (poly == null)
                            return default(T);
                        t = (T) poly.GetValue(com, null);
                    }
                    else
                    {
                        var a = fiel.GetValue(com);
                        // A field value that is not a T is logged and leaves t unchanged.
                        if (a is T)
                            t = (T) a;
                        else
                            Debug.LogError("a = " + a);
                    }
                }
            }
            return t;
        }
    }
}

[Serializable]
public class ScriptFieldIntObservable : ScriptField<IObservable<int>>
{
}

[Serializable]
public class ScriptFieldStringObservable : ScriptField<IObservable<string>>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceFloat : ScriptField<PlayerPreferenceFloat>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceRoot : ScriptField<PlayerPreferenceRoot>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceBool : ScriptField<PlayerPreferenceBool>
{
}


[Serializable]
public class ScriptFieldPlayerPreference : ScriptField<PlayerPreference>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceTransaction : ScriptField<PlayerPreferenceTransaction>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceDateTime : ScriptField<PlayerPreferenceDateTime>
{
}



[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptField<IPlayerPreferenceArrayInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayDateTime : ScriptField<IPlayerPreferenceArrayDateTime>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayBool : ScriptField<PlayerPreferenceArrayBool>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt : ScriptField<IPlayerPreferenceArray2DInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray3DInt : ScriptField<IPlayerPreferenceArray3DInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DBool : ScriptField<IPlayerPreferenceArray2DBool>
{
}
