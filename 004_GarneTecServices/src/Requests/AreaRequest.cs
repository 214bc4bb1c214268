/*
 * Carries the customer id for ApiService.GetMonitoringZonesAsync.
 */
namespace GarneTec.Services.Requests
{
    public class AreaRequest
    {
        public string CustomerId { get; set; }
    }
}
