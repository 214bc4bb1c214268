/*
 * Holds the map centre and home pin shared by map page models. Each setter raises a change
 * notification only when the value differs, and construction seeds the centre from the user
 * coordinates stored in AppSettings.
 */
using GarneTec.BL;
using GarneTec.Models;
using Xamarin.Forms.Maps;

namespace GarneTec.PageModels
{
    public class BaseMapPageModel : BasePageModel
    {
        private Position _mapCenterPosition;
        public Position MapCenterPosition
        {
            get => _mapCenterPosition;
            set
            {
                if (_mapCenterPosition == value)
                {
                    return;
                }

                _mapCenterPosition = value;
                RaisePropertyChanged();
            }
        }

        private HomePin _homePin;
        public HomePin HomePin
        {
            get => _homePin;
            set
            {
                if (Equals(_homePin, value))
                {
                    return;
                }

                _homePin = value;
                RaisePropertyChanged();
            }
        }

        public BaseMapPageModel()
        {
            // Starts at the stored coordinates, such as those GetCurrentLocationAsync writes after
            // a successful fix.
            MapCenterPosition = new Position(AppSettings.CurrentUserLatitude, AppSettings.CurrentUserLongitude);
        }
    }
}
