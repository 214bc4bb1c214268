/*
 * Turns a bound collection of offenders whose coordinates are stored as text into map pins for a
 * one-way binding. Each offender is checked with MapUtils.ValidatePosition, its text coordinates
 * are parsed as numbers, and a CustomPin with the offender icon is built from them and collected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using GarneTec.Helpers;
using GarneTec.Models;
using GarneTec.Services.DTOs;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace GarneTec.Converters {
    /// <summary>
    /// Custom pin by location
    /// </summary>
    public class OffenderToCustomPinByLocationConverter : IValueConverter{
        private const string offenderIcon = "offender_pin";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var pins = new List<CustomPin>();
            var myOffender = (ObservableCollection<Offender>)value;

            foreach (Offender offender in myOffender) {
                // Only offenders for which ValidatePosition returns false get a pin; all others
                // are skipped.
                if (!MapUtils.ValidatePosition(offender.Latitude, offender.Longitude)) {
                    // The invariant culture makes "40.5" parse as 40.5 whatever the device locale;
                    // text that is not a number throws FormatException and ends the whole
                    // conversion.
                    var latitude = double.Parse(offender.Latitude, System.Globalization.CultureInfo.InvariantCulture);
                    var longitude = double.Parse(offender.Longitude, System.Globalization.CultureInfo.InvariantCulture);
                    var pin = new CustomPin {
                        OffenderId = offender.OffenderID,
                        Address = offender.Address ?? "",
                        Label = offender.Name,
                        Position = new Position(latitude, longitude),
                        PinIcon = offenderIcon
                    };
                    pins.Add(pin);
                }
            }

            return pins;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
