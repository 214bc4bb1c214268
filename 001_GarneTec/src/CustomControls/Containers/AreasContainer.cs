/*
 * Turns a bound sequence into a vertical column of AreaCell views, each with one item as its
 * BindingContext, with 1-unit-high white rules between them. Setting ItemsSource or ShowSeparator
 * discards every child and builds the column again. Changes made inside the same collection object
 * are not picked up until the property is set anew. The container only forwards taps, which each
 * cell reports with its item, to TappedCommand.
 */
using System.Collections;
using System.Windows.Input;
using GarneTec.CustomControls.Cells;
using Xamarin.Forms;

namespace GarneTec.CustomControls.Containers
{
    /// <summary>
    /// Stacks one AreaCell per item of ItemsSource, rebuilt whenever ItemsSource is replaced; a
    /// tapped cell runs TappedCommand with its item.
    /// </summary>
    public class AreasContainer : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(AreasContainer),
                propertyChanged: (bindable, oldValue, newValue) => ((AreasContainer)bindable).BuildCells());

        /// <summary>
        /// Defaults to true; toggling it at runtime rebuilds the whole column, just as replacing
        /// ItemsSource does.
        /// </summary>
        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(AreasContainer), true,
                propertyChanged: (bindable, oldValue, newValue) => ((AreasContainer)bindable).BuildCells());

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(AreasContainer));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool ShowSeparator
        {
            get => (bool)GetValue(ShowSeparatorProperty);
            set => SetValue(ShowSeparatorProperty, value);
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        public AreasContainer()
        {
            // With zero spacing, cells touch, and the 1-unit separator is the only gap between
            // them.
            Spacing = 0;
        }

        private void BuildCells()
        {
            // Clearing first means a null source leaves the container empty rather than showing
            // the previous cells.
            Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                // Children.Count > 0 puts a rule only between cells. Three items give cell, rule,
                // cell, rule, cell, never a rule before the first or after the last.
                if (ShowSeparator && Children.Count > 0)
                {
                    Children.Add(new BoxView { BackgroundColor = Color.White, HeightRequest = 1 });
                }

                var cell = new AreaCell { BindingContext = item };
                cell.Tapped += OnCellTapped;
                Children.Add(cell);
            }
        }

        private void OnCellTapped(object sender, object item)
        {
            // CanExecute is asked with the tapped item. A null command, or one that refuses the
            // item, makes the tap do nothing.
            if (TappedCommand?.CanExecute(item) == true)
            {
                TappedCommand.Execute(item);
            }
        }
    }
}
