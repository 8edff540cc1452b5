/*
 * Static wrappers around the TapTap SDK for initialization, login state, login and anti-addiction
 * setup. Results come back through the UnityAction callbacks passed in. onListenRenzheng runs
 * onSuccess only for the LoginSuccess code and ignores every other code. checkLogin reports the
 * user as logged in when the current user id is not null.
 */
using TapTap.AntiAddiction;
using TapTap.Bootstrap;
using TapTap.Common;
using UnityEngine.Events;

/**TapTap登录和防沉迷*/
public class TaptapTool
{
    public static void init(string clientId, string clientToken, string serverUrl)
    {
        TapBootstrap.Init(new TapConfig() { clientId = clientId });
    }

    /**防沉迷认证回调，认证通过时执行onSuccess*/
    public static void onListenRenzheng(string clientId, bool useTimeLimit, bool usePaymentLimit, bool showSwitchAccount, UnityAction onSuccess)
    {
        AntiAddictionKit.Init(clientId, useTimeLimit, usePaymentLimit, showSwitchAccount, (code, msg) =>
        {
            if (code == AntiAddictionKit.LoginSuccess)
            {
                onSuccess();
            }
        });
    }

    public static void checkLogin(UnityAction<bool, string> callback)
    {
        string userIdentifier = TapBootstrap.GetCurrentUserId();
        callback(userIdentifier != null, userIdentifier);
    }

    public static void login(UnityAction<string> callback)
    {
        TapBootstrap.Login(userIdentifier => callback(userIdentifier));
    }

    /**实名认证*/
    public static void renzheng(string userIdentifier)
    {
        AntiAddictionKit.Startup(userIdentifier);
    }
}
