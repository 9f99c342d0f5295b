/*
 * Code-behind for a content view whose XAML markup is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneDex.Views.Parts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanResultPart : ContentView
    {
        public ScanResultPart()
        {
            // Builds the markup-declared elements, so they exist before any later access.
            InitializeComponent();
        }
    }
}
