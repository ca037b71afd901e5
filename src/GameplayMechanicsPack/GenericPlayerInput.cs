/*
 * Holds the kit's sixteen input actions in one Gameplay map, each built with a single fixed
 * binding path, and turns them on or off together. The demo's Controls table writes to these same
 * paths, which is how its names reach the game.
 */
using UnityEngine.InputSystem;

namespace GameplayMechanicsPack
{
    /// <summary>
    /// The kit's input actions: one Gameplay map whose actions are each bound to one control.
    /// </summary>
    public class GenericPlayerInput
    {
        public GameplayActions Gameplay { get; } = new GameplayActions();

        public class GameplayActions
        {
            public InputAction Movement { get; } = new InputAction("Movement", "<Gamepad>/leftStick");
            /// <summary>
            /// JumpPress and JumpHold read the same space key, so one press reaches both;
            /// GrapplePressed and GrappleHold share the right mouse button the same way.
            /// </summary>
            public InputAction JumpPress { get; } = new InputAction("JumpPress", "<Keyboard>/space");
            public InputAction JumpHold { get; } = new InputAction("JumpHold", "<Keyboard>/space");
            public InputAction Sprint { get; } = new InputAction("Sprint", "<Keyboard>/leftShift");
            public InputAction Crouch { get; } = new InputAction("Crouch", "<Keyboard>/c");
            public InputAction Slide { get; } = new InputAction("Slide", "<Keyboard>/x");
            public InputAction PushAndPull { get; } = new InputAction("PushAndPull", "<Keyboard>/e");
            public InputAction WallClimb { get; } = new InputAction("WallClimb", "<Keyboard>/w");
            public InputAction Fly { get; } = new InputAction("Fly", "<Keyboard>/f");
            public InputAction Jetpack { get; } = new InputAction("Jetpack", "<Keyboard>/j");
            public InputAction Dash { get; } = new InputAction("Dash", "<Keyboard>/leftCtrl");
            public InputAction Fire { get; } = new InputAction("Fire", "<Mouse>/leftButton");
            public InputAction GrapplePressed { get; } = new InputAction("GrapplePressed", "<Mouse>/rightButton");
            public InputAction GrappleHold { get; } = new InputAction("GrappleHold", "<Mouse>/rightButton");
            public InputAction BashAim { get; } = new InputAction("BashAim", "<Keyboard>/b");
            public InputAction BashShoot { get; } = new InputAction("BashShoot", "<Keyboard>/n");

            /// <summary>
            /// A fresh array is built on every access. An action added above but left out of this
            /// list is never enabled or disabled by Enable and Disable.
            /// </summary>
            private InputAction[] Actions => new[] { Movement, JumpPress, JumpHold, Sprint, Crouch, Slide, PushAndPull,
                WallClimb, Fly, Jetpack, Dash, Fire, GrapplePressed, GrappleHold, BashAim, BashShoot };

            /// <summary>
            /// Actions report nothing until this has run.
            /// </summary>
            public void Enable()
            {
                foreach (InputAction action in Actions)
                {
                    action.Enable();
                }
            }

            public void Disable()
            {
                foreach (InputAction action in Actions)
                {
                    action.Disable();
                }
            }
        }
    }
}
