/*
 * Serializable value bundle of a named background's texture, two colors, scroll vector and scale.
 */
using System;
using UnityEngine;

[Serializable]
public struct BackgroundData
{
    public string name;

    public Texture2D texture;

    public Color color1;

    public Color color2;

    public Vector2 scroll;

    public float scale;
}
