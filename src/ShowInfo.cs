/*
 * Toggles an info box on each Show call, tracking visibility in two flags instead of reading the
 * box's active state.
 */
using UnityEngine;
using UnityEngine.InputSystem.UI;

public class ShowInfo : MonoBehaviour
{
    [SerializeField] private GameObject infoBox;
    private bool showBox;
    private bool hideBox;

    public void Show()
    {
        // Both flags start false, so the first call shows the box.
        if (showBox && !hideBox)
        {
            infoBox.SetActive(false);
            hideBox = true;
            showBox = false;
        }
        else if (!showBox)
        {
            infoBox.SetActive(true);
            showBox = true;
            hideBox = false;
        }
    }
}
