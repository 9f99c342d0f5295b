/*
 * Login screen: a XAML-compiled content page paired with LoginPageModel through IPage, whose code
 * only builds the controls declared in its markup.
 */
using RenneDex.PageModels;
using NinjaMvvm.Xam.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamvvm;

namespace RenneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage, IPage<LoginPageModel>
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
