// Stands in for UnityEngine.Android.Permission: the system asks the player, who allows; an allowed permission stays allowed.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public struct Permission
    {
        private static readonly HashSet<string> authorized = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission)
        {
            return authorized.Contains(permission);
        }

        public static void RequestUserPermission(string permission)
        {
            Debug.Log("申请权限：" + permission);
            authorized.Add(permission);
        }
    }
}
