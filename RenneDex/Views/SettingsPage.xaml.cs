/*
 * Settings screen built from compiled XAML, declared as the page for SettingsPageModel through
 * both page interfaces.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenneDex.PageModels;

using NinjaMvvm.Xam.Abstractions;

using Xamvvm;

namespace RenneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage, IPage<SettingsPageModel>, IBasePage<SettingsPageModel>
    {
        public SettingsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
