using RenneDex.PageModels;
using NinjaMvvm.Xam.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamvvm;

namespace RenneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectCodePage : ContentPage, IPage<ProjectCodePageModel>, IBasePage<ProjectCodePageModel>
    {
        /// <summary>
        /// Lists the recent project codes, takes a typed one, or skips; the page model does the rest.
        /// </summary>
        public ProjectCodePage()
        {
            InitializeComponent();
        }
    }
}
