/*
 * A translucent black grid that stretches over its parent and shows a white spinner above a white
 * label, centred together. Its visibility and the spinner's running state both follow the binding
 * context's IsLoading. A page model therefore drives the overlay only by setting IsLoading and
 * LoadingText.
 */
using Xamarin.Forms;

namespace GarneTec.CustomControls
{
    /// <summary>
    /// Covers its RelativeLayout with a spinner and the page model's LoadingText while the page
    /// model's IsLoading is set.
    /// </summary>
    public class LoadingLayout : Grid
    {
        public LoadingLayout()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);
            // Only a RelativeLayout reads these attached constraints; inside any other parent they
            // have no effect, and the grid is sized like any other child.
            RelativeLayout.SetWidthConstraint(this, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(this, Constraint.RelativeToParent(parent => parent.Height));
            // No source is given, so the path resolves against the inherited BindingContext, which
            // must expose IsLoading.
            this.SetBinding(IsVisibleProperty, "IsLoading");

            var indicator = new ActivityIndicator { Color = Color.White };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");

            var label = new Label
            {
                FontSize = 15,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, "LoadingText");

            Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { indicator, label }
            });
        }
    }
}
