/*
 * Tests for UIManager and ShowInfo that check which of their views are active after each call.
 * Each scene script is built on an inactive object, its fields are set through DemoScene.SetField,
 * and then the object is activated. Each test runs once with the view initially shown and once
 * with it hidden, so the expected results must not depend on that starting state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UiTests
{
    /// <summary>A script on its own object, its scene fields set before it wakes.</summary>
    public static T Script<T>(params (string field, object value)[] fields) where T : MonoBehaviour
    {
        var o = new GameObject(typeof(T).Name);
        // The object starts inactive so the script does not wake before its fields are set.
        o.SetActive(false);
        T script = o.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            DemoScene.SetField(script, field, value);
        }
        // Activating the object wakes the script, with its fields already set.
        o.SetActive(true);
        return script;
    }

    private static GameObject Shown(bool shown)
    {
        var o = new GameObject("View");
        o.SetActive(shown);
        return o;
    }

    [Fact]
    public void UIManagerKeepsOneKeyViewAndTogglesTheControlsPanelFromShown()
    {
        foreach (bool shownInScene in new[] { true, false })
        {
            Host.Reset();
            GameObject keyboard = Shown(true), gamepad = Shown(true), panel = Shown(shownInScene);
            var ui = Script<UIManager>(("keyboardKeys", keyboard), ("gamepadKeys", gamepad), ("controlsPanel", panel));
            ui.ShowGamepadKeys();
            Assert.True(gamepad.activeSelf && !keyboard.activeSelf);
            ui.ShowKeyboardKeys();
            Assert.True(keyboard.activeSelf && !gamepad.activeSelf);
            // Select is lazy, so the three calls only run as Assert.Equal enumerates it. In both
            // passes the first call shows the panel.
            Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(_ => { ui.ShowControlsPanel(); return panel.activeSelf; }));
        }
    }

    [Fact]
    public void ShowInfoShowsTheBoxFirstThenAlternates()
    {
        foreach (bool shownInScene in new[] { true, false })
        {
            Host.Reset();
            GameObject box = Shown(shownInScene);
            var info = Script<ShowInfo>(("infoBox", box));
            // The first call shows the box even when it was already shown in the scene.
            Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(_ => { info.Show(); return box.activeSelf; }));
        }
    }
}
