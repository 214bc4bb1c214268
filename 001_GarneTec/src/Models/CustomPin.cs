using Xamarin.Forms.Maps;

namespace GarneTec.Models {
    /// <summary>
    /// An offender's pin on the native map; PinIcon names the icon to draw.
    /// </summary>
    public class CustomPin {
        public string OffenderId { get; set; }
        public string Address { get; set; }
        public string Label { get; set; }
        public Position Position { get; set; }
        public string PinIcon { get; set; }
    }
}
