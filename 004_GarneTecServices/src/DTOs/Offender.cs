namespace GarneTec.Services.DTOs
{
    /// <summary>
    /// As the name search returns it: every field, coordinates included, is a string and may be blank.
    /// </summary>
    public class Offender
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
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
