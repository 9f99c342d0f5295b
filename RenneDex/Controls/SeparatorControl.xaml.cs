/*
 * A BoxView whose look comes from compiled XAML; the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneDex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeparatorControl : BoxView
    {
        public SeparatorControl()
        {
            InitializeComponent();
        }
    }
}
