/*
 * Swaps a menu between two panels with one button, labelled Next while the first panel shows and
 * Back while the second shows.
 */
using UnityEngine;
using TMPro;
public class MainMenuController : MonoBehaviour
{
    [SerializeField] private GameObject panel01;
    [SerializeField] private GameObject panel02;
    [SerializeField] private TextMeshProUGUI nextButtonText;

    private void Awake()
    {
        if (panel01.activeInHierarchy && !panel02.activeInHierarchy)
        {
            nextButtonText.text = "Next";
        }
    }

    public void Next()
    {
        // Any other state, including both or neither panel active, falls to the else branch and
        // restores panel01 with a Next label.
        if (panel01.activeInHierarchy && !panel02.activeInHierarchy)
        {
            nextButtonText.text = "Back";
            panel01.SetActive(false);
            panel02.SetActive(true);
        }
        else
        {
            nextButtonText.text = "Next";
            panel02.SetActive(false);
            panel01.SetActive(true);
        }
    }
}
