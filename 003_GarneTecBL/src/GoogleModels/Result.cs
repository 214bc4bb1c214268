/*
 * One geocoding match with address parts, formatted text, geometry, place id and type tags.
 * JsonProperty maps the snake_case JSON keys, so renaming a property keeps deserialization
 * working.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class Result
    {
        [JsonProperty("address_components")]
        public List<AddressComponent> AddressComponents { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }
}
