using System.Linq;
using GameplayMechanicsPack;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static CharacterTests;
using static UiTests;

public class ScriptTests
{
    [Fact]
    public void StartSettlesTheHeroThenWalksRightAndTurnsLeft()
    {
        DemoScene s = DemoScene.Build();
        s.Play("idle", 40);
        Vector3 rest = s.Hero.transform.position;
        Assert.Equal(0.5f, rest.y, 2);
        s.Play("idle", 20);
        Assert.Equal(rest, s.Hero.transform.position);
        s.Play("right", 20);
        Assert.True(s.Hero.transform.position.x > rest.x + 1 && s.FacingRight);
        s.Play("left", 5);
        Assert.False(s.FacingRight);
    }

    [Fact]
    public void InputManagerTurnsEachActionIntoItsFlagOrAxis()
    {
        DemoScene s = Settled(m => m.allowWallClimbing = m.allowDashing = m.enableFireMechanics = false);
        InputManager input = s.Input;
        var holds = new (string control, System.Func<bool> flag)[]
        {
            ("sprint", () => input.SprintInputHold), ("crouch", () => input.CrouchInputHold), ("slide", () => input.SlideInputHold),
            ("push", () => input.PushAndPullInputHold), ("climb", () => input.WallClimpingInputHold), ("jetpack", () => input.JetpackInputHold),
            ("dash", () => input.DashInputHold), ("jump", () => input.JumpInputHold), ("fly", () => input.FlyInputHold),
            ("grapple", () => input.GrappleInputHold), ("aim", () => input.BashAimHold),
        };
        foreach (var (control, flag) in holds)
        {
            s.Play(control, 3);
            Assert.True(flag(), control);
            s.Play("idle", 1);
            Assert.False(flag(), control);
        }

        var presses = new (string control, System.Func<bool> flag)[]
        {
            ("jump", () => input.JumpInputPressed), ("dash", () => input.DashInputPressed), ("grapple", () => input.GrappleInputPressed),
            ("shoot", () => input.BashShootPressed),
        };
        foreach (var (control, flag) in presses)
        {
            s.Play(control, 1);
            Assert.True(flag(), control);
            s.Play(control, 1);
            Assert.False(flag(), control);
            s.Play("idle", 1);
        }
        foreach (var (control, flag) in new (string, System.Func<bool>)[] { ("grapple", () => input.GrappleInputReleased), ("fly", () => input.FlyInputReleased) })
        {
            s.Play(control, 2);
            s.Play("idle", 1);
            Assert.True(flag(), control);
            s.Play("idle", 1);
            Assert.False(flag(), control);
        }

        InputSystem.Set("<Gamepad>/leftStick", new Vector2(-0.5f, 0.25f));
        s.Play("idle", 1);
        Assert.Equal((-0.5f, 0.25f), (input.GetHorizontalInput(), input.GetVerticalInput()));

        s.Play("fire", 1);
        s.Play("idle", 10);
        Assert.True(input.FireInputHold);

        s.Hero.transform.position = new Vector3(0, 30, 0);
        s.Play("idle", 2);
        s.Play("dash", 1);
        Assert.True(Field<bool>(s.Mechanics, "canDashInAir"));
    }

    [Fact]
    public void PoolPrewarmsHandsOutGrowsWhenExpandableAndTakesBack()
    {
        Host.Reset();
        var parent = new GameObject("Items").transform;
        GameObject Prefab(string tag)
        {
            var o = new GameObject(tag) { tag = tag };
            o.SetActive(false);
            o.AddComponent<ReturnToPool>();
            return o;
        }
        var pool = new GameObject("Pool").AddComponent<Pool>();
        pool.items.Add(new PoolItem("Coin", Prefab("Coin"), parent, 2, false));
        pool.items.Add(new PoolItem("Gem", Prefab("Gem"), parent, 1, true));
        Host.Step();
        Assert.Equal(3, pool.pooledItems.Count);
        Assert.All(pool.pooledItems, o => Assert.True(!o.activeSelf && o.transform.parent == parent));

        GameObject first = pool.Get("Coin"), second = pool.Get("Coin");
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        Assert.Null(pool.Get("Coin"));
        pool.Return(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.Get("Coin"));

        GameObject gem = pool.Get("Gem"), grown = pool.Get("Gem");
        Assert.True(grown.activeSelf && grown != gem && grown.CompareTag("Gem"));
        Assert.Equal(4, pool.pooledItems.Count);
        grown.GetComponent<ReturnToPool>().Return();
        Assert.False(grown.activeSelf);
    }

    [Fact]
    public void MainMenuNextSwapsThePanelsAndTheLabel()
    {
        Host.Reset();
        GameObject panel01 = new GameObject("Panel01"), panel02 = new GameObject("Panel02");
        panel02.SetActive(false);
        var label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
        var menu = Script<MainMenuController>(("panel01", panel01), ("panel02", panel02), ("nextButtonText", label));
        Assert.Equal("Next", label.text);
        menu.Next();
        Assert.Equal(("Back", false, true), (label.text, panel01.activeSelf, panel02.activeSelf));
        menu.Next();
        Assert.Equal(("Next", true, false), (label.text, panel01.activeSelf, panel02.activeSelf));
    }

    [Fact]
    public void LevelLoaderReplacesTheSceneWithTheLevel()
    {
        DemoScene s = DemoScene.Build();
        var loader = new GameObject("Loader").AddComponent<LevelLoader>();
        loader.LoadLevel(2);
        Host.Step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.False(s.Hero || s.Ground || loader);
    }

    [Fact]
    public void CamerasFollowTheirInputAndTheFanTurnsEachFixedStep()
    {
        DemoScene s = Settled(m => m.normalMovementSpeed = 5);
        s.Hero.transform.position = new Vector3(10, 0.5f, 0);
        s.Camera.transform.position = new Vector3(0, 0, -10);
        s.Play("idle", 1);
        Assert.Equal(new Vector3(1, 0, -10), s.Camera.transform.position);

        Host.Reset();
        var moving = Script<CameraMoving>(("speed", 5f));
        var fan = Script<FanRotation>(("speed", 3f));
        InputSystem.Set("Horizontal", 1f);
        Host.Step(10);
        Assert.Equal(1, moving.transform.position.x, 3);
        Quaternion turned = Quaternion.Euler(0, 0, -30), rotation = fan.transform.rotation;
        Assert.Equal(turned.z, rotation.z, 4);
        Assert.Equal(turned.w, rotation.w, 4);
    }

    [Fact]
    public void SensorCountsTouchesAndDisablesForATimeAndDestroyEventRemovesItsObject()
    {
        Host.Reset();
        GameObject ground = DemoScene.Solid("Ground", Vector2.zero, new Vector2(4, 1), 0);
        var sensor = Script<Sensor_HeroKnight>();
        sensor.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Step();
        Assert.True(sensor.State());
        sensor.Disable(0.1f);
        Host.Step(3);
        Assert.False(sensor.State());
        Host.Step(3);
        Assert.True(sensor.State());
        ground.transform.position = new Vector3(0, 5, 0);
        Host.Step();
        Assert.False(sensor.State());

        var destroyEvent = Script<DestroyEvent_HeroKnight>();
        var child = new GameObject("Child");
        child.transform.parent = destroyEvent.transform;
        destroyEvent.destroyEvent();
        Assert.True(destroyEvent.gameObject);
        Host.Step();
        Assert.False(destroyEvent.gameObject || child);
    }

    [Fact]
    public void CustomStylesSetTheirFieldsOnTheirBases()
    {
        int[] margins = { 1, 2, 3, 4 };
        var color = new Color(1, 0, 0);
        GUIStyle text = CustomStyle.Style(12, FontStyle.Bold, margins, TextAnchor.MiddleCenter, color);
        Assert.Equal((12, FontStyle.Bold, TextAnchor.MiddleCenter, color, true), (text.fontSize, text.fontStyle, text.alignment, text.normal.textColor, text.wordWrap));
        Assert.Equal((1, 2, 3, 4), (text.margin.top, text.margin.right, text.margin.bottom, text.margin.left));

        var padding = new RectOffset(5, 6, 7, 8);
        GUIStyle button = CustomStyle.Style(10, FontStyle.Italic, margins, color, padding, TextAnchor.LowerLeft, false, 30, 100);
        Assert.Equal((10, padding, TextAnchor.LowerLeft, false, 30f, 100f), (button.fontSize, button.padding, button.alignment, button.wordWrap, button.fixedHeight, button.fixedWidth));
        Assert.Equal(4, button.margin.left);
        Assert.NotSame(GUI.skin.button.margin, button.margin);

        GUI.skin.textField.fontSize = 20;
        GUI.skin.toggle.fontSize = 21;
        Assert.Equal(new[] { 20, 21, 0 }, new[] { "textField", "toggle", "other" }.Select(t => CustomStyle.Style(margins, t).fontSize));
        GUIStyle field = CustomStyle.Style(margins, "textField");
        Assert.Equal((1, 2, 3, 4), (field.margin.top, field.margin.right, field.margin.bottom, field.margin.left));
        Assert.Equal(0, GUI.skin.textField.margin.top);
    }
}
