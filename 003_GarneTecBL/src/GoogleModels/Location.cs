/*
 * One latitude and longitude pair in degrees, deserialized from lat and lng.
 */
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class Location
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }
}
