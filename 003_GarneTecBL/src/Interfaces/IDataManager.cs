/*
 * Contract for offender and monitoring-area lookups. Each result is a tuple: a success flag, an
 * error message, then the list, which is null on failure. The location search adds the geocoded
 * latitude and longitude as items four and five.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarneTec.Services.DTOs;
using GarneTec.Services.Responses;

namespace GarneTec.BL.Interfaces
{
    public interface IDataManager
    {
        Task<Tuple<bool, string, List<Offender>>> GetOffendersByNameAsync(string searchString);
        Task<Tuple<bool, string, List<NearbyOffender>>> GetOffendersByProximityAsync(double lat, double lng);
        Task<Tuple<bool, string, List<MonitoringArea>>> GetMonitoringZonesAsync(string userId);
        Task<Tuple<bool, string, List<NearbyOffender>, double, double>> GetOffendersByLocationAsync(string searchString);
        Task<Tuple<bool, string, List<NearbyOffender>>> GetOffendersByMonitoringAreaAsync(string areaLat, string areaLng);
    }
}
