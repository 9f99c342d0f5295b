/*
 * Switches the app's main TabbedPage to the first tab whose page model is of the requested type.
 * It returns false when the main page isn't a TabbedPage or when no tab matches.
 */
using Xamarin.Forms;
using RenneDex.Abstractions;
using RenneDex.PageModels;
using NinjaMvvm;
using Plugin.Settings.Abstractions;

namespace RenneDex
{
    public class TabNavigator : ITabNavigator
    {
        public bool SwitchToTab<TPageModel>() where TPageModel : SolbeLioBasePageModel
				{
            var tabbedPage = Application.Current.MainPage as TabbedPage;

            if (tabbedPage?.Children == null) return false;

            foreach (var page in tabbedPage.Children)
            {
                if (page.BindingContext is TPageModel)
                {
                    tabbedPage.CurrentPage = page;

                    // A tab that has loaded before gets its data reloaded. ReloadDataAsync is not
                    // awaited, so true returns before the reload finishes.
                    if (page.BindingContext is SolbeLioBasePageModel bindingPagemodel && bindingPagemodel.HasEverBeenLoaded) bindingPagemodel.ReloadDataAsync();

                    return true;
                }

            }

            return false;
        }
    }
}
