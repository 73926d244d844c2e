/*
 * Requests an Android permission when it is missing, then calls the account manager's Connect if
 * the permission is granted and its Dendy otherwise.
 */
using UnityEngine;
using UnityEngine.Android;

public class PoserPermissionsAPI : MonoBehaviour
{
    public const string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";

    public void CheckPermission(string _permission)
    {
        if (!Permission.HasUserAuthorizedPermission(_permission))
        {
            Permission.RequestUserPermission(_permission);
        }

        if (Permission.HasUserAuthorizedPermission(_permission))
        {
            poserMainManager.instance.accountManager.Connect();
        }
        else
        {
            poserMainManager.instance.accountManager.Dendy();
        }
    }
}
