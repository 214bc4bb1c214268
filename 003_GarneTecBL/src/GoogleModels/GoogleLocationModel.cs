/*
 * Top-level geocoding reply: a status string and the list of results, of which DataManager uses
 * only the first.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarneTec.BL.GoogleModels
{
    public class GoogleLocationModel
    {
        [JsonProperty("results")]
        public List<Result> Results { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
