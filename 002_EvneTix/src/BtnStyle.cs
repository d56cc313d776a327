/*
 * Asset holding shared Selectable transition settings, plus a click sound that is copied onto
 * AdvancedButtons when overrideSound is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnStyle : ScriptableObject
{
    public ColorBlock colors;
    public SpriteState spriteState;
    public Selectable.Transition transition;
    public RuntimeAnimatorController animationController;

    [Header("Sons pour les advancedButtons")]
    public bool overrideSound;
    public RefAudioClip clipSound;
}
