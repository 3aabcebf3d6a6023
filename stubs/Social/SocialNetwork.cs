// Stand-in for the social sign-in SDK (the Facebook sign-in and sharing the game links accounts with): plain, the player's answer is a switch.
using System;

namespace SocialSignIn
{
    /// <summary>
    /// Sign-in and score publishing. Accepts is the player's answer to the network's dialogs:
    /// true signs in / publishes, false cancels. Answers come at once.
    /// </summary>
    public static class SocialNetwork
    {
        public static bool Accepts = true;
        /// <summary>The account id the sign-in gives.</summary>
        public static string UserId = "social-user-1";
        public static bool IsLoggedIn { get; private set; }

        public static void Reset()
        {
            Accepts = true;
            UserId = "social-user-1";
            IsLoggedIn = false;
        }

        /// <summary>Answers (userId, null) when signed in, (null, error) when the player cancels.</summary>
        public static void LogIn(Action<string, string> onDone)
        {
            IsLoggedIn = Accepts;
            if (Accepts)
                onDone(UserId, null);
            else
                onDone(null, "Sign-in cancelled");
        }

        /// <summary>Answers (published, error): false with no error when the player declines.</summary>
        public static void PublishScore(int score, int crystals, Action<bool, string> onDone)
        {
            if (!IsLoggedIn)
            {
                onDone(false, "Not signed in");
                return;
            }
            onDone(Accepts, null);
        }
    }
}
