// Stand-in for the Steam client / Steamworks.NET binding: the callback and call-result registrations.
// Creating them needs no Init; they receive what SteamAPI.RunCallbacks dispatches.
namespace Steamworks
{
    /// <summary>Receives every queued callback of type T.</summary>
    public class Callback<T> : IDispatch
    {
        public delegate void DispatchDelegate(T param);

        DispatchDelegate func;

        /// <summary>
        /// Registers the handler. The same method on the same object registered again (OnEnable
        /// after OnDisable) replaces its earlier registration, so it is called once per callback.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            SteamAPI.Handlers.RemoveAll(h => h is Callback<T> && h.Handler.Equals(func));
            Callback<T> callback = new Callback<T> { func = func };
            SteamAPI.Handlers.Add(callback);
            return callback;
        }

        System.Delegate IDispatch.Handler { get { return func; } }

        void IDispatch.Dispatch(object data, SteamAPICall_t call)
        {
            if (call == SteamAPICall_t.Invalid && data is T)
                func((T)data);
        }
    }

    /// <summary>Receives the one result of type T for the handle last passed to Set.</summary>
    public class CallResult<T> : IDispatch
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate func;
        SteamAPICall_t call = SteamAPICall_t.Invalid;

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            CallResult<T> result = new CallResult<T> { func = func };
            SteamAPI.Handlers.Add(result);
            return result;
        }

        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall;
        }

        System.Delegate IDispatch.Handler { get { return func; } }

        void IDispatch.Dispatch(object data, SteamAPICall_t hAPICall)
        {
            if (hAPICall != SteamAPICall_t.Invalid && hAPICall == call && data is T)
            {
                call = SteamAPICall_t.Invalid;
                func((T)data, false);
            }
        }
    }
}
