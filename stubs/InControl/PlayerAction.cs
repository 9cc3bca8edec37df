// Stand-in for InControl's PlayerAction: a named action with default and current bindings, whose state is read from UnityEngine.Input once per frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public class PlayerAction
    {
        /// <summary>A value above this counts as pressed.</summary>
        private const float StateThreshold = 0.5f;

        private readonly List<BindingSource> defaultBindings = new List<BindingSource>();
        private readonly List<BindingSource> bindings = new List<BindingSource>();
        private readonly ReadOnlyCollection<BindingSource> readOnlyBindings;

        private int lastUpdateFrame = int.MinValue;
        private float value;
        private bool thisState;
        private bool lastState;
        private bool suppressed;

        public string Name { get; private set; }
        internal PlayerActionSet Owner { get; private set; }

        /// <summary>Options for ListenForBinding; when null the owner set's options apply.</summary>
        public BindingListenOptions ListenOptions { get; set; }

        /// <summary>The current bindings, in the order they were added.</summary>
        public ReadOnlyCollection<BindingSource> Bindings { get { return readOnlyBindings; } }

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            readOnlyBindings = bindings.AsReadOnly();
        }

        // ---- bindings ----

        public void AddDefaultBinding(Key key) { AddDefaultBinding(new KeyBindingSource(key)); }
        public void AddDefaultBinding(Mouse control) { AddDefaultBinding(new MouseBindingSource(control)); }
        public void AddDefaultBinding(InputControlType control) { AddDefaultBinding(new DeviceBindingSource(control)); }

        /// <summary>Adds the binding to the defaults (kept for ResetBindings) and to the current bindings.</summary>
        public void AddDefaultBinding(BindingSource binding)
        {
            if (binding == null) throw new ArgumentNullException("binding");
            if (!defaultBindings.Contains(binding)) defaultBindings.Add(binding);
            AddBinding(binding);
        }

        /// <summary>Adds the binding at the end; false when the action already has it.</summary>
        public bool AddBinding(BindingSource binding)
        {
            if (binding == null) throw new ArgumentNullException("binding");
            if (bindings.Contains(binding)) return false;
            bindings.Add(binding);
            return true;
        }

        /// <summary>Puts the binding at the index as given, even if the action already has it elsewhere.</summary>
        public void InsertBindingAt(int index, BindingSource binding)
        {
            if (binding == null) throw new ArgumentNullException("binding");
            bindings.Insert(index, binding);
        }

        /// <summary>Removes every binding equal to the given one; false when there was none.</summary>
        public bool RemoveBinding(BindingSource binding)
        {
            return bindings.RemoveAll(b => b == binding) > 0;
        }

        public void RemoveBindingAt(int index)
        {
            bindings.RemoveAt(index);
        }

        public void ClearBindings()
        {
            bindings.Clear();
        }

        /// <summary>Replaces the current bindings with the defaults.</summary>
        public void ResetBindings()
        {
            bindings.Clear();
            bindings.AddRange(defaultBindings);
        }

        internal bool HasBinding(BindingSource binding)
        {
            return bindings.Contains(binding);
        }

        /// <summary>Removes the oldest bindings of the type until at most keep of them are left.</summary>
        internal void TrimBindingsOfType(BindingSourceType type, int keep)
        {
            int count = bindings.FindAll(b => b.BindingSourceType == type).Count;
            for (int i = 0; i < bindings.Count && count > keep;)
            {
                if (bindings[i].BindingSourceType == type) { bindings.RemoveAt(i); count--; }
                else i++;
            }
        }

        // ---- listening ----

        /// <summary>Waits for the next key (or mouse button, per the options) pressed after this frame and binds it; see PlayerActionSet.</summary>
        public void ListenForBinding()
        {
            Owner.StartListening(this);
        }

        public void StopListeningForBinding()
        {
            Owner.StopListening(this);
        }

        public bool IsListeningForBinding { get { return Owner.ListeningAction == this; } }

        // ---- state ----

        public float Value { get { Owner.Update(); return suppressed ? 0f : value; } }
        public bool IsPressed { get { Owner.Update(); return !suppressed && thisState; } }
        public bool WasPressed { get { Owner.Update(); return !suppressed && thisState && !lastState; } }
        public bool WasReleased { get { Owner.Update(); return !suppressed && !thisState && lastState; } }

        /// <summary>
        /// Reads the bindings for this frame. Last frame's state is the stored one when the action was
        /// updated in the previous frame, otherwise it is judged from this frame's Input (held and not
        /// just pressed, or just released). While suppressed (its set listens for a binding) the action
        /// reads as idle but keeps tracking its inputs.
        /// </summary>
        internal void UpdateState(int frame, bool suppress)
        {
            if (frame == lastUpdateFrame) return;
            bool consecutive = lastUpdateFrame == frame - 1;
            bool previous = false;
            if (consecutive)
            {
                previous = thisState;
            }
            else
            {
                foreach (BindingSource binding in bindings)
                {
                    if (binding.WasHeldLastFrame()) { previous = true; break; }
                }
            }
            float newValue = 0f;
            foreach (BindingSource binding in bindings)
            {
                newValue = Mathf.Max(newValue, binding.GetValue());
            }
            lastUpdateFrame = frame;
            value = newValue;
            lastState = previous;
            thisState = newValue > StateThreshold;
            suppressed = suppress;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
