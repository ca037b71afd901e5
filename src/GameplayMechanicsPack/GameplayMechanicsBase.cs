/*
 * Holds the shared settings and runtime state for a 2D physics character, and sets up its defaults
 * when the component wakes. Awake runs OnInit, which seeds the runtime speeds and jump values from
 * inspector fields, records the starting collider offsets and sizes from the assigned collider
 * references, derives the projectile count, queues pool items on the assigned pooler, and prepares
 * the grappling-hook joint and line renderer. Update then takes one arrow and one hook object from
 * the pool, each only once, and deactivates them. A subclass that overrides Awake or Update must
 * call the base version, or these steps are skipped.
 */
using System;
using UnityEngine;

namespace GameplayMechanicsPack
{
    /// <summary>
    /// Abstract, so it only runs through a derived component. Unity serializes the public fields
    /// here even though HideInInspector hides them from the default inspector. The protected and
    /// private fields are not serialized, so they start from their initializers or type defaults
    /// and get their real values from code such as OnInit.
    /// </summary>
    public abstract class GameplayMechanicsBase : MonoBehaviour
    {
        #region COLLISION_SETTINGS

        /// <summary>
        /// Constructing an enum with new gives its zero value, so this starts as None. Every other
        /// enum field initialized this way below likewise starts at its first listed member, for
        /// example Vertical, Start, Normal, Single, FreeFly, Right or Horizontal.
        /// </summary>
        [HideInInspector]
        public ColliderType colliderType = new ColliderType();


        /// <summary>
        /// Types of possible colliders that can be added to our main game object.
        /// </summary>
        [Tooltip("Collision Settings")]
        public enum ColliderType
        {

            None,
            BoxCollider2D,
            /// <summary>
            /// OnInit handles the two parts of this combination separately: the box fills the
            /// normal offset and size, and the edge fills only normalEdgeColliderOffset.
            /// </summary>
            BoxCollider2DAndEdgeCollider2D,
            CapsuleCollider2D,
            CircleCollider2D
        }


        /// <summary>
        /// Orientation of the capsule collider along its primary axis, from the local origin.
        /// </summary>
        public enum CapsuleDir
        {

            Vertical,
            Horizontal
        }
        #endregion


        #region NORMAL_SETTINGS

        [Tooltip("Normal Settings")]
        [HideInInspector]
        public Vector2 normalColliderOffset;
        [HideInInspector]
        public Vector2 normalEdgeColliderOffset;
        [HideInInspector]
        public Vector2 normalColliderSize;
        [HideInInspector]
        public CapsuleDir capsuleDir;
        /// <summary>
        /// OnInit sets this from the capsule's CapsuleDirection2D when a capsule collider is
        /// present; otherwise it keeps its serialized value.
        /// </summary>
        [HideInInspector]
        public NormalDirection normalDirection = new NormalDirection();
        [HideInInspector]
        protected bool normalCollisionConfigured;


        /// <summary>
        /// Normal orientation of the main game object.
        /// </summary>
        public enum NormalDirection
        {

            Vertical,
            Horizontal
        }
        #endregion


        #region CROUCH_SETTINGS

        /// <summary>
        /// Nothing in this class fills the crouch, slide or push collider groups; they keep
        /// whatever values were serialized, and their configured flags start false.
        /// </summary>
        [Tooltip("Crouch Settings")]
        [HideInInspector]
        public Vector2 crouchColliderOffset;
        [HideInInspector]
        public Vector2 crouchColliderSize;
        [HideInInspector]
        public Vector2 edgeColliderOffsetCrouch;
        [HideInInspector]
        public CrouchDirection crouchDirection = new CrouchDirection();
        [HideInInspector]
        protected bool crouchCollisionConfigured;


        /// <summary>
        /// Crouch orientation of the main game object.
        /// </summary>
        public enum CrouchDirection
        {

            Vertical,
            Horizontal
        }
        #endregion


        #region SLIDE_SETTINGS

        [Tooltip("Slide Settings")]
        [HideInInspector]
        public Vector2 slideColliderOffset;
        [HideInInspector]
        public Vector2 slideColliderSize;
        [HideInInspector]
        public Vector2 edgeColliderOffsetSlide;
        [HideInInspector]
        public SlideDirection slideDirection = new SlideDirection();
        [HideInInspector]
        protected bool slideCollisionConfigured;


        /// <summary>
        /// Slide orientation of the main game object.
        /// </summary>
        public enum SlideDirection
        {

            Vertical,
            Horizontal
        }
        #endregion


        #region PUSH & PULL_SETTINGS

        [Tooltip("Push & Pull Settings")]
        [HideInInspector]
        public Vector2 pushColliderOffset;
        [HideInInspector]
        public Vector2 pushColliderSize;
        [HideInInspector]
        public Vector2 edgeColliderOffsetPush;
        [HideInInspector]
        public PushDirection pushDirection = new PushDirection();
        [HideInInspector]
        protected bool pushCollisionConfigured;


        /// <summary>
        /// Push and pull orientation of the main game object.
        /// </summary>
        public enum PushDirection
        {

            Vertical,
            Horizontal
        }
        #endregion


        #region BOX_COLLIDER_PROPERTIES

        /// <summary>
        /// OnInit reads this reference, not the component found by GetComponents, whenever a
        /// BoxCollider2D is on the object, so it must be assigned in that case or Awake fails on a
        /// null reference. The same holds for capsuleCollider2D and edgeCollider2D below.
        /// </summary>
        [Tooltip("BoxCollider")]
        [HideInInspector]
        public BoxCollider2D boxCollider2D;
        [HideInInspector]
        public Vector2 boxColliderOffset;
        [HideInInspector]
        public Vector2 boxColliderSize;
        [HideInInspector]
        public bool boxColliderTrigger;
        #endregion


        #region CAPSULE_COLLIDER_PROPERTIES

        [Tooltip("CapsuleCollider")]
        [HideInInspector]
        public CapsuleCollider2D capsuleCollider2D;
        [HideInInspector]
        public bool capsuleColliderTrigger;
        [HideInInspector]
        public Vector2 capsuleColliderOffset;
        [HideInInspector]
        public Vector2 CapsuleColliderSize;
        #endregion


        #region EDGE_COLLIDER_PROPERTIES

        [Tooltip("EdgeCollider")]
        [HideInInspector]
        public EdgeCollider2D edgeCollider2D;
        [HideInInspector]
        public bool edgeColliderTrigger;
        #endregion


        #region CIRCLE_COLLIDER_PROPERTIES

        /// <summary>
        /// OnInit has no circle branch, so a CircleCollider2D contributes nothing to the recorded
        /// normal offset and size.
        /// </summary>
        [Tooltip("CircleCollider")]
        [HideInInspector]
        public CircleCollider2D circleCollider2D;
        [HideInInspector]
        public Vector2 circleColliderOffset;
        [HideInInspector]
        public float circleColliderRadius;
        [HideInInspector]
        public bool circleColliderTrigger;
        #endregion


        #region COMPONENTS

        [HideInInspector]
        public Components components = new Components();
        /// <summary>
        /// Not fetched here, so it must be assigned before Awake, because OnInit writes its
        /// constraints whenever addTorque is false.
        /// </summary>
        [HideInInspector]
        public Rigidbody2D myBody;
        [HideInInspector]
        public Animator playerAnimator;
        [HideInInspector]
        public InputManager inputManager;


        /// <summary>
        /// Game Objects Base Components For Controling
        /// </summary>
        [Tooltip("Components")]
        public enum Components
        {

            None,
            Rigidbody2D,
            Animator,
            InputManager,
            GameObject,
            LineRenderer,
            Pool,
            DistanceJoint2D
        }
        #endregion


        #region PLAYERGROUNDED

        [HideInInspector]
        protected bool isFacingRight;
        [HideInInspector]
        protected bool playerGrounded;

        [HideInInspector]
        protected PlayerMovementState playerMovementState = new PlayerMovementState();


        /// <summary>
        /// Show if game object movemnt state is in start, plan to stop, or stop.
        /// </summary>
        protected enum PlayerMovementState
        {

            Start,
            PlanToStop,
            Stop
        }
        #endregion


        #region MOVEMENT

        [Tooltip("Movement")]
        [HideInInspector]
        protected Vector2 forceToAdd;
        [HideInInspector]
        protected Vector2 forceInAir;

        /// <summary>
        /// Runtime speed pair. OnInit seeds it from normalMovementSpeed and maxNormalMovementSpeed,
        /// and the public pair keeps its configured values.
        /// </summary>
        [HideInInspector]
        protected float movementSpeed;
        [HideInInspector]
        protected float maxMovementSpeed;
        [HideInInspector]
        public float normalMovementSpeed;
        [HideInInspector]
        public float maxNormalMovementSpeed;
        [HideInInspector]
        public bool animatedPlayer;
        [HideInInspector]
        protected bool canMove;
        #endregion


        #region PHYSICS

        [Tooltip("Physics")]
        [HideInInspector]
        public float initialGravity;
        [HideInInspector]
        public float gravityMultiplier;
        [HideInInspector]
        public float initialLinearDrag;
        [HideInInspector]
        public float linearDrag;
        /// <summary>
        /// When false, OnInit assigns FreezeRotation as the whole constraints value, which also
        /// clears any position freeze set on the body. When true, the constraints are left as
        /// configured.
        /// </summary>
        [HideInInspector]
        public bool addTorque;
        [HideInInspector]
        public float torqueAmount;
        [HideInInspector]
        public bool disableCharacterFlipping;
        #endregion


        #region ModifyPlayerMovementInAir

        [Tooltip("Movement In Air")]
        [HideInInspector]
        public float horizontalSpeedInAir;
        [HideInInspector]
        protected float horizontalSpeedInAirContainer;
        [HideInInspector]
        public float horizontalSpeedInAirWhileSprinting;
        #endregion


        #region GROUND_CHECK

        [Tooltip("Ground Check")]
        [HideInInspector]
        public Vector3 groundCheckStartPos;
        /// <summary>
        /// OnInit copies groundCheckStartPos here. Because Vector3 is a struct, this is an
        /// independent copy, and later changes to groundCheckStartPos leave it unchanged.
        /// </summary>
        [HideInInspector]
        public Vector3 storeGroundCheckStartPos;
        [HideInInspector]
        public LayerMask groundCheckLayer;
        [HideInInspector]
        public GroundCheckType groundCheckType = new GroundCheckType();

        [Tooltip("OverlapCircle Check Properties")]
        [HideInInspector]
        public Vector2 overlapCirclePosition;
        [HideInInspector]
        public float overlapCircleRadius;
        [HideInInspector]
        public bool groundCheckUsingOverlapCircle;


        [Tooltip("Raycast Check Properties")]
        [HideInInspector]
        public Vector3 groundCheckRaycastOffset;
        [HideInInspector]
        public float raycastgroundChackLineLength;
        [HideInInspector]
        public bool groundCheckUsingRaycast;


        /// <summary>
        /// Show the available extra ground check types that the game object supports.
        /// </summary>
        public enum GroundCheckType
        {

            None,
            OverlapCircle,
            Raycast
        }
        #endregion


        #region JUMP

        [Tooltip("Jump")]
        [HideInInspector]
        public bool allowJumpMechanics;
        [HideInInspector]
        public bool allowJumpBuffering;
        [HideInInspector]
        protected bool jumpAnimationFlag;

        [HideInInspector]
        protected bool canJump;
        [HideInInspector]
        protected bool isFalling;
        [HideInInspector]
        protected bool enableJumpBuffering;


        /// <summary>
        /// OnInit turns this scalar into an upward vector: a value of 12 gives jumpForce (0, 12).
        /// </summary>
        [HideInInspector]
        public float normalJumpForce;
        [HideInInspector]
        public float doubleJumpForce;


        [HideInInspector]
        public float maxCoyoteTimer;
        [HideInInspector]
        protected float coyoteTimer;

        [HideInInspector]
        protected bool hasPressedJumpInput;
        /// <summary>
        /// Protected and not serialized, so its only value is the 0.2 that OnInit assigns.
        /// </summary>
        [HideInInspector]
        protected float maxjumpBufferingTimer;
        [HideInInspector]
        protected float jumpBufferingTimer;

        /// <summary>
        /// Holds jumpCounter as it was at Awake. Being an int copy, it is not altered by later
        /// changes to jumpCounter.
        /// </summary>
        [HideInInspector]
        protected int storeJumpCounter;
        [HideInInspector]
        public int jumpCounter;
        [HideInInspector]
        protected Vector2 jumpForce;

        [HideInInspector]
        protected JumpType jumpType = new JumpType();


        /// <summary>
        /// Types of jumps the game object can jump.
        /// </summary>
        protected enum JumpType
        {

            Normal,
            Double,
            Hold
        }

        [HideInInspector]
        public JumpMechanics jumpMechanics = new JumpMechanics();


        /// <summary>
        /// Types of games available where the game object can jump.
        /// </summary>
        public enum JumpMechanics
        {

            Normal,
            NormalAndHold,
            NormalAndDoubleOrMore
        }
        #endregion


        #region SPRINT

        [Tooltip("Sprint")]
        [HideInInspector]
        public bool allowSprinting;
        [HideInInspector]
        public float sprintingSpeed;
        [HideInInspector]
        public float maxSprintingSpeed;
        [HideInInspector]
        public float sprintingSmoothingTime;
        [HideInInspector]
        public float RunAnimationSpeed;
        #endregion


        #region CROUCH

        [Tooltip("Crouch")]
        [HideInInspector]
        public bool allowCrouching;
        [HideInInspector]
        protected bool isCurrentlyCrouching;
        [HideInInspector]
        protected bool crouchSquichCharacter;

        [HideInInspector]
        public float crouchSpeed;
        [HideInInspector]
        public float maxCrouchSpeed;
        [HideInInspector]
        public LayerMask crouchAboveHeadLayer;
        [HideInInspector]
        public float crouchAboveHeadCircleYOffset;
        [HideInInspector]
        public float crouchAboveHeadCircleRadius;

        [HideInInspector]
        public float characterXScaleCrouch;
        [HideInInspector]
        public float characterYScaleCrouch;
        [HideInInspector]
        public float characterXPositionCrouch;
        [HideInInspector]
        public float characterYPositionCrouch;
        #endregion


        #region SLIDE

        [Tooltip("Slide")]
        [HideInInspector]
        public bool allowSliding;
        [HideInInspector]
        protected bool isCurrentlySliding;
        [HideInInspector]
        public float jumpForceAfterSlidingMultiplier;

        [HideInInspector]
        protected bool slideSquichCharacter;
        [HideInInspector]
        protected bool unSquishAfterJumpFromSliding;

        [HideInInspector]
        public float slidingForce;
        [HideInInspector]
        public float slidingGravityMultiplier;
        [HideInInspector]
        public float slidingLinearDrag;

        [HideInInspector]
        public LayerMask slideAboveHeadLayer;
        [HideInInspector]
        public float slideAboveHeadCircleYOffset;
        [HideInInspector]
        public float slideAboveHeadCircleRadius;

        [HideInInspector]
        public float characterXScaleSlide;
        [HideInInspector]
        public float characterYScaleSlide;
        [HideInInspector]
        public float characterXPositionSlide;
        [HideInInspector]
        public float characterYPositionSlide;
        #endregion


        #region PUSH & PULL

        [Tooltip("Push & Pull")]
        [HideInInspector]
        protected RaycastHit2D pushAndPullHitResult;
        [HideInInspector]
        protected GameObject pushAndPullHitObject;
        [HideInInspector]
        protected FixedJoint2D PushAndPullFixedJoint2DRef;
        [HideInInspector]
        protected Rigidbody2D PushAndPullFixedRigidbody2DRef;
        [HideInInspector]
        protected bool canPushAndPull;
        [HideInInspector]
        public bool allowPushAndPull;
        [HideInInspector]
        protected bool currentlyPushing;

        [HideInInspector]
        protected bool setPushAndPullHitObject;
        [HideInInspector]
        protected bool pushAndPullPhysicsSettingsControl;

        [HideInInspector]
        public float pushAndPullPlayerYPosStartRay;
        [HideInInspector]
        public float pushAndPullRayLineLength;
        [HideInInspector]
        public float pushAndPullMovementSpeed;
        [HideInInspector]
        public float pushAndPullMaxMovementSpeed;
        [HideInInspector]
        public int objectDefaultMass;
        [HideInInspector]
        public int objectDefaultGravityScale;

        [HideInInspector]
        public string pushAndPullObjectTag;
        [HideInInspector]
        public LayerMask pushAndPullLayerMask;
        #endregion


        #region PROJECTILE_FIRE

        [Tooltip("Projectile Fire")]
        [HideInInspector]
        public GameObject projectilePrefab;
        [HideInInspector]
        public Transform projectileStartTransform;
        [HideInInspector]
        public bool allowFireProjectile;
        [HideInInspector]
        public bool enableFireMechanics;
        [HideInInspector]
        public float maxFireCoolDown;
        [HideInInspector]
        protected float fireCoolDown;
        [HideInInspector]
        public GameObject projectileExpolsionEffect;

        /// <summary>
        /// Read only once, in OnInit, to set numberOfProjectiles, so changing it after Awake does
        /// not update that count.
        /// </summary>
        [HideInInspector]
        public ProjectileType projectileType = new ProjectileType();
        /// <summary>
        /// Zero until OnInit runs, and 1 after that for the default Single.
        /// </summary>
        [HideInInspector]
        protected int numberOfProjectiles;


        /// <summary>
        /// Types of game projectiles.
        /// </summary>
        public enum ProjectileType
        {

            Single,
            Double,
            Triple,
            TripleSpread,
            QuintripleSpread
        }

        [HideInInspector]
        public float maxVerticalPadding;
        [HideInInspector]
        public float maxHorizontalPadding;
        [HideInInspector]
        protected float verticalPadding;
        [HideInInspector]
        protected float horizontalPadding;
        #endregion


        #region WALL_MECHANICS

        [Tooltip("Wall Mechanics")]
        [HideInInspector]
        protected RaycastHit2D wallCheckHitInfo;
        [HideInInspector]
        protected RaycastHit2D ledgeGrabHitInfo;

        [HideInInspector]
        public LayerMask wallCheckLayer;
        [HideInInspector]
        public float wallRayLength;
        [HideInInspector]
        public float wallRayYOffset;

        [HideInInspector]
        public float wallLedgeRayYOffset;
        [HideInInspector]
        public float maxWallLedgeHeightExtendedValue;

        [HideInInspector]
        public float wallClimbingSpeed;
        [HideInInspector]
        public float wallClimbingSmoothing;

        [HideInInspector]
        public float popOfWallInstantForce;

        [HideInInspector]
        public float wallSlidingSpeed;
        [HideInInspector]
        protected float wallJumpingDirection;
        [HideInInspector]
        public bool isWallSliding;

        [HideInInspector]
        public bool allowWallMechanics;
        [HideInInspector]
        public bool allowWallClimbing;
        [HideInInspector]
        public bool allowWallPoping;
        [HideInInspector]
        public bool allowWallJumping;

        [HideInInspector]
        protected bool popedOfWall;
        [HideInInspector]
        protected bool canWallJump;
        [HideInInspector]
        public Vector2 wallJumpVelocity;
        #endregion


        #region FLY_AND_JETPACK

        [Tooltip("Fly & Jetpack")]
        [HideInInspector]
        public bool allowFly;
        [HideInInspector]
        protected bool playerFlyInAir;
        [HideInInspector]
        protected Vector2 flyDir;

        [HideInInspector]
        public FlyType flyType = new FlyType();
        [HideInInspector]
        public float flyHorizontalSpeed;
        [HideInInspector]
        public float flyVerticalSpeed;

        [HideInInspector]
        public float wiggleAmountInAir;
        [HideInInspector]
        public float maxWiggleInAirSwitchTime;

        [HideInInspector]
        public float gravityMultiplierWhileFalling;

        [HideInInspector]
        public float jetpackRotationMultiplier;

        [HideInInspector]
        public float elevationSpeed;
        [HideInInspector]
        public float elevationSmoothTime;
        [HideInInspector]
        public float maxElevationTime;
        [HideInInspector]
        protected float elevationTime;

        [HideInInspector]
        public float flySpeed;

        [HideInInspector]
        public float frequency;
        [HideInInspector]
        public float amplitude;
        [HideInInspector]
        protected float jetpackHorizontalMovementDirection;
        /// <summary>
        /// Set in OnInit from jetpackMovementDirection: false for Right and true for Both.
        /// </summary>
        [HideInInspector]
        protected bool jetpackMovementCharacterFlipping;
        [HideInInspector]
        protected float flyDirectionAngle;

        [HideInInspector]
        public bool allowWiggleInAir;
        [HideInInspector]
        protected bool currentlyFlying;
        [HideInInspector]
        protected bool canFireWhileFlying;
        [HideInInspector]
        protected bool jetpackProccessing;

        [HideInInspector]
        public JetpackMovementDirection jetpackMovementDirection = new JetpackMovementDirection();


        /// <summary>
        /// Types of game flyings available.
        /// </summary>
        public enum FlyType
        {

            FreeFly,
            Jetpack
        }


        /// <summary>
        /// Direction params for jetpack's flying.
        /// </summary>
        public enum JetpackMovementDirection
        {

            Right,
            Both
        }
        #endregion


        #region DASH

        [Tooltip("Dash")]
        [HideInInspector]
        public bool allowDashing;
        [HideInInspector]
        public bool allowDashInAir;
        [HideInInspector]
        protected bool isCurrentlyDashing;
        /// <summary>
        /// Starts at 1, which is the value DashOnInit requires before it grants an air dash.
        /// </summary>
        [HideInInspector]
        protected int dashCounterInAir = 1;
        /// <summary>
        /// Only ever set to true in this class, and only by DashOnInit.
        /// </summary>
        [HideInInspector]
        protected bool canDashInAir;

        [HideInInspector]
        public DashType dashType = new DashType();
        [HideInInspector]
        public float maxDashTime;
        [HideInInspector]
        protected float dashTime;
        [HideInInspector]
        public float dashSpeed;
        [HideInInspector]
        public float maxDashCoolDown;
        [HideInInspector]
        protected float dashCoolDown;

        [HideInInspector]
        public float dashEffectDistanceBetweenImages;
        [HideInInspector]
        protected float lastImageXPos;
        [HideInInspector]
        protected float lastImageYPos;
        [HideInInspector]
        protected Vector2 dashDir;
        [HideInInspector]
        public GameObject dashEffect;
        [HideInInspector]
        protected GameObject dashEffectRef;
        [HideInInspector]
        public bool enableDashAfterEffect;
        [HideInInspector]
        protected bool disableDashEffect;


        /// <summary>
        /// Types of game's dash.
        /// </summary>
        public enum DashType
        {

            Horizontal,
            Directional
        }
        #endregion


        #region GRAPPLING_HOOK

        [Tooltip("Grappling Hook")]
        [HideInInspector]
        public bool allowGrapplingHook;
        [HideInInspector]
        protected bool grapplingHookEnabled;
        [HideInInspector]
        public bool grapplingHookStickToTarget;
        [HideInInspector]
        public bool addHookToRopeEnd;
        /// <summary>
        /// Private with no access modifier, so derived classes cannot reset it. Once Update sets
        /// it, Update never fetches another hook, even if hookRef later reads null.
        /// </summary>
        [HideInInspector]
        bool gethookRefOnce;

        /// <summary>
        /// Required when allowGrapplingHook is set, because ConfigureGrapplingHook writes its
        /// corner vertices, width and material during Awake.
        /// </summary>
        [HideInInspector]
        public LineRenderer grapplingHookLineRenderer;
        /// <summary>
        /// Also required when allowGrapplingHook is set. ConfigureGrapplingHook sets its options
        /// and leaves it disabled; nothing in this class enables it.
        /// </summary>
        [HideInInspector]
        public DistanceJoint2D distanceJoint2D;
        [HideInInspector]
        public Material grapplingHookLineRendererMaterial;

        [HideInInspector]
        protected Vector3 grapplingHookTargetPos;
        [HideInInspector]
        protected Vector3 grapplingHookLineRendererEndPos;
        [HideInInspector]
        protected RaycastHit2D grapplingHookHitInfo;

        [HideInInspector]
        public LayerMask grapplingHookMask;
        [HideInInspector]
        public GameObject hookPrefab;
        [HideInInspector]
        protected GameObject hookRef;


        [HideInInspector]
        public int grapplingHookLineRendererCornerVertices;
        [HideInInspector]
        public float grapplingHookLineRendererWidth;
        [HideInInspector]
        public float distanceJoint2DDistance;
        [HideInInspector]
        public float distanceJoint2DDistanceStep;
        [HideInInspector]
        public float hookRotationAngle;
        [HideInInspector]
        public float hookOffset;
        [HideInInspector]
        public float textureXScale;

        [HideInInspector]
        protected float grapplingHookLineRenderer_ScaleX;
        [HideInInspector]
        protected float grapplingHookLineRendererMaterialScaleRatio;
        #endregion


        #region BASH_ABILITY

        [Tooltip("Bash Ability")]
        [HideInInspector]
        public bool allowBashAbility;
        [HideInInspector]
        protected GameObject arrowRef;
        [HideInInspector]
        public GameObject arrowPrefab;

        [HideInInspector]
        protected Vector3 bashAbilityShootingDir;
        [HideInInspector]
        public Vector3 bashAbilityArrowOffset;

        [HideInInspector]
        protected bool bashAbilityAim;
        [HideInInspector]
        protected bool bashAbilityShoot;
        [HideInInspector]
        public bool bashAbilityOnShoot;
        [HideInInspector]
        protected bool bashAbilityCanJumpAfterAim;
        /// <summary>
        /// Protected, so unlike gethookRefOnce a derived class can clear it. While it is true,
        /// Update does not request another arrow.
        /// </summary>
        [HideInInspector]
        protected bool getArrowRefOnce;
        [HideInInspector]
        protected bool applyGravityAfterBash;
        [HideInInspector]
        public float gravityAppliedDelay;
        [HideInInspector]
        protected float bashAbilityAngle;


        [HideInInspector]
        public bool enableDashAfterEffectBashAbility;
        [HideInInspector]
        public float bashAbilityForce;
        [HideInInspector]
        public float shootingDelay;

        [HideInInspector]
        public float encounteredObjectForce;
        [HideInInspector]
        public string encounteredObjectTag;
        #endregion


        #region PSEUDO_ANIMATION

        [Tooltip("Pseudo-Animation")]
        [HideInInspector]
        protected Transform graphicsChild;

        [HideInInspector]
        public float characterXScale;
        [HideInInspector]
        public float characterYScale;
        [HideInInspector]
        public float characterXPosition;
        [HideInInspector]
        public float characterYPosition;
        #endregion


        #region POOL

        [Tooltip("Pool")]
        [HideInInspector]
        public Pool pooler;
        [HideInInspector]
        public bool saveDashEffectPoolConfiguration;
        [HideInInspector]
        public bool saveprojectilePoolConfiguration;
        [HideInInspector]
        public bool saveprojectileExpolsionEffectPoolConfiguration;
        [HideInInspector]
        public bool savecrosshairPoolConfiguration;
        #endregion

        /// <summary>
        /// Each of these is passed field by field into ConstructPoolItem. DashEffectItem,
        /// projectileItem and projectileExpolsionEffectItem are passed from OnInit, hookItem from
        /// ConfigureGrapplingHook, and arrowItem from ConfigureBashAbility.
        /// </summary>
        [HideInInspector]
        public PoolItemSerialized DashEffectItem = new PoolItemSerialized();
        [HideInInspector]
        public PoolItemSerialized projectileItem = new PoolItemSerialized();
        [HideInInspector]
        public PoolItemSerialized projectileExpolsionEffectItem= new PoolItemSerialized();
        [HideInInspector]
        public PoolItemSerialized crosshairItem = new PoolItemSerialized();
        [HideInInspector]
        public PoolItemSerialized arrowItem = new PoolItemSerialized();
        [HideInInspector]
        public PoolItemSerialized hookItem = new PoolItemSerialized();


        /// <summary>
        /// Serializable, so Unity saves its fields inline on the component. Its five fields map in
        /// order onto the PoolItem constructor arguments in ConstructPoolItem.
        /// </summary>
        [Serializable]
        public class PoolItemSerialized
        {
            public string name;
            public GameObject prefab;
            public Transform parent;
            public int amount;
            public bool expandable;
        }


        /// <summary>
        /// Initializes the game object.
        /// </summary>
        public virtual void Awake()
        {

            // All default setup happens here. A derived Awake that does not call base.Awake skips
            // it entirely.
            OnInit();
        }

        /// <summary>
        /// 
        /// .Just for fetching two game objects (Arrow and Grappling Hook gameobject) from the Pool.
        /// .Each one is fetched once and then disabled until it is used.
        /// </summary>
        public virtual void Update()
        {

            if(allowBashAbility)
            {

                // The arrow is requested only once beginFetching on Pool.instance is true. Before
                // that this branch does nothing, and later frames check again.
                if (Pool.instance.beginFetching)
                {

                    if (!arrowRef)
                    {

                        // This flag stops repeat requests. If the pooled arrow is later destroyed
                        // and arrowRef reads null, the flag stays set and no replacement is
                        // fetched.
                        if (!getArrowRefOnce)
                        {

                            getArrowRefOnce = true;
                            arrowRef = Pool.instance.Get("Arrow");
                            arrowRef.SetActive(false);
                            // Returning here limits Update to one fetch per frame. When both
                            // abilities are on, the arrow comes first and the hook is fetched on a
                            // following frame.
                            return;
                        }
                    }
                }
            }

            if (allowGrapplingHook)
            {

                // Unlike the arrow branch, this one does not wait for beginFetching. It also
                // requires addHookToRopeEnd in addition to allowGrapplingHook.
                if (addHookToRopeEnd)
                {

                    if (!hookRef)
                    {

                        if (!gethookRefOnce)
                        {

                            gethookRefOnce = true;
                            // Requested by the literal name "Hook", as the arrow is requested by
                            // "Arrow". These literals are separate from the name fields on
                            // hookItem and arrowItem that are registered with the pooler.
                            hookRef = Pool.instance.Get("Hook");
                            hookRef.SetActive(false);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// .This method only contains 'default' states.
        /// </summary>
        void OnInit()
        {

            graphicsChild = this.transform.GetChild(0);

            if (!addTorque)
            {
                myBody.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            canMove = true;

            movementSpeed = normalMovementSpeed;
            maxMovementSpeed = maxNormalMovementSpeed;

            forceToAdd = Vector2.zero;
            isFacingRight = true;
            jumpForce = normalJumpForce * Vector2.up;
            storeJumpCounter = jumpCounter;
            maxjumpBufferingTimer = .2f;

            jumpBufferingTimer = -100;
            storeGroundCheckStartPos = groundCheckStartPos;

            // Every Collider2D on this object is visited, but only its type is used. The values
            // come from the serialized reference field of the matching type.
            Collider2D[] collider2D = GetComponents<Collider2D>();

            foreach (var item in collider2D)
            {

                if (item is BoxCollider2D)
                {

                    // For a box only the offset and size are copied, and normalDirection keeps its
                    // value.
                    normalColliderOffset = boxCollider2D.offset;
                    normalColliderSize = boxCollider2D.size;
                    
                } else if (item is CapsuleCollider2D) {

                    if(capsuleCollider2D.direction == CapsuleDirection2D.Vertical)
                    {
                        normalDirection = NormalDirection.Vertical;
                    } else
                    {
                        normalDirection = NormalDirection.Horizontal;
                    }

                    normalColliderOffset = capsuleCollider2D.offset;
                    normalColliderSize = capsuleCollider2D.size;

                } else if (item is EdgeCollider2D) {

                    // Only the edge offset is recorded; the edge's points are not stored.
                    normalEdgeColliderOffset = edgeCollider2D.offset;
                }
            }


            // The cooldown starts full, at maxFireCoolDown, instead of at zero.
            fireCoolDown = maxFireCoolDown;

            // Maps the projectile type to a count: Single gives 1, Double 2, Triple and
            // TripleSpread both 3, and QuintripleSpread 5.
            switch (projectileType)
            {

                case ProjectileType.Single:
                    numberOfProjectiles = 1;
                    break;

                case ProjectileType.Double:
                    numberOfProjectiles = 2;
                    break;

                case ProjectileType.Triple:
                    numberOfProjectiles = 3;
                    break;

                case ProjectileType.TripleSpread:
                    numberOfProjectiles = 3;
                    break;

                case ProjectileType.QuintripleSpread:
                    numberOfProjectiles = 5;
                    break;
            }


            // Pool items are only queued when a pooler is assigned. The hook and arrow items
            // registered further down check for it too.
            if (pooler)
            {

                // The dash after-image item needs three things at once: enableDashAfterEffect, an
                // assigned dashEffect and saveDashEffectPoolConfiguration. If any one is missing,
                // the item is not registered.
                if (enableDashAfterEffect)
                {

                    if (dashEffect)
                    {

                        if (saveDashEffectPoolConfiguration)
                        {

                            ConstructPoolItem(DashEffectItem.name, DashEffectItem.prefab, DashEffectItem.parent, DashEffectItem.amount, DashEffectItem.expandable);
                        }
                    }
                }

                if (enableFireMechanics)
                {


                    // The gate checks projectilePrefab, while the registered item carries
                    // projectileItem.prefab, so the two fields are read independently. The
                    // explosion item below works the same way, with projectileExpolsionEffect as
                    // its gate.
                    if (projectilePrefab)
                    {

                        ConstructPoolItem(projectileItem.name, projectileItem.prefab, projectileItem.parent, projectileItem.amount, projectileItem.expandable);
                    }

                    if (projectileExpolsionEffect)
                    {

                        ConstructPoolItem(projectileExpolsionEffectItem.name, projectileExpolsionEffectItem.prefab, projectileExpolsionEffectItem.parent, projectileExpolsionEffectItem.amount, projectileExpolsionEffectItem.expandable);
                    }
                }
            }

            // Both methods return early when their ability flag is off, so they can be called here
            // unconditionally.
            ConfigureGrapplingHook();
            ConfigureBashAbility();


            if(jetpackMovementDirection == JetpackMovementDirection.Right)
            {

                jetpackMovementCharacterFlipping = false;
            } else
            {

                jetpackMovementCharacterFlipping = true;
            }
        }

        /// <summary>
        /// Resets dash state.
        /// </summary>
        public void DashOnInit()
        {

            // An air dash is granted only when three conditions hold: the character is airborne,
            // dashCounterInAir is at its starting value of 1, and allowDashInAir is set. For
            // example, being grounded, or having the counter at 0, leaves canDashInAir unchanged.
            // Nothing here sets it back to false.
            if (!playerGrounded)
            {

                if (dashCounterInAir == 1)
                {

                    if (allowDashInAir)
                    {

                        canDashInAir = true;
                    }
                }
            }
        }

        /// <summary>
        /// The parameters of a pool item including its name.
        /// Where to instantiate the pool item.
        /// And the amount the objects will be created initially if pool item runs out of objects.
        /// </summary>
        void ConstructPoolItem(string name, GameObject prefab, Transform parent, int amount, bool expandable)
        {

            // Each call appends a new entry to pooler.items, and nothing here checks whether an
            // item with the same name is already there. Callers check pooler before calling, since
            // this dereferences it.
            PoolItem pool = new PoolItem(name, prefab, parent, amount, expandable);
            pooler.items.Add(pool);
        }

        /// <summary>
        /// 
        /// .Configuration for components of DistanceJoint2D and GrapplingHook.
        /// </summary>
        void ConfigureGrapplingHook()
        {

            // Returning first means the joint and line renderer are never touched when grappling
            // is off, so they may be left unassigned in that case.
            if (!allowGrapplingHook) return;

            // Collisions stay enabled between the joined bodies. Automatic distance and
            // connected-anchor setup are turned off so that code controls both, and the connected
            // anchor starts at zero.
            distanceJoint2D.enableCollision = true;
            distanceJoint2D.autoConfigureDistance = false;
            distanceJoint2D.autoConfigureConnectedAnchor = false;
            distanceJoint2D.connectedAnchor = Vector2.zero;
            // With maxDistanceOnly the joint only limits how far apart the bodies can get and
            // still lets them move closer, so it acts like a slack rope rather than a rigid rod.
            distanceJoint2D.maxDistanceOnly = true;

            distanceJoint2D.enabled = false;

            grapplingHookLineRenderer.numCornerVertices = grapplingHookLineRendererCornerVertices;
            grapplingHookLineRenderer.widthMultiplier = grapplingHookLineRendererWidth;
            grapplingHookLineRenderer.material = grapplingHookLineRendererMaterial;


            if (addHookToRopeEnd)
            {
                // Registered only when both hookPrefab and a pooler exist. The pool receives
                // hookItem.prefab, not hookPrefab.
                if (hookPrefab && pooler)
                {

                    ConstructPoolItem(hookItem.name, hookItem.prefab, hookItem.parent, hookItem.amount, hookItem.expandable);
                }
            }
        }

        /// <summary>
        /// Save bash ability arrow in the object pool for later use.
        /// </summary>
        void ConfigureBashAbility()
        {

            if (!allowBashAbility || !pooler) return;

            // This registers the arrow pool item that Update fetches, with no check on
            // arrowItem.prefab.
            ConstructPoolItem(arrowItem.name, arrowItem.prefab, arrowItem.parent, arrowItem.amount, arrowItem.expandable);
        }


        /// <summary>
        /// Starts at 1. It is protected and not serialized, so this initializer is its only
        /// starting value.
        /// </summary>
        [HideInInspector]
        protected float heightMarginSign = 1f;
    }
}
