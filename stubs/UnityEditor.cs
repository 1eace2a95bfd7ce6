// Stand-in for the Unity editor's GizmoUtility: keeps the Scene view's gizmo icon setting of each script type.
using System;
using System.Collections.Generic;

namespace UnityEditor
{
    public static class GizmoUtility
    {
        public static readonly Dictionary<Type, bool> iconEnabled = new Dictionary<Type, bool>();
        public static void SetIconEnabled(Type type, bool enabled) => iconEnabled[type] = enabled;
    }
}
