/*
 * Builds map pins for one selected offender and those near it, from a bound collection whose first
 * item is the selected offender. The other items get a "default" icon and are added first, and the
 * selected offender is added last with the offender icon.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using GarneTec.Models;
using GarneTec.Services.DTOs;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace GarneTec.Converters {
    public class SingleOffenderToCustomPinConverter : IValueConverter {
        private const string offenderIcon = "offender_pin";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var pins = new System.Collections.Generic.List<CustomPin>();
            // An empty collection makes the index 0 read below throw ArgumentOutOfRangeException,
            // so at least one item is required.
            var myOffenders = new System.Collections.Generic.List<NearbyOffender>((ObservableCollection<NearbyOffender>)value);
            var offender = myOffenders[0];
            // This removes the item from a copy, so the caller's bound collection keeps it.
            myOffenders.Remove(offender);
            foreach (NearbyOffender nearby in myOffenders) {
                pins.Add(new CustomPin {
                    OffenderId = nearby.OffenderID,
                    Position = new Position(nearby.Latitude,nearby.Longitude),
                    Address = nearby.Address ?? "",
                    Label = nearby.Name,
                    PinIcon = "default"
                });
            }
            // Adding the selected pin after the loop puts it at the end of the list; for example,
            // three items give two default pins and then the offender pin.
            pins.Add(new CustomPin {
                OffenderId = offender.OffenderID,
                Position = new Position(offender.Latitude, offender.Longitude),
                PinIcon = offenderIcon,
                Address = offender.Address ?? "",
                Label = offender.Name
            });
            return pins;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
