using Xamarin.Forms;
using System.Reflection;
using XLabs.Forms.Controls;

namespace GarneTec.Pages
{
    /// <summary>
    /// For Navigation commands, do not forget to set the BindingContext.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        private Command<System.Type> navigateCommand;
        public Command<System.Type> NavigateCommand
        {
            get
            {
                return navigateCommand;
            }

            set
            {
                // Skips the change notification when the same command is assigned again.
                if (Equals(navigateCommand, value))
                {
                    return;
                }

                navigateCommand = value;
                OnPropertyChanged(nameof(NavigateCommand));
            }
        }

        public BaseContentPage()
        {
            // Only a parameterless constructor is used; a page type without one is ignored and
            // nothing is pushed.
            NavigateCommand = new Command<System.Type>(async pageType =>
            {
                var constructors = pageType.GetTypeInfo().DeclaredConstructors;
                foreach (ConstructorInfo constructorInfo in constructors)
                {
                    if (constructorInfo.GetParameters().Length == 0)
                    {
                        Page page = (Page)constructorInfo.Invoke(null);
                        // PushAsync needs this page to sit inside a navigation page.
                        await Navigation.PushAsync(page);
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Adds the done button.
        /// If you do not pass any arguments, it will add on the ContentPage, with default name "Done"
        /// </summary>
        /// <param name="text">Text you want use.</param>
        /// <param name="page">Page where to add</param>
        public void AddDoneButton(string text = "Done", ContentPage page = null)
        {
            var doneButton = new ToolbarItem { Text = text };

            doneButton.Clicked += async (sender, e) =>
            {
                // Pops from this page's navigation stack, even when the button was added to
                // another page.
                await Navigation.PopModalAsync();
            };

            // With no page given, the button goes on this page.
            page = page ?? this;

            page.ToolbarItems.Add(doneButton);
        }
    }
}
