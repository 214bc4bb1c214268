/*
 * Builds the offender detail modal page in code, with no XAML. Named styles go into Resources
 * first, and then the layout is built: an empty Map stack sits above a scrolling grid. That grid
 * holds a photo and name header, registered-location rows, physical-description rows and a
 * create-date row. Each value label binds by property path to the page's BindingContext.
 * AddDetailRow reads styles from Resources, so the styles must be registered before it runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.Maps;
using GarneTec.Services;
using XLabs.Forms.Controls;
using Microsoft.AppCenter.Analytics;

namespace GarneTec.Pages
{ 
    public partial class OffenderDetailPage : BaseModalPage
    {
        /// <summary>
        /// Vertical stack placed above the scrolling content; nothing is added to it here.
        /// </summary>
        private StackLayout Map;
        /// <summary>
        /// Holds a StackLayout that wraps the actual Xamarin.Forms.ScrollView.
        /// </summary>
        private StackLayout ScrollView;
        private Image PhotoOffenderName;

        public OffenderDetailPage()
        {
            InitializeComponent();
            AddDoneButton();
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();

            var stackLayoutColorStyle = new Style(typeof(StackLayout));
            stackLayoutColorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EAEAEA") });
            stackLayoutColorStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10, 3, 0, 3) });
            Resources.Add("StackLayoutColorStyle", stackLayoutColorStyle);

            var stackLayoutWithoutColorStyle = new Style(typeof(StackLayout));
            stackLayoutWithoutColorStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10, 3, 0, 3) });
            Resources.Add("StackLayoutWithoutColorStyle", stackLayoutWithoutColorStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "MyriadPro-Semibold" });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            Resources.Add("LabelStyle", labelStyle);

            var labelBindingStyle = new Style(typeof(Label));
            labelBindingStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            labelBindingStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "MyriadPro-Regular" });
            labelBindingStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            Resources.Add("LabelBindingStyle", labelBindingStyle);

            this.Title = "Offender details";

            var pageStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F4F4F4"),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            RelativeLayout.SetHeightConstraint(pageStack, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(pageStack, Constraint.RelativeToParent(parent => parent.Width));

            Map = new StackLayout { Orientation = StackOrientation.Vertical };
            pageStack.Children.Add(Map);

            ScrollView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Fill
            };

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid
            {
                Padding = new Thickness(15, 10, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            for (int i = 0; i < 6; i++)
            {
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            // Photo, name and summary
            var headerGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                RowSpacing = 10
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            PhotoOffenderName = new Image
            {
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 120
            };
            Grid.SetRowSpan(PhotoOffenderName, 2);
            Grid.SetColumn(PhotoOffenderName, 0);
            PhotoOffenderName.SetBinding(Image.SourceProperty, "PhotoOffenderName");
            headerGrid.Children.Add(PhotoOffenderName);

            var nameLabel = new Label
            {
                FontFamily = "MyriadPro-Semibold",
                FontSize = 17,
                TextColor = Color.Black
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            headerGrid.Children.Add(nameLabel);

            var formattedLabel = new Label { TextColor = Color.Black };
            Grid.SetRow(formattedLabel, 1);
            Grid.SetColumn(formattedLabel, 1);
            formattedLabel.SetBinding(Label.FormattedTextProperty, "CustomFormattedText");
            headerGrid.Children.Add(formattedLabel);

            contentGrid.Children.Add(headerGrid);

            // Registered location
            contentGrid.Children.Add(CreateSectionHeader(1, "REGISTERED LOCATION", new Thickness(0, 15, 0, 5)));

            var locationGrid = CreateDetailGrid(2, 4, new Thickness(0, 0, 0, 5));
            AddDetailRow(locationGrid, 0, "StackLayoutColorStyle", "Address:", "Address");
            AddDetailRow(locationGrid, 1, "StackLayoutWithoutColorStyle", "City:", "City");
            AddDetailRow(locationGrid, 2, "StackLayoutColorStyle", "State:", "State");
            AddDetailRow(locationGrid, 3, "StackLayoutWithoutColorStyle", "Zip:", "ZipCode");
            contentGrid.Children.Add(locationGrid);

            // Physical description
            contentGrid.Children.Add(CreateSectionHeader(3, "PHYSICAL DESCRIPTION", new Thickness(0, 15, 0, 0)));

            var descriptionGrid = CreateDetailGrid(4, 9, new Thickness(0));
            AddDetailRow(descriptionGrid, 0, "StackLayoutColorStyle", "Age:", "Age");
            AddDetailRow(descriptionGrid, 1, "StackLayoutWithoutColorStyle", "Gender:", "Gender");
            AddDetailRow(descriptionGrid, 2, "StackLayoutColorStyle", "Race:", "Race");
            AddDetailRow(descriptionGrid, 3, "StackLayoutWithoutColorStyle", "Height:", "Height");
            AddDetailRow(descriptionGrid, 4, "StackLayoutColorStyle", "Weight:", "Weight");
            AddDetailRow(descriptionGrid, 5, "StackLayoutWithoutColorStyle", "Build:", "Build");
            AddDetailRow(descriptionGrid, 6, "StackLayoutColorStyle", "Hair:", "Hair");
            AddDetailRow(descriptionGrid, 7, "StackLayoutWithoutColorStyle", "Skin:", "Skin");
            AddDetailRow(descriptionGrid, 8, "StackLayoutColorStyle", "Eye:", "Eye");
            contentGrid.Children.Add(descriptionGrid);

            // Create date
            var createDateGrid = new Grid
            {
                Padding = new Thickness(0, 15, 0, 5),
                ColumnSpacing = 0
            };
            Grid.SetRow(createDateGrid, 5);
            createDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            createDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var createDateCaptionCell = new StackLayout { Padding = new Thickness(10, 3, 0, 3) };
            Grid.SetColumn(createDateCaptionCell, 0);
            createDateCaptionCell.Children.Add(new Label
            {
                FontFamily = "MyriadPro-Semibold",
                FontSize = 11,
                Text = "Create Date:",
                TextColor = Color.Black
            });
            createDateGrid.Children.Add(createDateCaptionCell);

            var createDateValueCell = new StackLayout { Padding = new Thickness(10, 3, 0, 3) };
            Grid.SetColumn(createDateValueCell, 1);
            var createDateLabel = new Label { Style = (Style)Resources["LabelBindingStyle"] };
            createDateLabel.SetBinding(Label.TextProperty, "CreateDate");
            createDateValueCell.Children.Add(createDateLabel);
            createDateGrid.Children.Add(createDateValueCell);

            contentGrid.Children.Add(createDateGrid);

            contentStack.Children.Add(contentGrid);
            var scroll = new Xamarin.Forms.ScrollView { Content = contentStack };
            ScrollView.Children.Add(scroll);
            pageStack.Children.Add(ScrollView);

            var relativeLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(pageStack);
            Content = relativeLayout;
        }

        /// <summary>
        /// Returns a blue caption label inside a padded stack, already assigned to the given row of
        /// the parent grid.
        /// </summary>
        private static StackLayout CreateSectionHeader(int row, string text, Thickness padding)
        {
            var header = new StackLayout { Padding = padding };
            Grid.SetRow(header, row);
            header.Children.Add(new Label
            {
                FontFamily = "MyriadPro-Semibold",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                Text = text,
                TextColor = Color.FromHex("#465D7B")
            });
            return header;
        }

        /// <summary>
        /// Column 0 is fixed at 60 units for captions and column 1 takes the rest; for example, (2,
        /// 4, …) gives four auto-height rows placed at parent row 2.
        /// </summary>
        private static Grid CreateDetailGrid(int row, int rowCount, Thickness padding)
        {
            var grid = new Grid
            {
                Padding = padding,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(grid, row);
            for (int i = 0; i < rowCount; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// Both style keys must already be in Resources, or the indexer lookup throws; callers
        /// alternate the coloured and uncoloured keys so rows stripe.
        /// </summary>
        private void AddDetailRow(Grid grid, int row, string stackLayoutStyleKey, string caption, string bindingPath)
        {
            var captionCell = new StackLayout { Style = (Style)Resources[stackLayoutStyleKey] };
            Grid.SetRow(captionCell, row);
            Grid.SetColumn(captionCell, 0);
            captionCell.Children.Add(new Label
            {
                Style = (Style)Resources["LabelStyle"],
                Text = caption
            });
            grid.Children.Add(captionCell);

            var valueCell = new StackLayout { Style = (Style)Resources[stackLayoutStyleKey] };
            Grid.SetRow(valueCell, row);
            Grid.SetColumn(valueCell, 1);
            var valueLabel = new Label { Style = (Style)Resources["LabelBindingStyle"] };
            valueLabel.SetBinding(Label.TextProperty, bindingPath);
            valueCell.Children.Add(valueLabel);
            grid.Children.Add(valueCell);
        }
    }
}
