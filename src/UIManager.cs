/*
 * Switches between keyboard and gamepad key displays, leaving only one of the two active after
 * either call, and toggles a controls panel on repeated calls.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private GameObject keyboardKeys;
    [SerializeField] private GameObject gamepadKeys;
    [SerializeField] private GameObject controlsPanel;
    private bool showBox;
    private bool hideBox;

    public void ShowKeyboardKeys()
    {
        gamepadKeys.SetActive(false);
        keyboardKeys.SetActive(true);
    }

    public void ShowGamepadKeys()
    {
        keyboardKeys.SetActive(false);
        gamepadKeys.SetActive(true);
    }
    
    public void ShowControlsPanel()
    {
        // The flags start false, so the first call shows the panel and the next one hides it; the
        // panel's real active state is never checked.
        if (showBox && !hideBox)
        {
            controlsPanel.SetActive(false);
            hideBox = true;
            showBox = false;
        }
        else if (!showBox)
        {
            controlsPanel.SetActive(true);
            showBox = true;
            hideBox = false;
        }
    }
}
