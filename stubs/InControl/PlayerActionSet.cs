// Stand-in for InControl's PlayerActionSet: owns named actions, updates them once per frame, listens for new bindings, saves/loads bindings as text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        /// <summary>First line of the text that Save writes and Load reads.</summary>
        private const string SaveHeader = "PlayerActionSet bindings 1";

        private readonly List<PlayerAction> actions = new List<PlayerAction>();
        private readonly ReadOnlyCollection<PlayerAction> readOnlyActions;
        private int lastUpdateFrame = int.MinValue;
        private int listenStartFrame;

        /// <summary>Listen options for actions whose own ListenOptions is null.</summary>
        public BindingListenOptions ListenOptions { get; set; }

        public ReadOnlyCollection<PlayerAction> Actions { get { return readOnlyActions; } }

        /// <summary>The action listening for a binding, or null.</summary>
        internal PlayerAction ListeningAction { get; private set; }

        protected PlayerActionSet()
        {
            readOnlyActions = actions.AsReadOnly();
            ListenOptions = new BindingListenOptions();
        }

        /// <summary>Makes an action; names are unique within the set, since saved bindings refer to actions by name.</summary>
        protected PlayerAction CreatePlayerAction(string name)
        {
            if (FindAction(name) != null) throw new InvalidOperationException("The set already has an action named '" + name + "'.");
            PlayerAction action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        private PlayerAction FindAction(string name)
        {
            foreach (PlayerAction action in actions)
            {
                if (action.Name == name) return action;
            }
            return null;
        }

        /// <summary>Gives every action its default bindings back.</summary>
        public void Reset()
        {
            foreach (PlayerAction action in actions) action.ResetBindings();
        }

        // ---- per-frame update ----

        /// <summary>
        /// Runs at most once per frame (Time.frameCount), on the first read of any action of the set:
        /// updates every action, then, while an action listens, looks for a newly pressed input.
        /// </summary>
        internal void Update()
        {
            int frame = Time.frameCount;
            if (frame == lastUpdateFrame) return;
            lastUpdateFrame = frame;
            bool listening = ListeningAction != null;
            foreach (PlayerAction action in actions) action.UpdateState(frame, listening);
            if (listening) UpdateListening(frame);
        }

        // ---- listening for a binding ----

        internal void StartListening(PlayerAction action)
        {
            ListeningAction = action;
            listenStartFrame = Time.frameCount;
        }

        internal void StopListening(PlayerAction action)
        {
            if (ListeningAction == action) ListeningAction = null;
        }

        /// <summary>
        /// Inputs pressed in the frame listening started are ignored. A found binding goes to
        /// OnBindingFound; if that returns true it is added unless the action already has it or,
        /// without AllowDuplicateBindingsPerSet, another action of the set has it (then listening goes
        /// on). Adding removes it from other actions with UnsetDuplicateBindingsOnSet, trims the type
        /// to MaxAllowedBindingsPerType, stops listening and calls OnBindingAdded.
        /// </summary>
        private void UpdateListening(int frame)
        {
            if (frame <= listenStartFrame) return;
            PlayerAction action = ListeningAction;
            BindingListenOptions options = action.ListenOptions ?? ListenOptions ?? new BindingListenOptions();
            BindingSource found = DetectBinding(options);
            if (found == null) return;
            if (options.OnBindingFound != null && !options.OnBindingFound(action, found)) return;
            if (action.HasBinding(found)) return;
            if (!options.AllowDuplicateBindingsPerSet)
            {
                foreach (PlayerAction other in actions)
                {
                    if (other != action && other.HasBinding(found)) return;
                }
            }
            if (options.UnsetDuplicateBindingsOnSet)
            {
                foreach (PlayerAction other in actions)
                {
                    if (other != action) other.RemoveBinding(found);
                }
            }
            if (options.MaxAllowedBindingsPerType > 0)
            {
                action.TrimBindingsOfType(found.BindingSourceType, (int)options.MaxAllowedBindingsPerType - 1);
            }
            action.AddBinding(found);
            StopListening(action);
            if (options.OnBindingAdded != null) options.OnBindingAdded(action, found);
        }

        /// <summary>The key (or mouse button) that went down this frame, or null. No gamepad is attached, so no device control is found.</summary>
        private static BindingSource DetectBinding(BindingListenOptions options)
        {
            foreach (Key key in KeyInfo.ListenOrder)
            {
                if (KeyInfo.IsGenericModifier(key) || !KeyInfo.AnyDown(key)) continue;
                return new KeyBindingSource(options.IncludeModifiersAsFirstClassKeys ? key : KeyInfo.GenericModifier(key));
            }
            if (options.IncludeMouseButtons)
            {
                for (Mouse button = Mouse.LeftButton; button <= Mouse.Button7; button++)
                {
                    if (Input.GetMouseButtonDown(MouseBindingSource.ButtonIndex(button))) return new MouseBindingSource(button);
                }
            }
            return null;
        }

        // ---- saving and loading ----

        /// <summary>
        /// The current bindings as text: the line "PlayerActionSet bindings 1", then one line per
        /// action: its name (backslash, tab and line breaks escaped as \\ \t \n \r) followed by one
        /// tab-separated token per binding, "Key:&lt;Key&gt;", "Mouse:&lt;Mouse&gt;" or
        /// "Device:&lt;InputControlType&gt;". Lines end with "\n".
        /// </summary>
        public string Save()
        {
            StringBuilder text = new StringBuilder();
            text.Append(SaveHeader).Append('\n');
            foreach (PlayerAction action in actions)
            {
                text.Append(Escape(action.Name));
                foreach (BindingSource binding in action.Bindings) text.Append('\t').Append(binding.ToToken());
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>
        /// Restores bindings from Save's text: each named action gets exactly the listed bindings
        /// (unknown tokens skipped); actions not named keep theirs, names of no action are ignored.
        /// Text without the header changes nothing.
        /// </summary>
        public void Load(string data)
        {
            if (string.IsNullOrEmpty(data)) return;
            string[] lines = data.Split('\n');
            if (lines[0].TrimEnd('\r') != SaveHeader)
            {
                Debug.Log("InControl: binding data not in the expected format; nothing loaded.");
                return;
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0) continue;
                string[] parts = line.Split('\t');
                PlayerAction action = FindAction(Unescape(parts[0]));
                if (action == null) continue;
                action.ClearBindings();
                for (int j = 1; j < parts.Length; j++)
                {
                    BindingSource binding = BindingSource.FromToken(parts[j]);
                    if (binding != null) action.AddBinding(binding);
                }
            }
        }

        private static string Escape(string name)
        {
            return name.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder name = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    name.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    name.Append(c);
                }
            }
            return name.ToString();
        }
    }
}
