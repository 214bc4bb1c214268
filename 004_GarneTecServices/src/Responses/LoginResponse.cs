/*
 * ApiService keeps Token only when ResponseResult is true; the message explains a refusal.
 */
namespace GarneTec.Services.Responses
{
    public class LoginResponse
    {
        public LoginResult Result { get; set; }
    }

    public class LoginResult
    {
        public bool ResponseResult { get; set; }

        public string ResponseMessage { get; set; }

        public string Token { get; set; }
    }
}
