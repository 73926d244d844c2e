// Sign-in SDK stand-in for the Google Sign-In plugin, not the real service: signs in as POSER_GOOGLE_EMAIL.
using System;
using System.Threading.Tasks;

namespace Google
{
    public class GoogleSignInConfiguration
    {
        public string WebClientId;
        public bool RequestEmail;
        public bool UseGameSignIn;
    }

    public class GoogleSignInUser
    {
        public string Email { get; internal set; }
    }

    public class GoogleSignIn
    {
        public class SignInException : Exception
        {
            public SignInException(string _message) : base(_message)
            {
            }
        }

        public static GoogleSignInConfiguration Configuration { get; set; }

        public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn();

        // No account set: the user cancels the sign-in.
        public Task<GoogleSignInUser> SignIn()
        {
            string email = Environment.GetEnvironmentVariable("POSER_GOOGLE_EMAIL");
            if (string.IsNullOrEmpty(email))
            {
                return Task.FromException<GoogleSignInUser>(new SignInException("Canceled"));
            }
            return Task.FromResult(new GoogleSignInUser { Email = Configuration != null && Configuration.RequestEmail ? email : null });
        }

        // Nothing is kept between sign-ins.
        public void SignOut()
        {
        }
    }
}
