/*
 * A list cell for a nearby offender: each of its two button handlers reads the bound
 * NearbyOffender and raises an event carrying its OffenderID, and subscribers decide what to do
 * with it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GarneTec.Services.DTOs;

namespace GarneTec.Pages
{
    public partial class NearByOffenderCell : ViewCell
    {
        public event EventHandler<string> ViewDetailOffenderClicked;

        public event EventHandler<string> ViewLocationOffenderClicked;
        public NearByOffenderCell()
        {
            InitializeComponent();

        }

        private void ViewDetailOffenderButtonOnClicked (object sender, EventArgs e)
        {
            // The cast throws if BindingContext is not a NearbyOffender, and a null context makes
            // item.OffenderID throw.
            var item = (NearbyOffender)BindingContext;
            ViewDetailOffenderClicked?.Invoke(this, item.OffenderID);
        }

        private void ViewLocationOffenderButtonOnClicked (object sender, EventArgs e)
        {
            var item = (NearbyOffender)BindingContext;
            ViewLocationOffenderClicked?.Invoke(this, item.OffenderID);
        }
    }
}
