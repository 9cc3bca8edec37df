// Stands in for Steamworks.NET's Callback<T>: keeps a registered handler; Dispatch delivers data to every live one.
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> registered = new List<Callback<T>>();

        readonly DispatchDelegate func;

        Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            registered.Add(callback);
            return callback;
        }

        // The host's part: raise the event (for example the overlay opening) to every registered handler.
        public static void Dispatch(T param)
        {
            foreach (var callback in registered.ToArray())
                callback.func?.Invoke(param);
        }
    }
}
