namespace GarneTec.Services.Requests
{
    /// <summary>
    /// Coordinates travel as invariant-culture strings.
    /// </summary>
    public class ProximityRequest
    {
        public string Latitude { get; set; }

        public string Longitude { get; set; }
    }
}
