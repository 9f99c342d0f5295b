/*
 * Hosts the app's main set of pages and does one-time setup after login. On reload it resolves and
 * binds five child pages in a fixed order: project code, scanner, manual lookup, history and
 * settings. It does this only while Pages is empty, so repeated reloads do not add duplicate
 * pages. On the first load only, it asks the worker status service to preload today's scan cache.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamvvm;
using Xamarin.Forms;
using NinjaMvvm.Xam.Abstractions;
using RenneDex.Abstractions;
using FaultlessExecution.Abstractions;
using System.Linq;

namespace RenneDex.PageModels
{
    public class MainPageModel : SolbeLioBasePageModel
    {
        private readonly IPageResolver _pageResolver;
        private readonly ILogger _logger;
        private readonly IWorkerStatusService _workerStatusService;
        private readonly IFaultlessExecutionService _faultlessExecutionService;

        /// <summary>
        /// Bound list of child pages, in the order in which they are added on the first reload.
        /// </summary>
        public ObservableCollection<Page> Pages { get; } = new ObservableCollection<Page>();

        public MainPageModel(IPageResolver pageResolver, ILogger logger, IWorkerStatusService workerStatusService, IFaultlessExecutionService faultlessExecutionService)
        {
            _pageResolver = pageResolver;
            _logger = logger;
            _workerStatusService = workerStatusService;
            _faultlessExecutionService = faultlessExecutionService;
        }

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            if (!Pages.Any())
            {
                var page = _pageResolver.GetAndBindPage<ProjectCodePageModel>();
                Pages.Add(page);

                page = _pageResolver.GetAndBindPage<ScannerPageModel>();
                Pages.Add(page);

                page = _pageResolver.GetAndBindPage<ManualLookupPageModel>();
                Pages.Add(page);

                page = _pageResolver.GetAndBindPage<HistoryPageModel>();
                Pages.Add(page);

                page = _pageResolver.GetAndBindPage<SettingsPageModel>();
                Pages.Add(page);
            }

            // after the user has logged in, (first time set up), preload Today's Scan Cache
            if (!HasEverBeenLoaded)
            {
                // Runs through the faultless execution service, so a cache failure is only logged
                // and does not fail this reload.
                await _faultlessExecutionService.TryExecuteAsync(() => _workerStatusService.InitTodaysScanCache())
                    .OnExceptionAsync(x => _logger.LogError(x.Exception, "Error initializing Today's Scan Cache"));
            }

            return await base.OnReloadDataAsync(cancellationToken);
        }
    }
}
