/*
 * Maps a monitor area number from 0 to 3 to one of four area icon images for bindings; converting
 * back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarneTec.Converters {
    public class NumberToMonitorImageConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            ImageSource selectedState = null;

            // A value that is not an int makes this cast throw; any number outside 0 to 3 leaves
            // the result null.
            switch ((int)value) {
                case 0:
                    selectedState = _image1;
                    break;
                case 1:
                    selectedState = _image2;
                    break;
                case 2:
                    selectedState = _image3;
                    break;
                case 3:
                    selectedState = _image4;
                    break;
            }
            return selectedState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
        /// <summary>
        /// These are built once per converter instance through the implicit string-to-ImageSource
        /// conversion, so every call hands out the same four objects.
        /// </summary>
        readonly ImageSource
               _image1 = "area1_icon.png",
               _image2 = "area2_icon.png",
               _image3 = "area3_icon.png",
               _image4 = "area4_icon.png";
    }
}
