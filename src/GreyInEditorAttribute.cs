using UnityEngine;

/// <summary>
/// Makes a property greyed out in the editor, useful to show internal debugging values on MonoBehaviours if needed, guard with UNITY_EDITOR since it's serialization
/// </summary>
public class GreyInEditorAttribute : PropertyAttribute
{
#if UNITY_EDITOR
    public GreyInEditorAttribute()
    {
    }
#endif
}
