/*
 * Holds the credentials that ApiService.AuthenticateAsync passes to the sign-in call.
 */
namespace GarneTec.Services.Requests
{
    public class AuthenticateRequest
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
