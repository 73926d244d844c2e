// Stand-in for the device's Android permission dialog: grants unless POSER_DENY_PERMISSIONS is set.
using System;
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public static class Permission
    {
        private static readonly HashSet<string> granted = new HashSet<string>();

        private static bool denyAll
        {
            get { return Environment.GetEnvironmentVariable("POSER_DENY_PERMISSIONS") != null; }
        }

        public static bool HasUserAuthorizedPermission(string _permission)
        {
            return !denyAll && granted.Contains(_permission);
        }

        public static void RequestUserPermission(string _permission)
        {
            // Grants at once, while Unity's call returns before the user answers.
            if (!denyAll)
            {
                granted.Add(_permission);
            }
        }
    }
}
