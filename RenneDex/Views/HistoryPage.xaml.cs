/*
 * Page whose layout comes from compiled XAML, marked as the page for HistoryPageModel through
 * IPage.
 */
using FaultlessExecution.Abstractions;
using RenneDex.Controls;
using RenneDex.PageModels;
using NinjaMvvm.Xam.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage, IPage<HistoryPageModel>
    {
        public HistoryPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
