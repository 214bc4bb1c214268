// Stands in for Plugin.Geolocator: the device's GPS, answering with the fix the device last set.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new DeviceGeolocator();

        /// <summary>The device's fix; null means none, so GetPositionAsync fails as a GPS that timed out.</summary>
        public static Position DeviceFix { get; set; }

        private class DeviceGeolocator : IGeolocator
        {
            public double DesiredAccuracy { get; set; }

            /// <summary>
            /// This stub ignores timeout, token and includeHeading and answers at once, while
            /// Plugin.Geolocator waits for a real fix up to the timeout and honours cancellation.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                var fix = DeviceFix;
                return fix == null
                    ? Task.FromException<Position>(new TimeoutException("No location fix."))
                    : Task.FromResult(new Position(fix.Latitude, fix.Longitude));
            }
        }
    }
}
