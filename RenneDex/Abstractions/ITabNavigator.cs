/*
 * Switches to the tab for a page model type, reporting success as a bool.
 */
using RenneDex.PageModels;
namespace RenneDex.Abstractions
{
    public interface ITabNavigator
    {
        bool SwitchToTab<TPageModel>() where TPageModel : SolbeLioBasePageModel;
    }
}
