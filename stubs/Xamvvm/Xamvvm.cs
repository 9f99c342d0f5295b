// Stand-in for the Xamvvm package, which NuGet does not serve here: the app names only these types.
namespace Xamvvm
{
    /// <summary>The container the app hands to XamvvmIoC.Instance.</summary>
    public interface IXamvvmIoC
    {
    }

    public static class XamvvmIoC
    {
        public static IXamvvmIoC Instance { get; set; }
    }

    /// <summary>Marks a page as the view of TPageModel.</summary>
    public interface IBasePage<TPageModel> where TPageModel : class
    {
    }
}
