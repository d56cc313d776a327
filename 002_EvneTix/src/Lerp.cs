/*
 * Asset wrapping an easing curve that Pan evaluates to shape transition progress.
 */
using UnityEngine;

public class Lerp : ScriptableObject
{
    public AnimationCurve curve;
}
