using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    // Player.Awake fills these from the player's portrait on the canvas.
    [HideInInspector] public Image portrait;
    [HideInInspector] public Image[] lives = new Image[3];

    public Sprite normalFace, painFace;

    // Hides the heart of the life just lost; below zero there is none left to hide.
    public void LoseLive(int livesLeft)
    {
        if (livesLeft >= 0 && livesLeft < lives.Length)
        {
            lives[livesLeft].enabled = false;
        }
    }

    // Cara de dolor por un momento, luego la normal.
    public IEnumerator ChangeEmotion()
    {
        portrait.sprite = painFace;
        yield return new WaitForSeconds(1f);
        portrait.sprite = normalFace;
    }
}
