using System;
using System.Collections.Generic;
using System.Reflection;
using GameplayMechanicsPack;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The demo scene built in code, as a Unity scene would hold it, with the serialized fields set
/// for the abilities it switches on; and its input, played through the stand-in devices.
/// </summary>
public class DemoScene
{
    /// <summary>
    /// Layer numbers are bit positions in the masks below. GroundLayer 8 becomes 1 &lt;&lt; 8 =
    /// 256, so the ground check mask (1 &lt;&lt; 8) | (1 &lt;&lt; 9) is 768 and covers both the
    /// ground and the wall. No object built here is placed on CeilingLayer.
    /// </summary>
    public const int GroundLayer = 8, WallLayer = 9, CeilingLayer = 10, CrateLayer = 11, GrappleLayer = 12;

    /// <summary>The names a command line uses, each a GenericPlayerInput binding with the value it gets.</summary>
    public static readonly Dictionary<string, (string path, Vector2 value)> Controls = new Dictionary<string, (string, Vector2)>
    {
        // Each entry pairs a binding path with the value held on it. The four stick directions
        // share one control, so right+left in Play leaves whichever is set last. Buttons are held
        // with (1, 0) and let go with zero. idle has no path, so Play sets nothing for it and only
        // steps frames.
        ["right"] = ("<Gamepad>/leftStick", Vector2.right),
        ["left"] = ("<Gamepad>/leftStick", Vector2.left),
        ["up"] = ("<Gamepad>/leftStick", Vector2.up),
        ["down"] = ("<Gamepad>/leftStick", Vector2.down),
        ["jump"] = ("<Keyboard>/space", Vector2.right),
        ["sprint"] = ("<Keyboard>/leftShift", Vector2.right),
        ["crouch"] = ("<Keyboard>/c", Vector2.right),
        ["slide"] = ("<Keyboard>/x", Vector2.right),
        ["push"] = ("<Keyboard>/e", Vector2.right),
        ["climb"] = ("<Keyboard>/w", Vector2.right),
        ["fly"] = ("<Keyboard>/f", Vector2.right),
        ["jetpack"] = ("<Keyboard>/j", Vector2.right),
        ["dash"] = ("<Keyboard>/leftCtrl", Vector2.right),
        ["fire"] = ("<Mouse>/leftButton", Vector2.right),
        ["grapple"] = ("<Mouse>/rightButton", Vector2.right),
        ["aim"] = ("<Keyboard>/b", Vector2.right),
        ["shoot"] = ("<Keyboard>/n", Vector2.right),
        ["idle"] = (null, Vector2.zero),
    };

    /// <summary>
    /// Public so a caller can reach the built objects, the hero's components and the prefabs to
    /// drive or check the scene.
    /// </summary>
    public GameObject Hero, Graphics, Ground, Wall, Crate, Anchor, Pickup, Target, Camera, PoolObject;
    public GameObject DashEffectPrefab, ProjectilePrefab, ExplosionPrefab, ArrowPrefab, HookPrefab;
    public GameplayMechanics Mechanics;
    public InputManager Input;
    public Rigidbody2D Body;
    public Animator Animator;

    /// <summary>
    /// Builds the scene. configure runs on the hero's GameplayMechanics after the scene's values are
    /// set and before the hero wakes, as a different inspector setting would.
    /// </summary>
    public static DemoScene Build(Action<GameplayMechanics> configure = null)
    {
        // Reset comes first, so a second Build starts from no objects, frame zero, time zero and
        // cleared input; otherwise the earlier scene's objects would keep being stepped alongside
        // this one.
        Host.Reset();
        var s = new DemoScene();
        // The ground is centred at y -1 and is 2 tall, so its top is at y 0 and it spans x -30 to
        // 30. The wall at x 12 spans x 11 to 13 and y 0 to 3, standing on it.
        s.Ground = Solid("Ground", new Vector2(0, -1), new Vector2(60, 2), GroundLayer);
        s.Wall = Solid("Wall", new Vector2(12, 1.5f), new Vector2(2, 3), WallLayer);
        // The crate carries both the tag named in pushAndPullObjectTag and the layer in
        // pushAndPullLayerMask, matching the push settings below, and its mass of 5 equals
        // objectDefaultMass.
        s.Crate = Solid("Crate", new Vector2(-4, 0.5f), new Vector2(1, 1), CrateLayer);
        s.Crate.tag = "Crate";
        s.Crate.AddComponent<Rigidbody2D>().mass = 5;
        s.Crate.AddComponent<FixedJoint2D>().enabled = false;
        // The anchor sits on GrappleLayer, the only layer in grapplingHookMask, and its body is
        // kinematic so gravity does not move it.
        s.Anchor = Solid("Anchor", new Vector2(4, 4), new Vector2(1, 1), GrappleLayer);
        s.Anchor.AddComponent<Rigidbody2D>().isKinematic = true;
        // The pickup is on layer 0 with a trigger collider, and none of the masks set below
        // includes bit 0.
        s.Pickup = Solid("Pickup", new Vector2(3, 0.5f), new Vector2(0.5f, 0.5f), 0);
        s.Pickup.tag = "Pickup";
        s.Pickup.GetComponent<BoxCollider2D>().isTrigger = true;
        // Tagged to match the targetTag given to the projectile prefab.
        s.Target = Solid("Target", new Vector2(-8, 0.5f), new Vector2(1, 1), 0);
        s.Target.tag = "Target";

        // This holds the Pool component that the hero's pooler points to; every pool item below
        // names its transform as parent.
        s.PoolObject = new GameObject("Pool");
        s.PoolObject.AddComponent<Pool>();
        s.DashEffectPrefab = Prefab("DashEffect");
        s.DashEffectPrefab.AddComponent<SpriteRenderer>();
        s.DashEffectPrefab.AddComponent<DashEffect>();
        s.ProjectilePrefab = Prefab("Projectile");
        s.ProjectilePrefab.AddComponent<Rigidbody2D>();
        var projectileCollider = s.ProjectilePrefab.AddComponent<BoxCollider2D>();
        projectileCollider.size = new Vector2(0.2f, 0.2f);
        projectileCollider.isTrigger = true;
        var projectile = s.ProjectilePrefab.AddComponent<ProjectileBase>();
        // Private serialized fields are set by name through SetField. A misspelled name makes
        // GetField return null, and SetValue then throws a NullReferenceException.
        SetField(projectile, "projectileSpeed", 15f);
        SetField(projectile, "projectileDuration", 1f);
        SetField(projectile, "projectileGravityMultiplier", 0f);
        SetField(projectile, "targetTag", "Target");
        s.ExplosionPrefab = Prefab("Explosion");
        s.ExplosionPrefab.AddComponent<ParticleSystem>();
        s.ExplosionPrefab.AddComponent<ReturnToPool>();
        s.ArrowPrefab = Prefab("Arrow");
        s.ArrowPrefab.AddComponent<SpriteRenderer>();
        s.HookPrefab = Prefab("Hook");
        s.HookPrefab.AddComponent<SpriteRenderer>();

        s.Hero = new GameObject("Hero") { tag = "Player" };
        // Components added to an inactive object do not wake, so the hero stays inactive until
        // every field below and configure are applied. Awake and OnEnable then run at
        // SetActive(true) and read the final values.
        s.Hero.SetActive(false);
        s.Hero.transform.position = new Vector3(0, 1, 0);
        s.Graphics = new GameObject("Graphics");
        s.Graphics.transform.parent = s.Hero.transform;
        s.Graphics.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "HeroSprite" };
        // This child sits at local x 0.6 and is handed to projectileStartTransform below. As a
        // child it moves with the hero, and it is mirrored with the hero when the hero's x scale
        // turns negative.
        var projectileStart = new GameObject("ProjectileStart");
        projectileStart.transform.parent = s.Hero.transform;
        projectileStart.transform.localPosition = new Vector3(0.6f, 0, 0);
        s.Body = s.Hero.AddComponent<Rigidbody2D>();
        var box = s.Hero.AddComponent<BoxCollider2D>();
        s.Animator = s.Hero.AddComponent<Animator>();
        var line = s.Hero.AddComponent<LineRenderer>();
        var rope = s.Hero.AddComponent<DistanceJoint2D>();
        s.Mechanics = s.Hero.AddComponent<GameplayMechanics>();
        s.Input = s.Hero.AddComponent<InputManager>();
        // This is the wiring a scene would set in the inspector: references to the hero's own
        // body, input and animator, and to the pool's Pool component.
        var m = s.Mechanics;
        m.myBody = s.Body;
        m.inputManager = s.Input;
        m.playerAnimator = s.Animator;
        m.pooler = s.PoolObject.GetComponent<Pool>();
        // colliderType selects the box collider, so boxCollider2D must be the collider added
        // above; the two settings must agree.
        m.colliderType = GameplayMechanicsBase.ColliderType.BoxCollider2D;
        m.boxCollider2D = box;
        m.animatedPlayer = true;
        m.normalMovementSpeed = 1500;
        m.maxNormalMovementSpeed = 300;
        m.initialGravity = 1;
        m.gravityMultiplier = 2;
        m.linearDrag = 10;
        m.horizontalSpeedInAir = 1000;
        m.horizontalSpeedInAirWhileSprinting = 1500;
        m.groundCheckType = GameplayMechanicsBase.GroundCheckType.OverlapCircle;
        m.groundCheckUsingOverlapCircle = true;
        m.groundCheckStartPos = new Vector3(0, -0.5f, 0);
        m.overlapCircleRadius = 0.1f;
        m.groundCheckRaycastOffset = new Vector3(0.4f, 0, 0);
        m.raycastgroundChackLineLength = 0.1f;
        m.groundCheckLayer = (1 << GroundLayer) | (1 << WallLayer);

        m.allowJumpMechanics = true;
        m.allowJumpBuffering = true;
        m.jumpMechanics = GameplayMechanicsBase.JumpMechanics.Normal;
        m.normalJumpForce = 8;
        m.doubleJumpForce = 7;
        m.jumpCounter = 1;
        m.maxCoyoteTimer = 0.1f;

        m.allowSprinting = true;
        m.sprintingSpeed = 2500;
        m.maxSprintingSpeed = 500;
        m.sprintingSmoothingTime = 0.2f;
        m.RunAnimationSpeed = 1.5f;

        m.allowCrouching = true;
        m.crouchSpeed = 700;
        m.maxCrouchSpeed = 150;
        m.crouchColliderOffset = new Vector2(0, -0.25f);
        m.crouchColliderSize = new Vector2(1, 0.5f);
        m.edgeColliderOffsetCrouch = new Vector2(0, -0.5f);
        // 1 << CeilingLayer is 1024. No object built here matches this mask or
        // slideAboveHeadLayer.
        m.crouchAboveHeadLayer = 1 << CeilingLayer;
        m.crouchAboveHeadCircleYOffset = 0.5f;
        m.crouchAboveHeadCircleRadius = 0.2f;
        m.characterXScale = m.characterYScale = 1;
        m.characterXScaleCrouch = 1;
        m.characterYScaleCrouch = 0.5f;
        m.characterYPositionCrouch = -0.25f;

        m.allowSliding = true;
        m.slidingForce = 30;
        m.slidingGravityMultiplier = 1;
        m.slidingLinearDrag = 2;
        m.slideColliderOffset = new Vector2(0, -0.3f);
        m.slideColliderSize = new Vector2(1, 0.4f);
        m.slideAboveHeadLayer = 1 << CeilingLayer;
        m.slideAboveHeadCircleYOffset = 0.5f;
        m.slideAboveHeadCircleRadius = 0.2f;
        m.jumpForceAfterSlidingMultiplier = 1.2f;
        m.characterXScaleSlide = 1;
        m.characterYScaleSlide = 0.4f;
        m.characterYPositionSlide = -0.3f;

        m.allowPushAndPull = true;
        m.pushAndPullObjectTag = "Crate";
        m.pushAndPullLayerMask = 1 << CrateLayer;
        m.pushAndPullRayLineLength = 1;
        m.pushAndPullMovementSpeed = 800;
        m.pushAndPullMaxMovementSpeed = 100;
        m.objectDefaultMass = 5;
        m.objectDefaultGravityScale = 1;
        m.pushColliderSize = new Vector2(1, 1);

        // Chained assignment switches on wall mechanics and all three wall abilities at once.
        // wallCheckLayer below then limits the wall check to WallLayer, 1 << 9 = 512, which only
        // the wall carries.
        m.allowWallMechanics = m.allowWallJumping = m.allowWallPoping = m.allowWallClimbing = true;
        m.wallCheckLayer = 1 << WallLayer;
        m.wallRayLength = 0.6f;
        m.wallSlidingSpeed = 100;
        m.wallJumpVelocity = new Vector2(6, 8);
        m.popOfWallInstantForce = 300;
        m.wallLedgeRayYOffset = 0.5f;
        m.maxWallLedgeHeightExtendedValue = 0.6f;
        m.wallClimbingSpeed = 20;
        m.wallClimbingSmoothing = 10;

        m.allowFly = true;
        m.flyType = GameplayMechanicsBase.FlyType.FreeFly;
        m.elevationSpeed = 40;
        m.maxElevationTime = 0.5f;
        m.flySpeed = 300;
        m.allowWiggleInAir = true;
        m.wiggleAmountInAir = 90;
        m.amplitude = 1;
        m.maxWiggleInAirSwitchTime = 0.1f;
        m.flyHorizontalSpeed = 300;
        m.flyVerticalSpeed = 250;
        m.frequency = 90;
        m.jetpackRotationMultiplier = 10;
        m.gravityMultiplierWhileFalling = 2;
        m.jetpackMovementDirection = GameplayMechanicsBase.JetpackMovementDirection.Both;

        m.allowDashing = m.allowDashInAir = true;
        m.dashType = GameplayMechanicsBase.DashType.Horizontal;
        m.maxDashTime = 0.2f;
        m.dashSpeed = 20;
        m.maxDashCoolDown = 0.5f;
        m.enableDashAfterEffect = m.saveDashEffectPoolConfiguration = true;
        m.dashEffect = s.DashEffectPrefab;
        m.dashEffectDistanceBetweenImages = 0.5f;
        // Each pool item names its prefab, parents its instances under the pool and starts with
        // the given amount, and is expandable. The dash effect and projectile get 5, the explosion
        // 2, and the hook and arrow 1 each.
        m.DashEffectItem = Item("DashEffect", s.DashEffectPrefab, s.PoolObject, 5);

        m.enableFireMechanics = true;
        m.projectilePrefab = s.ProjectilePrefab;
        m.projectileStartTransform = projectileStart.transform;
        m.maxFireCoolDown = 0.2f;
        m.projectileType = GameplayMechanicsBase.ProjectileType.Single;
        m.projectileExpolsionEffect = s.ExplosionPrefab;
        m.projectileItem = Item("Projectile", s.ProjectilePrefab, s.PoolObject, 5);
        m.projectileExpolsionEffectItem = Item("Explosion", s.ExplosionPrefab, s.PoolObject, 2);
        m.maxHorizontalPadding = 0.5f;
        m.maxVerticalPadding = 0.3f;

        m.allowGrapplingHook = m.addHookToRopeEnd = true;
        m.grapplingHookLineRenderer = line;
        m.distanceJoint2D = rope;
        m.grapplingHookLineRendererMaterial = new Material();
        m.grapplingHookMask = 1 << GrappleLayer;
        m.hookPrefab = s.HookPrefab;
        m.hookItem = Item("Hook", s.HookPrefab, s.PoolObject, 1);
        m.grapplingHookLineRendererCornerVertices = 4;
        m.grapplingHookLineRendererWidth = 0.1f;
        m.distanceJoint2DDistance = 10;
        m.distanceJoint2DDistanceStep = 0.02f;
        m.hookOffset = 0.1f;
        m.textureXScale = 1;

        m.allowBashAbility = true;
        m.arrowPrefab = s.ArrowPrefab;
        m.arrowItem = Item("Arrow", s.ArrowPrefab, s.PoolObject, 1);
        m.bashAbilityForce = 500;
        m.shootingDelay = 0.1f;
        m.gravityAppliedDelay = 0.2f;
        m.encounteredObjectForce = 500;
        // No object built here carries the Bashable tag.
        m.encounteredObjectTag = "Bashable";

        // configure runs after all the settings above, so anything it assigns overrides them. It
        // also runs while the hero is still inactive.
        configure?.Invoke(m);
        s.Hero.SetActive(true);

        // The camera is built after the hero wakes. It is tagged MainCamera so Camera.main finds
        // it, and it sits at x 0, y 0, which PointMouseAt maps to screen centre 960, 540.
        s.Camera = new GameObject("Main Camera") { tag = "MainCamera" };
        s.Camera.transform.position = new Vector3(0, 0, -10);
        s.Camera.AddComponent<Camera>();
        s.Camera.AddComponent<SimpleCameraHorizontalMovement>();
        return s;
    }

    /// <summary>
    /// Makes a static block with the given layer, a BoxCollider2D of the given size and no
    /// Rigidbody2D. Callers add a body where one is needed, as for the crate and the anchor.
    /// </summary>
    public static GameObject Solid(string name, Vector2 position, Vector2 size, int layer)
    {
        var o = new GameObject(name) { layer = layer };
        o.transform.position = position;
        o.AddComponent<BoxCollider2D>().size = size;
        return o;
    }

    /// <summary>A prefab: an inactive object tagged with its pool item's name.</summary>
    private static GameObject Prefab(string name)
    {
        var o = new GameObject(name) { tag = name };
        o.SetActive(false);
        return o;
    }

    private static GameplayMechanicsBase.PoolItemSerialized Item(string name, GameObject prefab, GameObject pool, int amount) =>
        new GameplayMechanicsBase.PoolItemSerialized { name = name, prefab = prefab, parent = pool.transform, amount = amount, expandable = true };

    /// <summary>Sets a [SerializeField] private field, as a scene does.</summary>
    public static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>Holds the named controls ("right+jump") for the frames, then lets go.</summary>
    public void Play(string controls, int frames)
    {
        // Names are split on '+'. A name missing from Controls makes the dictionary indexer throw
        // KeyNotFoundException before any frame is stepped.
        foreach (string name in controls.Split('+'))
        {
            var (path, value) = Controls[name];
            if (path != null)
            {
                // Set only stores a pending value that the next frame reads, so nothing changes
                // until Host.Step runs.
                InputSystem.Set(path, value);
            }
        }
        Host.Step(frames);
        // The release is also only pending. If the next Play call sets the same control before
        // stepping, it overwrites the zero and the control stays held. In the default run,
        // right+jump:1 followed by right:20 keeps right held throughout, while jump is pressed for
        // one frame and seen released on the next.
        foreach (string name in controls.Split('+'))
        {
            var (path, _) = Controls[name];
            if (path != null)
            {
                InputSystem.Set(path, Vector2.zero);
            }
        }
    }

    /// <summary>Puts the stand-in mouse over a world point, as the main camera sees it.</summary>
    public void PointMouseAt(Vector2 world)
    {
        Vector3 c = Camera.transform.position;
        InputSystem.Set("<Mouse>/position", new Vector2((world.x - c.x) * 108 + 960, (world.y - c.y) * 108 + 540));
    }

    /// <summary>
    /// Facing is read from the sign of the hero's x scale; a scale of exactly 0 counts as left.
    /// </summary>
    public bool FacingRight => Hero.transform.localScale.x > 0;

    /// <summary>
    /// The program prints this once after each step.
    /// </summary>
    public string State() =>
        $"position {Hero.transform.position}, velocity {Body.velocity}, facing {(FacingRight ? "right" : "left")}";
}
