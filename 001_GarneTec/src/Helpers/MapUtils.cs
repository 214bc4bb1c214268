using System.Globalization;

namespace GarneTec.Helpers
{
    public static class MapUtils
    {
        /// <summary>
        /// True when both strings are invariant numbers within ±90 and ±180 and neither is 0, which
        /// the service sends for an offender without a location.
        /// </summary>
        public static bool ValidatePosition(string lat, string lng)
        {
            return double.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(lng, NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                && latitude != 0 && longitude != 0
                && latitude >= -90 && latitude <= 90
                && longitude >= -180 && longitude <= 180;
        }
    }
}
