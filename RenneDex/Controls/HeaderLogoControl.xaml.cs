/*
 * Code-behind for a XAML content view whose constructor just loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneDex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderLogoControl : ContentView
    {
        public HeaderLogoControl()
        {
            InitializeComponent();
        }
    }
}
