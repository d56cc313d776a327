using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResLoader : MonoBehaviour
{
    private static ResLoader i;

    public static ResLoader I
    {
        get
        {
            // The Unity bool conversion also treats a destroyed component as missing, so a new one
            // is found or created.
            if (!i)
            {
                i = FindObjectOfType<ResLoader>();
                if (!i)
                {
                    var go = new GameObject();
                    i = go.AddComponent<ResLoader>();
                    DontDestroyOnLoad(go);
                }
            }
            return i;
        }
    }

    public T Get<T>(string name) where T : UnityEngine.Object
    {
        if (cache == null)
            cache = new Dictionary<string, WeakReference>();

        if (cache.ContainsKey(name))
        {
            var reference = cache[name];
            // A released target is dropped from the cache and loaded again below.
            if (reference.IsAlive)
            {
                return (T) reference.Target;
            }

            Debug.Log("object " + name + " has been released");
            cache.Remove(name);
        }

        // The result is cached even when the load returns nothing.
        T t = Resources.Load<T>(name);
        if (!t)
            Debug.Log("object " + name + " is null");

        cache.Add(name, new WeakReference(t));
        return t;
    }

    Dictionary<string, WeakReference> cache;
    List<IEnumerator> actions;
    public void WithRes<T>(string s, Action<T> action) where T : UnityEngine.Object
    {
        if (actions == null)
            actions = new List<IEnumerator>();

        actions.Add(Assync(s, action));
    }

    /// <summary>
    /// MoveNext runs the head request up to its next yield. A finished request is removed, and the
    /// next one starts on the following frame.
    /// </summary>
    void Update()
    {
        if (actions != null && actions.Count > 0)
        {
            var enumerator = actions[0];
            if (!enumerator.MoveNext())
                actions.RemoveAt(0);
        }
    }

    IEnumerator Assync<T>(string name, Action<T> action) where T : UnityEngine.Object
    {
        if (cache == null)
            cache = new Dictionary<string, WeakReference>();

        if (cache.ContainsKey(name))
        {
            var reference = cache[name];

            if (reference.IsAlive)
            {
                action((T) reference.Target);
                yield break;
            }

            Debug.Log("object " + name + " has been released");
            cache.Remove(name);
        }

        // Yields once per frame until the asynchronous load completes, then caches the asset and
        // passes it to the callback.
        var resourceRequest = Resources.LoadAsync<T>(name);
        while (!resourceRequest.isDone)
            yield return false;

        cache.Add(name, new WeakReference(resourceRequest.asset));
        action((T) resourceRequest.asset);
    }
}
