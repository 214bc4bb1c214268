/*
 * Forwards a name-search page's user actions to its page model. Offender cell events pass an
 * offender id to the model's detail or location command, and a tap unfocuses the search entry
 * before running the search command; when the binding context is another type, each handler does
 * nothing.
 */
using System;
using GarneTec.CustomControls.Cells;
using GarneTec.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarneTec.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindOffendersByNamePage : BasePage
    {
        public FindOffendersByNamePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            ListViewName.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null below raises ItemSelected again with a null item;
                // returning here ends that second call, so no row stays selected.
                if (e.SelectedItem == null)
                {
                    return;
                }
                ((ListView) sender).SelectedItem = null;
            };
        }

        void OffenderCell_OnViewDetailOffenderClicked(object sender, string offenderId)
        {
            (BindingContext as FindOffendersByNamePageModel)?.LoadOffenderDetailCommand.Execute(offenderId);
        }

        void OffenderCell_OnViewLocationOffenderClicked(object sender, string offenderId)
        {
            (BindingContext as FindOffendersByNamePageModel)?.OpenViewLocationSingleOffenderPageCommand.Execute(offenderId);
        }

        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var pageModel = BindingContext as FindOffendersByNamePageModel;
            if (pageModel != null)
            {
                SearchEntry.Unfocus();
                pageModel.SearchNameCommand.Execute(null);
            }
        }
    }
}
