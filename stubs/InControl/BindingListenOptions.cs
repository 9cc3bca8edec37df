// Stand-in for InControl's BindingListenOptions: what listening for a new binding accepts and the callbacks it calls.
using System;

namespace InControl
{
    public class BindingListenOptions
    {
        /// <summary>Left/right modifiers bind as themselves; otherwise as the side-independent modifier (Shift, Control …).</summary>
        public bool IncludeModifiersAsFirstClassKeys = false;

        /// <summary>Mouse buttons are found too, not only keys.</summary>
        public bool IncludeMouseButtons = false;

        /// <summary>A binding that another action of the set has is accepted; otherwise it is rejected and listening goes on.</summary>
        public bool AllowDuplicateBindingsPerSet = false;

        /// <summary>An accepted binding is removed from the set's other actions.</summary>
        public bool UnsetDuplicateBindingsOnSet = false;

        /// <summary>When above 0, the oldest bindings of the found binding's type are removed so that adding it keeps at most this many.</summary>
        public uint MaxAllowedBindingsPerType = 0;

        /// <summary>Called with each found binding; returning false stops it being added (listening goes on unless the callback stops it).</summary>
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;

        /// <summary>Called after a found binding was added to the action; listening has stopped.</summary>
        public Action<PlayerAction, BindingSource> OnBindingAdded;
    }
}
