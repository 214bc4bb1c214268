/*
 * Maps a monitor area number from 0 to 3 to a background color for bindings, each step a lighter
 * shade of blue; the conversion only runs one way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarneTec.Converters {
    public class NumberToMonitorBGColorConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            Color selectedState =  new Color();
            // The value must be a boxed int or this cast throws; numbers outside 0 to 3 fall
            // through every case and return the unset new Color().
            switch ((int)value) {
                case 0:
                    selectedState = Color.FromHex("#234064");
                    break;
                case 1:
                    selectedState = Color.FromHex("#3c669b");
                    break;
                case 2:
                    selectedState = Color.FromHex("#3c7dc6");
                    break;
                case 3:
                    selectedState = Color.FromHex("#5690d4");
                    break;
            }
            return selectedState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
