/*
 * Base for modal pages: AddDoneButton adds a toolbar item that sends an analytics event through
 * DependencyService and then closes the modal.
 */
using System;
using Xamarin.Forms;

namespace GarneTec.Pages
{
    public class BaseModalPage : ContentPage
    {
        public void AddDoneButton(string text = "Done", ContentPage page = null)
        {
            var doneButton = new ToolbarItem { Text = text };

            doneButton.Clicked += async (sender, e) =>
            {
                DependencyService.Get<IFirebaseAnalytics>().SendEvent("Debug_Offender_Details_Done");
                await Navigation.PopModalAsync();
            };

            // A null page puts the button on this page; the pop always uses this page's
            // Navigation.
            page = page ?? this;

            page.ToolbarItems.Add(doneButton);
        }
    }
}
