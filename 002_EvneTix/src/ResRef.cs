/*
 * Serializable holder for one string, res, editable where used as a field.
 */
using System;


[Serializable]
public class ResRef
{
    public string res;
}
