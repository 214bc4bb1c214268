/*
 * One monitoring area, with its coordinates kept as text, unlike NearbyOffender's numbers.
 */
namespace GarneTec.Services.DTOs
{
    public class MonitoringArea
    {
        public string Area { get; set; }
        public string Nickname { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
