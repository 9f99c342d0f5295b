/*
 * Starts App Center analytics, crash reporting and distribution, loads the theme, then builds the
 * IoC container and opens the login page through the container's navigator; the lifecycle
 * overrides do nothing.
 */
using RenneDex.Abstractions;
using RenneDex.PageModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Distribute;
using NinjaMvvm.Xam;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Xaml;

namespace RenneDex
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            AppCenter.Start(new AppSettings().AppCenterSecret,
                             typeof(Analytics), typeof(Crashes), typeof(Distribute));
            ThemeManager.LoadTheme();

            // The container must be initialized here, before the Resolve calls below, since both
            // the logger and the navigator come from it.
            IoCContainer.InitIoC();
            DataGridComponent.Init();
            IoCContainer.Resolve<Abstractions.ILogger>();
           
                       var navigator = IoCContainer.Resolve<NinjaMvvm.Xam.Abstractions.INavigator>();
           
                       // Runs last because it needs the resolved navigator.
                       NavigationComponent.Init<LoginPageModel>(this, navigator, false);
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
