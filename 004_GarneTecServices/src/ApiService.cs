/*
 * Wraps the Refit client for the server, built once in the constructor from the GARNETEC_API_URL
 * environment variable or a local default. Sign-in calls go through KeepTokenAsync, which keeps
 * the token of a successful answer. List calls go through WithBearerAsync, which first signs in
 * publicly when no token is held and then passes the token as a bearer value. Both paths end in
 * CallAsync, which turns any exception into null.
 */
using System;
using System.Threading.Tasks;
using GarneTec.Services.DTOs;
using GarneTec.Services.Requests;
using GarneTec.Services.Responses;
using Refit;

namespace GarneTec.Services
{
    /// <summary>
    /// Holds the last token the server gave; a list call made without one signs in publicly first.
    /// </summary>
    public class ApiService : IApiService
    {
        private readonly IGarneTecApi _api;
        private string _token;

        public ApiService()
        {
            _api = RestService.For<IGarneTecApi>(Environment.GetEnvironmentVariable("GARNETEC_API_URL") ?? "http://127.0.0.1:5080");
        }

        public Task<LoginResponse> AuthenticateAsync(string userName, string password)
        {
            return KeepTokenAsync(() => _api.AuthenticateAsync(new AuthenticateRequest { UserName = userName, Password = password }));
        }

        public Task<LoginResponse> AuthenticatePublicAsync()
        {
            return KeepTokenAsync(_api.AuthenticatePublicAsync);
        }

        public Task<BaseInnerListResponse<Offender>> GetOffendersByNameAsync(string searchString)
        {
            return WithBearerAsync(bearer => _api.GetOffendersByNameAsync(new OffenderRequest { SearchString = searchString }, bearer));
        }

        public Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByProximityAsync(string lat, string lng)
        {
            return WithBearerAsync(bearer => _api.GetOffendersByProximityAsync(new ProximityRequest { Latitude = lat, Longitude = lng }, bearer));
        }

        public Task<AreaListResponse<MonitoringArea>> GetMonitoringZonesAsync(string customerId)
        {
            return WithBearerAsync(bearer => _api.GetMonitoringZonesAsync(new AreaRequest { CustomerId = customerId }, bearer));
        }

        public Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByMonitoringAreaAsync(string lat, string lng)
        {
            return WithBearerAsync(bearer => _api.GetOffendersByMonitoringAreaAsync(new ProximityRequest { Latitude = lat, Longitude = lng }, bearer));
        }

        private async Task<LoginResponse> KeepTokenAsync(Func<Task<LoginResponse>> call)
        {
            var response = await CallAsync(call);
            // A failed answer leaves _token as it was. A user login that fails after a public
            // sign-in keeps the public token.
            if (response?.Result?.ResponseResult == true)
            {
                _token = response.Result.Token;
            }

            return response;
        }

        private async Task<T> WithBearerAsync<T>(Func<string, Task<T>> call) where T : class
        {
            // Only a null answer, meaning a thrown call, stops here. The next list call tries the
            // public sign-in again while _token is still null.
            if (_token == null && await AuthenticatePublicAsync() == null)
            {
                return null;
            }

            // _token is read when the call starts, after any public sign-in above has stored it.
            return await CallAsync(() => call("Bearer " + _token));
        }

        private static async Task<T> CallAsync<T>(Func<Task<T>> call) where T : class
        {
            try
            {
                // Awaiting inside the try catches faults of the returned task, such as a Refit
                // ApiException for a non-success status, as well as synchronous throws.
                return await call();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
