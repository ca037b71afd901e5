// A plain stand-in for Unity's Input System and TextMeshPro, not them: stand-in devices whose
// controls a host sets by binding path, and actions that read them at the start of each frame.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>One control of a stand-in keyboard, mouse or gamepad, or a legacy axis, named by its path.</summary>
    public class InputControl
    {
        internal Vector2 pending;
        internal Vector2 current;
        internal Vector2 previous;

        internal virtual object Value => current;
        internal bool Pressed => IsOn(current);
        internal bool WasPressed => Pressed && !IsOn(previous);
        internal bool WasReleased => !Pressed && IsOn(previous);

        /// <summary>Whether a value of this control counts as pressed.</summary>
        internal virtual bool IsOn(Vector2 value) => value != Vector2.zero;
    }

    /// <summary>The stand-in devices: a host sets controls by path; each frame starts by reading them.</summary>
    public static class InputSystem
    {
        private static readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>();
        private static readonly List<InputAction> actions = new List<InputAction>();

        /// <summary>Sticks, the mouse position and legacy axes hold a value; every other path is a button.</summary>
        internal static InputControl Control(string path)
        {
            if (!controls.TryGetValue(path, out InputControl control))
            {
                bool button = path.StartsWith("<") && !path.EndsWith("Stick") && !path.EndsWith("/position");
                control = button ? new ButtonControl() : new InputControl();
                controls[path] = control;
            }
            return control;
        }

        /// <summary>Sets a control's value; it is read at the start of the next frame.</summary>
        public static void Set(string path, Vector2 value) => Control(path).pending = value;

        public static void Set(string path, float value) => Set(path, new Vector2(value, 0));

        internal static void Enable(InputAction action)
        {
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }

        internal static void Disable(InputAction action) => actions.Remove(action);

        internal static void Reset()
        {
            controls.Clear();
            actions.Clear();
        }

        internal static void Update()
        {
            foreach (InputControl control in controls.Values)
            {
                control.previous = control.current;
                control.current = control.pending;
            }
            foreach (InputAction action in actions.ToArray())
            {
                action.Process();
            }
        }
    }

    public class InputAction
    {
        private readonly InputControl control;

        public InputAction(string name = null, string binding = null)
        {
            control = InputSystem.Control(binding);
        }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => InputSystem.Enable(this);

        public void Disable() => InputSystem.Disable(this);

        /// <summary>A press or a new non-zero value raises performed; a release or a return to zero raises canceled.</summary>
        internal void Process()
        {
            bool changed = control is ButtonControl ? control.WasPressed || control.WasReleased : control.current != control.previous;
            if (changed)
            {
                (control.Pressed ? performed : canceled)?.Invoke(new CallbackContext(this));
            }
        }

        public T ReadValue<T>() where T : struct => (T)control.Value;
        public bool IsPressed() => control.Pressed;
        public bool WasPressedThisFrame() => control.WasPressed;
        public bool WasReleasedThisFrame() => control.WasReleased;

        public struct CallbackContext
        {
            private readonly InputAction action;

            internal CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public InputControl control => action.control;

            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        internal override object Value => current.x;
        internal override bool IsOn(Vector2 value) => value.x > 0.5f;

        public bool wasPressedThisFrame => WasPressed;
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>Stand-in for the UI input module; the scripts only name its namespace.</summary>
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
    }
}
