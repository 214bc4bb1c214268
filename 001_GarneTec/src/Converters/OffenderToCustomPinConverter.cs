/*
 * Converts a bound collection of nearby offenders, whose coordinates are already numbers, into one
 * offender-icon map pin each, in collection order; the conversion is one-way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using GarneTec.Models;
using GarneTec.Services.DTOs;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace GarneTec.Converters {
    public class OffenderToCustomPinConverter : IValueConverter {
        private const string offenderIcon = "offender_pin";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var pins =  new List<CustomPin>();
            // The value must be an ObservableCollection<NearbyOffender> or the cast throws; an
            // empty collection gives an empty pin list.
            var myOffender = (ObservableCollection<NearbyOffender>)value;
           
            foreach (NearbyOffender offender in myOffender) {
                var pin = new CustomPin {
                    OffenderId = offender.OffenderID,
                    Address = offender.Address ?? "",
                    Label = offender.Name,
                    Position = new Position(offender.Latitude, offender.Longitude),
                    PinIcon = offenderIcon
                };
                pins.Add(pin);
            }

            return pins;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
