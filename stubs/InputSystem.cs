// Stand-in for Unity's Input System package: keyboard actions only. The host is the keyboard: it presses and
// releases key paths such as "<Keyboard>/space" with InputSystem.Press and InputSystem.Release.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        // Key path by part: "" for a button, "Up", "Down", "Left" and "Right" for a 2D vector.
        readonly Dictionary<string, string> bindings = new Dictionary<string, string>();
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (binding != null) bindings[""] = binding;
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable()
        {
            if (!enabled) InputSystem.enabledActions.Add(this);
            enabled = true;
        }

        public void Disable()
        {
            InputSystem.enabledActions.Remove(this);
            enabled = false;
        }

        // The 2D vector of the held keys, normalized as a digital composite is.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            float Held(string part) => enabled && bindings.TryGetValue(part, out var path) && InputSystem.pressed.Contains(path) ? 1f : 0f;
            return (TValue)(object)new Vector2(Held("Right") - Held("Left"), Held("Up") - Held("Down")).normalized;
        }

        internal bool IsBoundTo(string path) => bindings.ContainsValue(path);
        internal void Perform() => performed?.Invoke(new CallbackContext());

        public struct CallbackContext { }

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) => this.action = action;
            public CompositeSyntax With(string name, string binding)
            {
                action.bindings[name] = binding;
                return this;
            }
        }
    }

    public static class InputSystem
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        // A key goes down: every enabled action bound to it is performed.
        public static void Press(string path)
        {
            if (!pressed.Add(path)) return;
            foreach (var action in enabledActions.Where(a => a.IsBoundTo(path)).ToArray()) action.Perform();
        }

        public static void Release(string path) => pressed.Remove(path);
    }
}
