/*
 * An inspector header attribute holding the title text, top and bottom padding, and an extra
 * height. The whole-number height argument is stored as a float.
 */
using UnityEngine;

public class FPD_HeaderAttribute : PropertyAttribute
{
    public string HeaderText;

    public float UpperPadding;
    public float BottomPadding;

    public float Height; 

    public FPD_HeaderAttribute(string headerText,float upperPadding = 6, float bottomPadding = 4,int addHeight = 2)
    {
        HeaderText = headerText;
        UpperPadding = upperPadding;
        BottomPadding = bottomPadding;

        Height = addHeight;
    }
}
