/*
 * Shared base for the app's page models that logs each reload failure, together with the concrete
 * page model type, after the base handling has run.
 */
using NinjaMvvm;
using NinjaMvvm.Xam;
using RenneDex.Abstractions;

namespace RenneDex.PageModels
{
    public class SolbeLioBasePageModel : XamPageModelBase
    {
        protected override void OnReloadDataFailed()
        {
            base.OnReloadDataFailed();
            IoCContainer.Resolve<ILogger>().LogError(this.LoadFailedException, $"Reload failed in PageModel {GetType()}");            
        }
    }
}
