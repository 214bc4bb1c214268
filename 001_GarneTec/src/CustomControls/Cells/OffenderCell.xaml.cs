/*
 * A list cell for a bound Offender whose two click handlers cast the binding context to Offender
 * and raise the matching event with that offender's ID.
 */
using System;

using GarneTec.Services.DTOs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarneTec.CustomControls.Cells
{
    [XamlFilePath("CustomControls/Cells/OffenderCell.xaml")]
    public partial class OffenderCell : ViewCell
    {
        /// <summary>
        /// Subscribers receive this cell as sender and only the offender's ID.
        /// </summary>
        public event EventHandler<string> ViewDetailOffenderClicked;
        public event EventHandler<string> ViewLocationOffenderClicked;


        public OffenderCell()
        {
            InitializeComponent();

        }

        void ViewDetailOffenderButtonOnClicked(object sender, EventArgs e)
        {
            // A context of another type makes this cast throw, and a null context fails at
            // OffenderID.
            var offender = (Offender)BindingContext;

            this.ViewDetailOffenderClicked?.Invoke(this, offender.OffenderID);
        }

        void ViewLocationOffenderButtonOnClicked(object sender, EventArgs e)
        {
            var offender = (Offender)BindingContext;

            this.ViewLocationOffenderClicked?.Invoke(this, offender.OffenderID);
        }
    }
}
