using System;
using GarneTec.Converters;
using Xamarin.Forms;

namespace GarneTec.CustomControls.Cells
{
    /// <summary>
    /// One monitoring area tile: its Name over the colour and icon of its Number. The binding
    /// context is the item the container shows, and a tap raises Tapped with it.
    /// </summary>
    public class AreaCell : Grid, IContainerCell
    {
        public event EventHandler<object> Tapped;

        public AreaCell()
        {
            Padding = new Thickness(40, 0, 0, 0);
            HeightRequest = 60;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            this.SetBinding(BackgroundColorProperty, "Number", converter: new NumberToMonitorBGColorConverter());

            // The page that hosts the container defines TextLabelStyle for these tiles.
            var nameLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
            nameLabel.SetDynamicResource(StyleProperty, "TextLabelStyle");
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Children.Add(nameLabel, 0, 0);

            var image = new Image
            {
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            image.SetBinding(Image.SourceProperty, "Number", converter: new NumberToMonitorImageConverter());
            Children.Add(image, 1, 0);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => Tapped?.Invoke(this, BindingContext);
            GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
