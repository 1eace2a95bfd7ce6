/*
 * A class with an empty static constructor and empty icon methods, where the texture lookup always
 * returns null.
 */
using UnityEngine;



public class FHierarchyIcons  {
     static FHierarchyIcons ()
    {
       
    }

     private static void EvaluateIcons(int instanceId, Rect selectionRect)
    {
        
    }

    private static void DrawIcon(string texName, Rect rect)
    {
       
    }

static Texture2D GetTex(string name)
    {
        return null;
    }

}
