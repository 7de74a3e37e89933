// Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms: the interfaces a social platform implements.
// With no platform activated, the local user's sign-in fails (no account on this machine).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also has authenticated, friends, underage and LoadFriends, and its IScore
    /// has more than value and userID. Code that uses those members won't compile against this
    /// stub.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        string userID { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform sActive;

        public static ISocialPlatform Active
        {
            get { return sActive ?? (sActive = new SignedOutPlatform()); }
            set { sActive = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIDs, callback);
        }

        /// <summary>The platform before any is activated: nobody signs in, nothing loads.</summary>
        private sealed class SignedOutPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public Texture2D image { get { return null; } }
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
            public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
        }
    }
}
