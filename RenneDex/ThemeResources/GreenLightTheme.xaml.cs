/*
 * Code-behind for a XAML-compiled resource dictionary; the constructor loads its resources through
 * InitializeComponent.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace RenneDex.ThemeResources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GreenLightTheme : ResourceDictionary
    {

        public GreenLightTheme()
        {
            InitializeComponent();
        }
    }
}
