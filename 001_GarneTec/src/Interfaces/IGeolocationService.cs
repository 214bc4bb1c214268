/*
 * Returns the device's current position asynchronously as a Xamarin.Forms.Maps Position.
 */
using System.Threading.Tasks;
using Xamarin.Forms.Maps;

namespace GarneTec.Interfaces {
    public interface IGeolocationService {
        Task<Position> GetCurrentLocation();
    }
}
