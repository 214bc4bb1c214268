/*
 * Describes a JSON-over-HTTP client that Refit implements. Each method posts to a relative path
 * and deserializes the reply. The two auth calls return a LoginResponse. The four search calls
 * send their bearer argument as the Authorization header, so the caller authenticates first and
 * passes that value on.
 */
using GarneTec.Services.DTOs;
using GarneTec.Services.Requests;
using GarneTec.Services.Responses;
using Refit;
using System.Threading.Tasks;

namespace GarneTec.Services
{
    /// <summary>
    /// Set at interface level, so every request the interface sends carries this header.
    /// </summary>
    [Headers("Content-Type:application/json")]
    public interface IGarneTecApi
    {
        [Post("/auth/login")]
        Task<LoginResponse> AuthenticateAsync([Body] AuthenticateRequest request);

        [Post("/auth/public")]
        Task<LoginResponse> AuthenticatePublicAsync();

        [Post("/searchByName")]
        Task<BaseInnerListResponse<Offender>> GetOffendersByNameAsync([Body]OffenderRequest request, [Header("Authorization")]string bearer);

        [Post("/searchByProximity")]
        Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByProximityAsync([Body]ProximityRequest request, [Header("Authorization")]string bearer);

        [Post("/getMonitoringAreas")]
        Task<AreaListResponse<MonitoringArea>> GetMonitoringZonesAsync([Body]AreaRequest request, [Header("Authorization")]string bearer);

        [Post("/getMonitoringResults")]
        Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByMonitoringAreaAsync([Body]ProximityRequest request, [Header("Authorization")]string bearer);
    }
}
