using System;
using UnityEngine;

/// <summary>
/// Inspector attribute: the string field is picked from a popup of the types deriving from Type.
/// </summary>
public class TypePopupDrawerAttribute : PropertyAttribute
{
    public Type Type;
    public string Label;

    public TypePopupDrawerAttribute(Type type, string label)
    {
        Type = type;
        Label = label;
    }
}
