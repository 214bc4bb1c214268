/*
 * Wraps the API service's authentication calls into success/message tuples, and ends a session by
 * clearing AppSettings. Both login methods follow the same shape. They succeed when the service's
 * ResponseResult flag is set. Otherwise they return the service's message, or "Something wrong"
 * when no response came back at all.
 */
using System;
using System.Threading.Tasks;
using GarneTec.BL.Interfaces;
using GarneTec.Services;

namespace GarneTec.BL.Managers
{
    public class UserManager : IUserManager
    {
        private readonly IApiService _apiService;

        public UserManager(IApiService apiService)
        {
            _apiService = apiService;
        }

        public async Task<Tuple<bool, string>> LoginPublicAsync()
        {
            var response = await _apiService.AuthenticatePublicAsync();
            if (response != null && response.Result.ResponseResult)
            {
                return new Tuple<bool, string>(true, null);
            }

            return new Tuple<bool, string>(false, response == null ? "Something wrong" : response.Result.ResponseMessage);
        }

        public async Task<Tuple<bool, string>> LoginAsync(string userName, string password)
        {
            var response = await _apiService.AuthenticateAsync(userName, password);
            if (response != null && response.Result.ResponseResult)
            {
                return new Tuple<bool, string>(true, null);
            }

            return new Tuple<bool, string>(false, response == null ? "Something wrong" : response.Result.ResponseMessage);
        }

        public void Logout()
        {
            // Wipes every stored setting and the in-memory password, so IsAuthenticated reads
            // false afterwards.
            AppSettings.ClearEverything();
        }
    }
}
