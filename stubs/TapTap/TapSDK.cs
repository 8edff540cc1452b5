// Stands in for TapTap's sign-in and anti-addiction SDK: the account is a local user id kept in a file under persistentDataPath, the player is an adult so the check passes.
using System;
using System.IO;
using UnityEngine;

namespace TapTap.Common
{
    public class TapConfig
    {
        public string clientId;
    }
}

namespace TapTap.Bootstrap
{
    using TapTap.Common;

    public static class TapBootstrap
    {
        private static TapConfig config;

        public static void Init(TapConfig tapConfig)
        {
            config = tapConfig;
        }

        /**已登录的用户id，未登录为null*/
        public static string GetCurrentUserId()
        {
            return File.Exists(userPath()) ? File.ReadAllText(userPath()) : null;
        }

        public static void Login(Action<string> onSuccess)
        {
            string userId = Guid.NewGuid().ToString("N");
            File.WriteAllText(userPath(), userId);
            onSuccess(userId);
        }

        private static string userPath()
        {
            return Path.Combine(Application.persistentDataPath, "taptap_" + config.clientId + ".user");
        }
    }
}

namespace TapTap.AntiAddiction
{
    public static class AntiAddictionKit
    {
        public const int LoginSuccess = 500;
        private static Action<int, string> listener;

        public static void Init(string gameIdentifier, bool useTimeLimit, bool usePaymentLimit, bool showSwitchAccount, Action<int, string> callback)
        {
            listener = callback;
        }

        /**实名认证：本地账号为成年人，直接通过*/
        public static void Startup(string userIdentifier)
        {
            listener(LoginSuccess, userIdentifier);
        }
    }
}
