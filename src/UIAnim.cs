/*
 * Animates three menu panels in and out with LeanTween, each paired with a shared dark backdrop.
 * Each open call fades the backdrop to half alpha over 1 second and grows its panel after a 0.5
 * second delay with an overshooting ease. The matching close call shrinks the panel to zero and
 * clears the backdrop over 0.5 seconds. Settings and credits open to 11x14x11, and the exit prompt
 * opens to 8 on each axis.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIAnim : MonoBehaviour
{

    // Show/Hide Settings Window
    [SerializeField] private GameObject FondoNegro;
    [SerializeField] private GameObject Settings;
    [SerializeField] private GameObject SalirJuego;
    [SerializeField] private GameObject Credits;

    public void AbrirCaja()
    {
        // The delay lets the backdrop start darkening before the panel grows.
        LeanTween.scale(Settings.GetComponent<RectTransform>(), new Vector3(11f, 14f, 11f), 0.5f)
        .setDelay(0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0.5f, 1f);
    }

    public void CerrarCaja()
    {
        // Scaling to zero hides the panel visually without deactivating it.
        LeanTween.scale(Settings.GetComponent<RectTransform>(), new Vector3(0f, 0f, 0f), 0.5f);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0f, 0.5f);
    }

    public void AbrirCajaExit()
    {
        LeanTween.scale(SalirJuego.GetComponent<RectTransform>(), new Vector3(8f, 8f, 8f), 0.5f)
        .setDelay(0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0.5f, 1f);
    }

    public void CerrarCajaExit()
    {
        LeanTween.scale(SalirJuego.GetComponent<RectTransform>(), new Vector3(0f, 0f, 0f), 0.5f);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0f, 0.5f);
    }

    public void AbrirCredits()
    {
        LeanTween.scale(Credits.GetComponent<RectTransform>(), new Vector3(11f, 14f, 11f), 0.5f)
        .setDelay(0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0.5f, 1f);
    }

    public void CerrarCredits()
    {
        LeanTween.scale(Credits.GetComponent<RectTransform>(), new Vector3(0f, 0f, 0f), 0.5f);
        LeanTween.alpha(FondoNegro.GetComponent<RectTransform>(), 0f, 0.5f);
    }

}
