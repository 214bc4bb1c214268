/*
 * Declares the server calls behind ApiService: two sign-ins answering LoginResponse, and four list
 * queries whose parameters, coordinates included, all travel as text, each wrapped in its response
 * envelope.
 */
using System.Threading.Tasks;
using GarneTec.Services.DTOs;
using GarneTec.Services.Responses;

namespace GarneTec.Services
{
    /// <summary>
    /// Every call answers null when it fails.
    /// </summary>
    public interface IApiService
    {
        Task<LoginResponse> AuthenticateAsync(string userName, string password);
        Task<LoginResponse> AuthenticatePublicAsync();
        Task<BaseInnerListResponse<Offender>> GetOffendersByNameAsync(string searchString);
        Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByProximityAsync(string lat, string lng);
        Task<AreaListResponse<MonitoringArea>> GetMonitoringZonesAsync(string customerId);
        Task<BaseInnerListResponse<NearbyOffender>> GetOffendersByMonitoringAreaAsync(string lat, string lng);
    }
}
