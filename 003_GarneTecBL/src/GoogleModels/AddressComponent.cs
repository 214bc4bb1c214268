/*
 * Holds one part of a geocoded address, its long and short names and type tags, mapped from
 * Google's JSON.
 */
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }
}
