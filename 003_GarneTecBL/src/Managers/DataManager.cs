/*
 * Turns IApiService replies into success/message/list tuples for offender and monitoring-area
 * searches. Each method awaits one service call and succeeds only when the reply and its Result
 * exist and Result.IsOk is true. Any other case yields false, "Something wrong" and a null list.
 * The address search first resolves free text to coordinates through the Google Geocoding web API,
 * then reuses the proximity call with the first match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using GarneTec.BL.GoogleModels;
using GarneTec.BL.Interfaces;
using GarneTec.Services;
using GarneTec.Services.Responses;
using Newtonsoft.Json;
using GarneTec.Services.DTOs;

namespace GarneTec.BL.Managers
{
    public class DataManager : IDataManager
    {
        private readonly IApiService _apiService;

        public DataManager(IApiService apiService)
        {
            _apiService = apiService;
        }

        public async Task<Tuple<bool, string, List<Offender>>> GetOffendersByNameAsync(string searchString)
        {
            var response = await _apiService.GetOffendersByNameAsync(searchString);
            // The null-conditional check lets a null reply or a null Result fall through to the
            // failure tuple instead of throwing.
            if (response?.Result != null && response.Result.IsOk)
            {
                // On success the message is an empty string here, while the other methods return
                // null.
                return new Tuple<bool, string, List<Offender>>(true, string.Empty, response.Result.LoginResponseListModel.ResponseListModel);
            }

            return new Tuple<bool, string, List<Offender>>(false, "Something wrong", null);
        }

        public async Task<Tuple<bool, string, List<NearbyOffender>>> GetOffendersByProximityAsync(double lat, double lng)
        {

            // Invariant culture keeps a dot as the decimal separator whatever the device locale:
            // 12.5 becomes "12.5", never "12,5".
            var response = await _apiService.GetOffendersByProximityAsync(lat.ToString(
                    CultureInfo.InvariantCulture), lng.ToString(CultureInfo.InvariantCulture));

            if (response?.Result != null && response.Result.IsOk)
            {
                return new Tuple<bool, string, List<NearbyOffender>>(true, null, response.Result.LoginResponseListModel.ResponseListModel);
            }

            return new Tuple<bool, string, List<NearbyOffender>>(false, "Something wrong", null);

        }

        public async Task<Tuple<bool, string, List<MonitoringArea>>> GetMonitoringZonesAsync(string customerId)
        {
            var response = await _apiService.GetMonitoringZonesAsync(customerId);
            if (response?.Result != null && response.Result.IsOk)
            {
                return new Tuple<bool, string, List<MonitoringArea>>(true, null, response.Result.LoginResponseListModel);
            }
            return new Tuple<bool, string, List<MonitoringArea>>(false, "Something wrong", null);
        }

        public async Task<Tuple<bool, string, List<NearbyOffender>, double, double>> GetOffendersByLocationAsync(string searchString)
        {
            // The host can be replaced through the GARNETEC_GEOCODE_URL environment variable, and
            // {0} is filled with the encoded address.
            var url =
                (Environment.GetEnvironmentVariable("GARNETEC_GEOCODE_URL") ?? "https://maps.googleapis.com") + "/maps/api/geocode/json?address={0}" +
                "&key=YOUR_GOOGLE_MAPS_API_KEY";

            // The text is trimmed, then encoded, so "  Main St " is sent as "Main+St"; a null
            // searchString throws at Trim.
            searchString = System.Net.WebUtility.UrlEncode(searchString.Trim());

            GoogleLocationModel location = null;

            // The body is parsed whatever the HTTP status, and a reply without results ends in the
            // final failure tuple.
            using (var client = new System.Net.Http.HttpClient())
            {
                var res = await client.GetAsync(string.Format(url, searchString));
                var json = await res.Content.ReadAsStringAsync();

                location = JsonConvert.DeserializeObject<GoogleLocationModel>(json);
            }

            

            if (location != null && location.Results?.Count > 0)
            {
                // Only the first match is used, so an ambiguous address resolves to the top result
                // of the geocoding reply.
                double lat = location.Results[0].Geometry.Location.Lat;
                double lng = location.Results[0].Geometry.Location.Lng;

                var response = await _apiService.GetOffendersByProximityAsync(lat.ToString(
                    CultureInfo.InvariantCulture), lng.ToString(CultureInfo.InvariantCulture));

                if (response?.Result != null && response.Result.IsOk)
                {
                    return new Tuple<bool, string, List<NearbyOffender>, double, double>(true, null, response.Result.LoginResponseListModel.ResponseListModel, lat, lng);
                }

                // The coordinates are still returned on failure, so the caller knows where the
                // search landed.
                return new Tuple<bool, string, List<NearbyOffender>, double, double>(false, "Something wrong", null, lat, lng);
            }

            // 0, 0 marks that no coordinates were found.
            return new Tuple<bool, string, List<NearbyOffender>, double, double>(false, "Something wrong", null, 0, 0);

        }

        public async Task<Tuple<bool, string, List<NearbyOffender>>> GetOffendersByMonitoringAreaAsync(string areaLat, string areaLng)
        {
            // The coordinates arrive as strings and are passed on unchanged, unlike the proximity
            // search, which formats doubles.
            var response = await _apiService.GetOffendersByMonitoringAreaAsync(areaLat, areaLng);
            if (response?.Result != null && response.Result.IsOk)
            {
                return new Tuple<bool, string, List<NearbyOffender>>(true, null, response.Result.LoginResponseListModel.ResponseListModel);
            }
            return new Tuple<bool, string, List<NearbyOffender>>(false, "Something wrong", null);
        }
    }
}
