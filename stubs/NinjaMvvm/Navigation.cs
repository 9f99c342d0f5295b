// Stand-in for the NinjaMvvm.Xam and NinjaMvvm.Xam.Unity packages, which NuGet does not serve
// here: pages found by their page model, bound to it, and shown as the app's root page.
using System;
using System.Linq;
using NinjaMvvm.Xam.Abstractions;
using Unity;
using Xamarin.Forms;
using Xamvvm;

namespace NinjaMvvm.Xam.Abstractions
{
    /// <summary>Marks a page as the view of TPageModel.</summary>
    public interface IPage<TPageModel> where TPageModel : class
    {
    }

    public interface IPageResolver
    {
        Page GetAndBindPage<TPageModel>() where TPageModel : XamPageModelBase;
    }

    public interface INavigator
    {
        void SetRootPage<TPageModel>(bool wrapInNavigationPage = false) where TPageModel : XamPageModelBase;
    }
}

namespace NinjaMvvm.Xam
{
    /// <summary>
    /// Creates the page class that implements IPage of the page model, binds it to a page model
    /// from the container, and reloads that model each time the page appears.
    /// </summary>
    public class PageResolver : IPageResolver
    {
        private readonly IUnityContainer _container;

        public PageResolver(IUnityContainer container)
        {
            _container = container;
        }

        public Page GetAndBindPage<TPageModel>() where TPageModel : XamPageModelBase
        {
            var pageType = typeof(TPageModel).Assembly.GetTypes()
                .FirstOrDefault(t => !t.IsAbstract && typeof(IPage<TPageModel>).IsAssignableFrom(t))
                ?? throw new InvalidOperationException($"No page implements IPage<{typeof(TPageModel).Name}>");
            var page = (Page)Activator.CreateInstance(pageType);
            var pageModel = _container.Resolve<TPageModel>();
            page.BindingContext = pageModel;
            page.Appearing += (sender, e) => pageModel.ReloadDataAsync();
            return page;
        }
    }

    public class Navigator : INavigator
    {
        private readonly IPageResolver _pageResolver;

        public Navigator(IPageResolver pageResolver)
        {
            _pageResolver = pageResolver;
        }

        public void SetRootPage<TPageModel>(bool wrapInNavigationPage = false) where TPageModel : XamPageModelBase
        {
            var page = _pageResolver.GetAndBindPage<TPageModel>();
            Application.Current.MainPage = wrapInNavigationPage ? new NavigationPage(page) : page;
        }
    }

    public static class NavigationComponent
    {
        /// <summary>Shows the page of TPageModel as the first page of the app.</summary>
        public static void Init<TPageModel>(Application app, INavigator navigator, bool wrapInNavigationPage)
            where TPageModel : XamPageModelBase
        {
            navigator.SetRootPage<TPageModel>(wrapInNavigationPage);
        }
    }

    public static class UnityIoC
    {
        public static void Init(IUnityContainer container)
        {
            container.RegisterType<IPageResolver, PageResolver>();
            container.RegisterType<INavigator, Navigator>();
            container.RegisterInstance<IXamvvmIoC>(new UnityXamvvmIoC());
        }

        private class UnityXamvvmIoC : IXamvvmIoC
        {
        }
    }
}

namespace NinjaMvvm.Xam.Converters
{
    public class NegativeBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
