/*
 * Turns the generated GenericPlayerInput action map into plain properties that gameplay code polls
 * each frame. Sprint, crouch, slide, push/pull, wall climb, jetpack and dash hold states are set
 * true by their performed callback and false by canceled. They therefore change only when the
 * input system raises events. Movement, jump, fly, grapple, bash and the dash press are instead
 * sampled every frame in Update. A dash press also calls DashOnInit on the player's
 * GameplayMechanics directly. The action map is enabled in Awake and stays on until OnDestroy.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace GameplayMechanicsPack
{
    public class InputManager : MonoBehaviour
    {

        /// <summary>
        /// Overwritten every frame from the Movement action and exposed only through the two
        /// getters.
        /// </summary>
        [HideInInspector]
        private float horizontalInput;
        [HideInInspector]
        private float verticalInput;

        /*Jump Inputs*/
        [field: HideInInspector]
        public bool JumpInputPressed { get; set; }
        [field: HideInInspector]
        public bool JumpInputHold { get; set; }


        /*Gameplay Controls */
        [field: HideInInspector]
        public bool SprintInputHold { get; private set; }
        [field: HideInInspector]
        public bool CrouchInputHold { get; private set; }
        [field: HideInInspector]
        public bool SlideInputHold { get; private set; }
        [field: HideInInspector]
        public bool PushAndPullInputHold { get; private set; }
        /// <summary>
        /// Unlike most hold flags its setter is public, but the next WallClimb performed or
        /// canceled event overwrites any outside change.
        /// </summary>
        [field: HideInInspector]
        public bool WallClimpingInputHold { get; set; }
        [field: HideInInspector]
        public bool FlyInputHold { get; private set; }
        /// <summary>
        /// True only for the frame the Fly action was released.
        /// </summary>
        [field: HideInInspector]
        public bool FlyInputReleased { get; private set; }
        [field: HideInInspector]
        public bool JetpackInputHold { get; private set; }
        [field: HideInInspector]
        public bool DashInputHold { get; set; }
        /// <summary>
        /// Polled every frame, separately from DashInputHold, which follows the Dash events.
        /// </summary>
        [field: HideInInspector]
        public bool DashInputPressed { get; set; }
        /// <summary>
        /// Within this class it is only ever set to true, in Fire_performed.
        /// </summary>
        [field: HideInInspector]
        public bool FireInputHold { get; set; }
        [field: HideInInspector]
        public bool GrappleInputPressed { get; set; }
        [field: HideInInspector]
        public bool GrappleInputHold { get; set; }
        [field: HideInInspector]
        public bool GrappleInputReleased { get; set; }
        [field: HideInInspector]
        public bool BashAimHold { get; set; }
        [field: HideInInspector]
        public bool BashShootPressed { get; set; }

        /*Private variables*/
        [HideInInspector]
        private GenericPlayerInput genericPlayerInput;
        [HideInInspector]
        private GameplayMechanics gameplayMechanics;


        private void Awake()
        {
            // Needs an object tagged Player when Awake runs. FindGameObjectWithTag returns null
            // otherwise, and the GetComponent call then throws.
            gameplayMechanics = GameObject.FindGameObjectWithTag("Player").GetComponent<GameplayMechanics>();
            genericPlayerInput = new GenericPlayerInput();

            if (genericPlayerInput != null)
            {
                // Enabling the whole Gameplay map serves both the event callbacks below and the
                // per-frame reads in Update.
                genericPlayerInput.Gameplay.Enable();

                // Each action pairs canceled with performed, so its bool follows whether the input
                // is currently held.
                genericPlayerInput.Gameplay.Sprint.canceled += Sprint_canceled;
                genericPlayerInput.Gameplay.Sprint.performed += Sprint_performed;

                genericPlayerInput.Gameplay.Crouch.canceled += Crouch_canceled;
                genericPlayerInput.Gameplay.Crouch.performed += Crouch_performed;

                genericPlayerInput.Gameplay.Slide.canceled += Slide_canceled;
                genericPlayerInput.Gameplay.Slide.performed += Slide_performed;

                genericPlayerInput.Gameplay.PushAndPull.canceled += PushAndPull_canceled;
                genericPlayerInput.Gameplay.PushAndPull.performed += PushAndPull_performed;

                genericPlayerInput.Gameplay.WallClimb.canceled += WallClimb_canceled;
                genericPlayerInput.Gameplay.WallClimb.performed += WallClimb_performed;

                genericPlayerInput.Gameplay.Jetpack.canceled += Jetpack_canceled;
                genericPlayerInput.Gameplay.Jetpack.performed += Jetpack_performed;

                genericPlayerInput.Gameplay.Dash.canceled += Dash_canceled;
                genericPlayerInput.Gameplay.Dash.performed += Dash_performed;

                // Fire has no canceled handler, so nothing here resets FireInputHold on release.
                genericPlayerInput.Gameplay.Fire.performed += Fire_performed;
            }

        }

        private void OnDestroy()
        {
            // The actions were enabled in Awake; turning them off here stops their callbacks
            // reaching this destroyed manager.
            genericPlayerInput.Gameplay.Disable();
        }

        private void Dash_canceled(InputAction.CallbackContext obj)
        {
            DashInputHold = false;
        }

        private void Dash_performed(InputAction.CallbackContext obj)
        {
            // obj.control is the control that triggered the action. Only button controls go on to
            // the checks below.
            var inputType = obj.control;
            if (inputType is not null)
            {
                if (inputType is ButtonControl button)
                {
                    // Only a performed event raised in the same frame the button went down calls
                    // DashOnInit and sets the hold flag.
                    if (button.wasPressedThisFrame)
                    {

                        // DashOnInit runs before DashInputHold becomes true, and it is skipped if
                        // the GameplayMechanics lookup failed.
                        if (gameplayMechanics)
                        {
                            gameplayMechanics.DashOnInit();
                        }
                        DashInputHold = true;
                    }


                }
            }
        }

        private void Fire_performed(InputAction.CallbackContext obj)
        {
            var inputType = obj.control;
            if (inputType is not null)
            {
                obj.ReadValue<float>();
                if (inputType is ButtonControl button)
                {
                    if (button.wasPressedThisFrame)
                    {

                        FireInputHold = true;
                    }


                }
            }
        }

        private void Jetpack_performed(InputAction.CallbackContext obj)
        {
            JetpackInputHold = true;
        }

        private void Jetpack_canceled(InputAction.CallbackContext obj)
        {
            JetpackInputHold = false;
        }

        private void WallClimb_performed(InputAction.CallbackContext obj)
        {
            WallClimpingInputHold = true;
        }

        private void WallClimb_canceled(InputAction.CallbackContext obj)
        {
            WallClimpingInputHold = false;
        }

        private void PushAndPull_performed(InputAction.CallbackContext obj)
        {
            PushAndPullInputHold = true;
        }

        private void PushAndPull_canceled(InputAction.CallbackContext obj)
        {
            PushAndPullInputHold = false;
        }

        private void Slide_performed(InputAction.CallbackContext obj)
        {

            SlideInputHold = true;

        }

        private void Slide_canceled(InputAction.CallbackContext obj)
        {
            SlideInputHold = false;
        }

        private void Crouch_performed(InputAction.CallbackContext obj)
        {

            CrouchInputHold = true;
        }

        private void Crouch_canceled(InputAction.CallbackContext obj)
        {
            CrouchInputHold = false;
        }

        private void Sprint_performed(InputAction.CallbackContext obj)
        {

            SprintInputHold = true;

        }

        private void Sprint_canceled(InputAction.CallbackContext obj)
        {
            SprintInputHold = false;

        }

        /// <summary>
        /// Both getters return the values read in the most recent Update. Another script's Update
        /// may run before or after this one in a frame, so it can see this frame's values or the
        /// previous frame's.
        /// </summary>
        public float GetHorizontalInput()
        {
            return horizontalInput;
        }
        public float GetVerticalInput()
        {
            return verticalInput;
        }


        private void Update()
        {

            horizontalInput = genericPlayerInput.Gameplay.Movement.ReadValue<Vector2>().x;
            verticalInput = genericPlayerInput.Gameplay.Movement.ReadValue<Vector2>().y;

            // Press and hold come from two separate actions: JumpPress gives a one-frame edge and
            // JumpHold a continuous state.
            JumpInputPressed = genericPlayerInput.Gameplay.JumpPress.WasPressedThisFrame();
            JumpInputHold = genericPlayerInput.Gameplay.JumpHold.IsPressed();


            FlyInputHold = genericPlayerInput.Gameplay.Fly.IsPressed();
            FlyInputReleased = genericPlayerInput.Gameplay.Fly.WasReleasedThisFrame();

            // The GrapplePressed action supplies both the press and release edges, while
            // GrappleHold is a separate action for the held state.
            GrappleInputPressed = genericPlayerInput.Gameplay.GrapplePressed.WasPressedThisFrame();
            GrappleInputReleased = genericPlayerInput.Gameplay.GrapplePressed.WasReleasedThisFrame();
            GrappleInputHold = genericPlayerInput.Gameplay.GrappleHold.IsPressed();

            BashAimHold = genericPlayerInput.Gameplay.BashAim.IsPressed();
            BashShootPressed = genericPlayerInput.Gameplay.BashShoot.WasPressedThisFrame();

            // Reads the same Dash action whose events drive DashInputHold, but as a one-frame
            // press edge.
            DashInputPressed = genericPlayerInput.Gameplay.Dash.WasPressedThisFrame();

        }

    }
}
