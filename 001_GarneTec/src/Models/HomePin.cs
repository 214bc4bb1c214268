using Xamarin.Forms.Maps;

namespace GarneTec.Models {
    /// <summary>
    /// The pin of the point a search is centred on; the web map gets it as JSON.
    /// </summary>
    public class HomePin {
        public string Label { get; set; }
        public Position Position { get; set; }
    }
}
