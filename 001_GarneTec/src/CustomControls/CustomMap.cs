using System;
using System.Collections.Generic;
using GarneTec.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace GarneTec.CustomControls
{
    /// <summary>
    /// The native map of the platforms without the web map: the home pin, the offenders' pins and
    /// the centre come from bindings, and a tapped pin is reported through NBOEventHandler.
    /// </summary>
    public class CustomMap : Map
    {
        public static readonly BindableProperty HomePinProperty =
            BindableProperty.Create(nameof(HomePin), typeof(HomePin), typeof(CustomMap));

        public static readonly BindableProperty CustomPinsProperty =
            BindableProperty.Create(nameof(CustomPins), typeof(IList<CustomPin>), typeof(CustomMap));

        public static readonly BindableProperty MapCenterPositionProperty =
            BindableProperty.Create(nameof(MapCenterPosition), typeof(Position), typeof(CustomMap), default(Position));

        public event EventHandler<CustomPin> NBOEventHandler;

        public HomePin HomePin
        {
            get => (HomePin)GetValue(HomePinProperty);
            set => SetValue(HomePinProperty, value);
        }

        public IList<CustomPin> CustomPins
        {
            get => (IList<CustomPin>)GetValue(CustomPinsProperty);
            set => SetValue(CustomPinsProperty, value);
        }

        public Position MapCenterPosition
        {
            get => (Position)GetValue(MapCenterPositionProperty);
            set => SetValue(MapCenterPositionProperty, value);
        }
    }
}
