/*
 * A northeast and southwest corner pair that describes a rectangular area in geocoding JSON.
 */
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class Bounds
    {
        [JsonProperty("northeast")]
        public Location Northeast { get; set; }

        [JsonProperty("southwest")]
        public Location Southwest { get; set; }
    }
}
