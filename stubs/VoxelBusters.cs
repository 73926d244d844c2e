// Sign-in SDK stand-in for VoxelBusters Native Plugins, not the real service: dialogs print, game services sign in as POSER_GAMESERVICES_USER.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static UI UI { get; } = new UI();
        public static GameServices GameServices { get; } = new GameServices();
    }

    public class UI
    {
        public delegate void AlertDialogCompletion(string _buttonPressed);

        // The dialog is printed and its only button pressed.
        public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
        {
            Debug.Log(string.Format("Dialog: {0} | {1} [{2}]", _title, _message, _button));
            _onCompletion?.Invoke(_button);
        }
    }

    public class GameServices
    {
        public LocalUser LocalUser { get; } = new LocalUser();
    }

    public class User
    {
        public string Identifier { get; protected set; }
    }

    public class LocalUser : User
    {
        public void Authenticate(Action<bool, string> _onCompletion)
        {
            // No platform sign-in runs here, unlike the real plugin: an unset or empty variable
            // fails at once, leaving Identifier null or empty.
            Identifier = Environment.GetEnvironmentVariable("POSER_GAMESERVICES_USER");
            bool success = !string.IsNullOrEmpty(Identifier);
            _onCompletion(success, success ? null : "No signed-in account");
        }

        public void SignOut(Action<bool, string> _onCompletion)
        {
            Identifier = null;
            _onCompletion(true, null);
        }
    }
}
