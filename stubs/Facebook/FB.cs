// Stand-in of the Facebook SDK (a sign-in service that can't be had here), not the SDK itself:
// Init, login and link sharing answer at once and print what would be posted. Members marked
// "stand-in only" let a test make the next login or share fail.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    /// <summary>Stand-in only: the answer of a login or a share.</summary>
    public class Result : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        internal static void Set(AccessToken token)
        {
            CurrentAccessToken = token;
        }
    }

    public static class FB
    {
        private static HideUnityDelegate hideUnity;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Stand-in only: the next login fails.</summary>
        public static bool FailNextLogin;

        /// <summary>Stand-in only: the answer of the next share, instead of a posted one.</summary>
        public static IShareResult NextShareResult;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            hideUnity = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[facebook] app activated");
        }

        public static void LogOut()
        {
            AccessToken.Set(null);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Dialog(() =>
            {
                bool fail = FailNextLogin;
                FailNextLogin = false;
                if (!fail) AccessToken.Set(new AccessToken());
                Console.WriteLine("[facebook] login " + (fail ? "failed" : "as " + string.Join(", ", permissions)));
                callback(new Result { Error = fail ? "login failed" : null, RawResult = fail ? null : "{\"logged_in\":true}" });
            });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Dialog(() =>
            {
                IShareResult result = NextShareResult ?? new Result { RawResult = "{\"postId\":\"" + Guid.NewGuid().ToString("N") + "\"}" };
                NextShareResult = null;
                Console.WriteLine("[facebook] share " + contentURL + "\n  " + contentTitle + "\n  " + contentDescription);
                callback(result);
            });
        }

        /// <summary>The game is hidden while the dialog covers it.</summary>
        private static void Dialog(Action dialog)
        {
            if (hideUnity != null) hideUnity(false);
            dialog();
            if (hideUnity != null) hideUnity(true);
        }
    }
}
