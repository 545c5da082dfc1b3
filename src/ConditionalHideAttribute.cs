using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute {
    /// <summary>
    /// The name of the bool field that will be in control
    /// </summary>
    public string ConditionalSourceField = "";
    public string ConditionalSourceField2 = "";
    /// <summary>
    /// Fields that are "tied" to others show differently if the controlling bool is false
    /// </summary> 
    public bool HideInInspector = false;
    /// <summary>
    /// other fields will react when this bool is false rather than true
    /// </summary>
    public bool Inverse = false;

    /// <summary>
    /// The hide attribute for a field with 1 bool condition
    /// </summary>
    /// <param name="conditionalSourceField">The bool controlling field</param>
    public ConditionalHideAttribute(string conditionalSourceField) {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = false;
        Inverse = false;
    }

    /// <summary>
    /// The hide attribute for a field with 1 bool condition
    /// </summary>
    /// <param name="conditionalSourceField">The bool controlling field</param>
    /// <param name="hideInInspector">If the field should be hidden or greyed out</param>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector) {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = false;
    }

    /// <summary>
    /// The hide attribute for a field with 1 bool condition
    /// </summary>
    /// <param name="conditionalSourceField">The bool controlling field</param>
    /// <param name="hideInInspector">If the field should be hidden or greyed out</param>
    /// <param name="inverse">Whether the bool should be regarded in its true or false state</param>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse) {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = inverse;
    }

    /// <summary>
    /// The hide attribute for fields which should always be shown or hidden
    /// </summary>
    /// <param name="hideInInspector"></param>
    public ConditionalHideAttribute(bool hideInInspector = false) {
        ConditionalSourceField = "";
        HideInInspector = hideInInspector;
        Inverse = false;
    }
}
