/*
 * Builds the Unity container that the app resolves its services from. The container is passed to
 * the SCMS client bootstrapper and to UnityIoC, then wired into Xamvvm, and finally the app's own
 * services are registered. InitIoC must run before Resolve, because Resolve reads the static
 * container that InitIoC assigns.
 */
using Unity;
using SCMS.Api.Client.UnityBootstrapper;
using Acr.UserDialogs;
using NinjaMvvm.Xam;
using RenneDex.Abstractions;
using RenneDex.Validation.Abstractions;
using SCMS.Api.Client.Abstractions;
using RenneDex.Validation;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using FaultlessExecution;
using FaultlessExecution.Abstractions;
using Xamvvm;
using RenneDex.PageModels;

namespace RenneDex
{
    public static class IoCContainer
    {
        static IUnityContainer _container;

		public static IUnityContainer InitIoC()
        {
            _container = new UnityContainer();

            UnityIocContainer.Init(_container);
            UnityIoC.Init(_container);
            // Resolving IXamvvmIoC here depends on one of the Init calls above having registered
            // it, so this line must stay after them.
            XamvvmIoC.Instance = _container.Resolve<IXamvvmIoC>();

            _container.RegisterType<IModelValidator<LoginPageModel>, LoginPageModel.LoginPageModelValidator>();
            _container.RegisterType<IModelValidator<ManualLookupPageModel>, ManualLookupPageModel.ManualLookupPageModelValidator>();
            _container.RegisterType<IModelValidator<ChangePasswordPageModel>, ChangePasswordPageModelValidator>();
            // RegisterType without a lifetime manager is transient, so each resolve builds a new
            // instance. AuthTokenProvider and ProjectCodeService still share state through their
            // static fields.
            _container.RegisterType<ILogger, AppCenterLogger>();
            _container.RegisterType<IProjectCodeService, ProjectCodeService>();
            _container.RegisterType<ITabNavigator, TabNavigator>();
            _container.RegisterType<IWorkerStatusService, WorkerStatusService>();
            _container.RegisterType<IAppSettings, AppSettings>();
            _container.RegisterType<IUserNoticeFaultlessExecutionService, UserNoticeFaultlessExecutionService>();
            _container.RegisterType<IQrCodeUrlParser, QrCodeUrlParser>();
            _container.RegisterType<IUserAppSettings, UserAppSettings>();


            // These register the existing shared dialog and settings objects for the interfaces
            // that UserNoticeFaultlessExecutionService and UserAppSettings take in their
            // constructors.
            _container.RegisterInstance(UserDialogs.Instance);
            _container.RegisterInstance(CrossSettings.Current);
            _container.RegisterType<IAuthTokenProvider, AuthTokenProvider>();
            _container.RegisterType<IApiClientSettings, ApiClientSettings>();

            // A singleton, so every consumer gets the same notifier instance.
            _container.RegisterSingleton<IModelValidationNotifier, ModelValidationNotifier>();

            _container.RegisterType<IFaultlessExecutionService, FaultlessExecutionService>();

            return _container;
        }

        /// <summary>
        /// Calling InitIoC again replaces the container, and later resolves come from the new one.
        /// </summary>
        public static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
