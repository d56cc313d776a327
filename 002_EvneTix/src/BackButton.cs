/*
 * Keeps a static list of enabled BackButtons in the order they were enabled, so the last entry is
 * the most recently enabled one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackButton : MonoBehaviour
{

    public bool lockUI = false;

    public static List<BackButton> stack = new List<BackButton>();

    public Button.ButtonClickedEvent vnt;

    void OnEnable()
    {
        stack.Add(this);
    }
    void OnDisable()
    {
        stack.Remove(this);
    }
}
