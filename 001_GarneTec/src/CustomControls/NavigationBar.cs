/*
 * Builds a header grid with three columns: star, auto, star. The title label sits in the middle
 * column, and the views set through LeftToolbarItems and RightToolbarItems go in the outer
 * columns, aligned to the bar's edges. Title reaches the label through a binding whose source is
 * the bar itself. Replacing either side view removes the previous one from the grid before the new
 * one is placed.
 */
using Xamarin.Forms;

namespace GarneTec.CustomControls
{
    /// <summary>
    /// The pages' own title bar: a centred title with one view on each side, all kept in the
    /// bar's grid so they are laid out and tapped like any other child.
    /// </summary>
    public class NavigationBar : Grid
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationBar));

        /// <summary>
        /// Passes the old value so the previous view can be removed. Setting null clears the left
        /// side and adds nothing.
        /// </summary>
        public static readonly BindableProperty LeftToolbarItemsProperty =
            BindableProperty.Create(nameof(LeftToolbarItems), typeof(View), typeof(NavigationBar),
                propertyChanged: (bindable, oldValue, newValue) => ((NavigationBar)bindable).ReplaceItem((View)oldValue, (View)newValue, 0, LayoutOptions.Start));

        public static readonly BindableProperty RightToolbarItemsProperty =
            BindableProperty.Create(nameof(RightToolbarItems), typeof(View), typeof(NavigationBar),
                propertyChanged: (bindable, oldValue, newValue) => ((NavigationBar)bindable).ReplaceItem((View)oldValue, (View)newValue, 2, LayoutOptions.End));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public View LeftToolbarItems
        {
            get => (View)GetValue(LeftToolbarItemsProperty);
            set => SetValue(LeftToolbarItemsProperty, value);
        }

        public View RightToolbarItems
        {
            get => (View)GetValue(RightToolbarItemsProperty);
            set => SetValue(RightToolbarItemsProperty, value);
        }

        public NavigationBar()
        {
            BackgroundColor = Color.FromHex("#234064");
            Padding = new Thickness(10, 0);
            ColumnSpacing = 0;
            // Two equal star columns around an Auto column keep the title centred. In a 375-wide
            // bar with 10 padding on each side, a 100-wide title leaves 255, so each side gets
            // 127.5 whatever its view needs.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var titleLabel = new Label
            {
                FontFamily = "MyriadPro-Semibold",
                FontSize = 17,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding with source: this reads the bar's own Title, so the label ignores whatever
            // BindingContext the bar inherits.
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            SetColumn(titleLabel, 1);
            Children.Add(titleLabel);
        }

        /// <summary>
        /// The left view goes first and the right one last, so the children read left to right.
        /// </summary>
        private void ReplaceItem(View oldItem, View newItem, int column, LayoutOptions horizontalOptions)
        {
            // Removal is by reference: the old value the property system reports is the same view
            // instance that was added earlier.
            if (oldItem != null)
            {
                Children.Remove(oldItem);
            }

            if (newItem == null)
            {
                return;
            }

            // This overwrites any HorizontalOptions the caller set on the view, pinning it to the
            // bar's outer edge.
            newItem.HorizontalOptions = horizontalOptions;
            SetColumn(newItem, column);
            if (column == 0)
            {
                Children.Insert(0, newItem);
            }
            else
            {
                Children.Add(newItem);
            }
        }
    }
}
