/*
 * Xamarin.Forms page whose XAML is compiled at build time, tied to ManualLookupPageModel through
 * generic Xamvvm and NinjaMvvm page interfaces.
 */
using RenneDex.PageModels;
using NinjaMvvm.Xam.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamvvm;

namespace RenneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualLookupPage : ContentPage, IPage<ManualLookupPageModel>, IBasePage<ManualLookupPageModel>
    {
        public ManualLookupPage()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
