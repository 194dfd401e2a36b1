using UnityEngine;

namespace Dordevel.Utility
{
    /// <summary>
    /// Which Unity callback runs a follower's step.
    /// </summary>
    public enum EUpdateFunction
    {
        Update,
        FixedUpdate,
        LateUpdate
    }

    /// <summary>
    /// Marks a string field that holds a tag.
    /// </summary>
    public class TagSelectorAttribute : PropertyAttribute { }
}
