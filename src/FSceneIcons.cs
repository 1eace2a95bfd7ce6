using System;
using UnityEngine;

public  static class FSceneIcons
{
    public static void SetGizmoIconEnabled(MonoBehaviour beh, bool on)
    {
        // A null behaviour is ignored; otherwise the setting applies to its whole type.
        if (beh == null) {
            return;
        }
        SetGizmoIconEnabled(beh.GetType(), on);
    }

    public static void SetGizmoIconEnabled(Type type, bool on)
    {
#if UNITY_EDITOR
        UnityEditor.GizmoUtility.SetIconEnabled(type, on);
#endif
    }

   

}
