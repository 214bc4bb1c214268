using System;
using System.Globalization;
using GarneTec.Resources;
using Xamarin.Forms;

namespace GarneTec.Converters {
    /// <summary>
    /// Turns an offender ID into the image at the photo address made from PhotoOffenderUrl.
    /// </summary>
    public class OffenderIDToPhotoURLConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return ImageSource.FromUri(new Uri(string.Format(GarneTecRes.PhotoOffenderUrl, value)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
