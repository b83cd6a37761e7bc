// Stand-in for the Steam client and its Steamworks.NET binding: the client entry points, the ids and
// handles, and the callback queue that RunCallbacks empties. Written from the game's call sites.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal struct Pending
        {
            public object Data;
            public SteamAPICall_t Call;
        }

        internal static readonly List<Pending> Queue = new List<Pending>();
        internal static readonly List<IDispatch> Handlers = new List<IDispatch>();
        static ulong nextCall = 1;

        public static bool Init()
        {
            return true;
        }

        /// <summary>
        /// Hands what was queued before this call to the registered handlers, in queue order:
        /// callbacks to every Callback of their type, call results to the CallResult set on their
        /// handle. What the handlers queue meanwhile waits for the next call.
        /// </summary>
        public static void RunCallbacks()
        {
            Pending[] batch = Queue.ToArray();
            Queue.Clear();
            foreach (Pending p in batch)
            {
                foreach (IDispatch h in Handlers.ToArray())
                {
                    h.Dispatch(p.Data, p.Call);
                }
            }
        }

        /// <summary>For tests: forgets stats, achievements, lobbies, queued and registered callbacks.</summary>
        public static void Reset()
        {
            Queue.Clear();
            Handlers.Clear();
            nextCall = 1;
            SteamUserStats.Stats.Clear();
            SteamUserStats.Achievements.Clear();
            SteamMatchmaking.Lobbies.Clear();
        }

        internal static SteamAPICall_t NewCall()
        {
            return new SteamAPICall_t(nextCall++);
        }

        internal static void QueueCallback(object data)
        {
            Queue.Add(new Pending { Data = data, Call = SteamAPICall_t.Invalid });
        }

        internal static void QueueCallResult(object data, SteamAPICall_t call)
        {
            Queue.Add(new Pending { Data = data, Call = call });
        }
    }

    internal interface IDispatch
    {
        System.Delegate Handler { get; }
        void Dispatch(object data, SteamAPICall_t call);
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public static readonly CSteamID Nil = new CSteamID(0);

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public override string ToString() { return m_SteamID.ToString(); }
        public override bool Equals(object other) { return other is CSteamID && ((CSteamID)other).m_SteamID == m_SteamID; }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
        public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
    }

    /// <summary>Handle of an asynchronous call; its result arrives through a CallResult set on it.</summary>
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;

        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }

        public override string ToString() { return m_SteamAPICall.ToString(); }
        public override bool Equals(object other) { return other is SteamAPICall_t && ((SteamAPICall_t)other).m_SteamAPICall == m_SteamAPICall; }
        public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
        public static bool operator ==(SteamAPICall_t a, SteamAPICall_t b) { return a.m_SteamAPICall == b.m_SteamAPICall; }
        public static bool operator !=(SteamAPICall_t a, SteamAPICall_t b) { return a.m_SteamAPICall != b.m_SteamAPICall; }
    }

    public enum ELobbyType
    {
        k_ELobbyTypeFriendsOnly = 1
    }

    public enum EChatEntryType
    {
        k_EChatEntryTypeChatMsg = 1
    }

    public enum EResult
    {
        k_EResultOK = 1
    }
}
