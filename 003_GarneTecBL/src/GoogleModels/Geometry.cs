/*
 * Position data of one geocoding result: the point that DataManager reads, plus optional bounds,
 * viewport and a location-type string.
 */
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class Geometry
    {
        [JsonProperty("bounds")]
        public Bounds Bounds { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("location_type")]
        public string LocationType { get; set; }

        [JsonProperty("viewport")]
        public Bounds Viewport { get; set; }
    }
}
