/*
 * Empty PropertyAttribute subclass that carries no data; applying it only tags a field.
 */
using UnityEngine;

public class IntArrayStringList : PropertyAttribute {
}
