/*
 * One offender record, with the text fields that ToNearbyOffender copies from an Offender, plus
 * coordinates and distance as doubles, so map code needs no parsing.
 */
namespace GarneTec.Services.DTOs
{
    /// <summary>
    /// As the proximity searches return it: coordinates and the distance in miles are numbers.
    /// </summary>
    public class NearbyOffender
    {
        public string OffenderID { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Offense { get; set; }
        public string Age { get; set; }
        public string Gender { get; set; }
        public string Race { get; set; }
        public string Height { get; set; }
        public string Weight { get; set; }
        public string Build { get; set; }
        public string Skin { get; set; }
        public string Hair { get; set; }
        public string Eye { get; set; }
        public string CreateDate { get; set; }
        /// <summary>
        /// 0 here means no location. ViewLocationSingleOffenderPageModel leaves such offenders off
        /// the map, and ToNearbyOffender writes 0 for unparsable text.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
    }
}
