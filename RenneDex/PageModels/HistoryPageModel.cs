/*
 * Loads worker status history for a chosen date range and shows it two ways: summary counts and a
 * time-ordered list of line items. The constructor fills TimeOptions with four ranges computed
 * from DateTime.Today and selects the first one, "Today", as the default. OnReloadDataAsync
 * fetches items for SelectedTimeOption's BeginDate and EndDate, groups them to compute the counts,
 * then rebuilds LineItems from scratch. Changing SelectedTimeOption after the first load starts a
 * new reload. ToggleMode flips SummaryMode, which starts as true.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using RenneDex.Abstractions;
using Acr.UserDialogs;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NinjaMvvm.Xam;
using NinjaMvvm;

namespace RenneDex.PageModels
{
    public class HistoryPageModel : SolbeLioBasePageModel
    {
        private readonly IWorkerStatusService _workerStatusService;
        private readonly IUserDialogs _userDialogs;

        public override string ViewTitle => "History";

        /// <summary>
        /// Dates are computed once, in the constructor, from DateTime.Today at that moment; a
        /// reload does not recompute them.
        /// </summary>
        public ObservableCollection<TimeOption> TimeOptions { get; } = new ObservableCollection<TimeOption>();

        /// <summary>
        /// Bindable range entry whose properties raise change notification through SetField;
        /// BeginDate and EndDate are passed to GetHistoryItemsAsync unchanged, nulls included.
        /// </summary>
        public class TimeOption : NotificationBase
        {
            public string Name
            {
                get
                {
                    return GetField<string>();
                }
                set
                {
                    SetField(value);
                }
            }

            public DateTime? BeginDate
            {
                get
                {
                    return GetField<DateTime?>();
                }
                set
                {
                    SetField(value);
                }
            }

            public DateTime? EndDate
            {
                get
                {
                    return GetField<DateTime?>();
                }
                set
                {
                    SetField(value);
                }
            }
        }

        public HistoryPageModel(IWorkerStatusService workerStatusService, IUserDialogs userDialogs)
        {
            _workerStatusService = workerStatusService;
            _userDialogs = userDialogs;

            // The summary view is the starting mode; ToggleMode switches to the line-item list and
            // back.
            SummaryMode = true;

            TimeOptions.Add(new TimeOption {
                Name = "Today",
                BeginDate = DateTime.Today,
                EndDate = DateTime.Today
            });

            TimeOptions.Add(new TimeOption {
                Name = "This Week",
                BeginDate = DateTime.Today.FirstDayOfWeek(),
                EndDate = DateTime.Today.LastDayOfWeek()
            });

            TimeOptions.Add(new TimeOption {
                Name = "Last Week",
                BeginDate = DateTime.Today.FirstDayOfPreviousWeek(),
                EndDate = DateTime.Today.LastDayOfPreviousWeek()
            });

            TimeOptions.Add(new TimeOption {
                Name = "This Month",
                BeginDate = DateTime.Today.FirstDayOfMonth(),
                EndDate = DateTime.Today.LastDayOfMonth()
            });

            // Sets the default selection; the setter reloads only when HasEverBeenLoaded is true.
            SelectedTimeOption = TimeOptions.First();
        }

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            // The loading dialog stays up until the using block ends, which includes the awaited
            // base reload call.
            using (_userDialogs.Loading("Loading..."))
            {
                var allItems = await _workerStatusService.GetHistoryItemsAsync(SelectedTimeOption.BeginDate, SelectedTimeOption.EndDate);
                var eligibleCount = 0;
                var ineligibleCount = 0;
                var unrecognizedCount = 0;
                // Items are grouped by status name, or by LookupId when there is no status name,
                // so repeated scans of the same worker count once. Example: two items with status
                // name N1 (Valid true) and one item with no status and LookupId L1 give two
                // groups: eligible 1, ineligible 0, unrecognized 1, DistinctCount 2, TotalCount 3.
                var lookupIdGroups = allItems.GroupBy(x => x?.Status?.Name ?? x.LookupId).ToList();
                List<LineItem> items;

                foreach (var lookupIdGroup in lookupIdGroups)
                {
                    // Each group is classified only by its first item: no status counts as
                    // unrecognized, a status with Valid true as eligible, and anything else as
                    // ineligible.
                    var item = lookupIdGroup.First();
                    var status = item.Status;
                    if (status == null)
                    {
                        unrecognizedCount++;
                    }
                    else if (status.Valid)
                    {
                        eligibleCount++;
                    }
                    else
                    {
                        ineligibleCount++;
                    }
                }

                EligibleCount = eligibleCount;
                IneligibleCount = ineligibleCount;
                UnrecognizedCount = unrecognizedCount;
                // DistinctCount is the number of groups and TotalCount is the raw item count, so
                // TotalCount is never less than DistinctCount.
                DistinctCount = lookupIdGroups.Count;
                TotalCount = allItems.Count();

                items = new List<LineItem>();
                // The list holds every fetched item, oldest first, rather than one row per group.
                foreach (var item in allItems.OrderBy(x => x.Timestamp))
                {
                    // Time holds the short date and the time on two lines separated by CRLF; the
                    // 'h:mm:ss tt' pattern gives a time such as "3:05:09 PM".
                    items.Add(new LineItem
                    {
                        Name = item.Status?.Name,
                        Description = GetStatusDescription(item.Status),
                        Time = $"{item.Timestamp.ToShortDateString()}\r\n{item.Timestamp.ToString("h:mm:ss tt")}",
                        Status = item.Status
                    });
                }

                // A new collection is assigned instead of editing the old one, so bindings see a
                // single property change for the whole list.
                LineItems = new ObservableCollection<LineItem>(items);

                return await base.OnReloadDataAsync(cancellationToken);
            }
        }

        /// <summary>
        /// Maps a status to the label shown on each line item, using the same three-way rule as the
        /// summary counts: null gives "Unrecognized", Valid true gives "Eligible", and anything
        /// else gives "Ineligible".
        /// </summary>
        private string GetStatusDescription(WorkerStatus status)
        {
            if (status == null)
                return "Unrecognized";
            if (status.Valid)
                return "Eligible";
            return "Ineligible";
        }

        /// <summary>
        /// SetField returns true only when the value actually changed, so choosing the same option
        /// again does nothing, and no reload happens before the page has been loaded once.
        /// </summary>
        public TimeOption SelectedTimeOption
        {
            get
            {
                return GetField<TimeOption>();
            }
            set
            {
                if (SetField(value) && HasEverBeenLoaded)
                {
                    ReloadDataAsync();
                }
            }
        }

        public int DistinctCount
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        public int TotalCount
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        public int EligibleCount
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        public int IneligibleCount
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        /// <summary>
        /// This setter also updates HasUnrecognized, which stays true exactly when the count is
        /// above zero as long as the count is only assigned here.
        /// </summary>
        public int UnrecognizedCount
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
                HasUnrecognized = value > 0;
            }
        }

        public bool HasUnrecognized
        {
            get
            {
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        public bool SummaryMode
        {
            get
            {
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        public ObservableCollection<LineItem> LineItems
        {
            get
            {
                return GetField<ObservableCollection<LineItem>>();
            }
            set
            {
                SetField(value);
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand that wraps ToggleMode.
        /// </summary>
        public RelayCommand ToggleModeCommand => new RelayCommand((param) => ToggleMode());

        public void ToggleMode()
        {
            SummaryMode = !SummaryMode;
        }

        /// <summary>
        /// One row of the history list; Status keeps the original record alongside its display
        /// strings, and Name is null when the item had no status.
        /// </summary>
        public class LineItem : NotificationBase
        {
            public string Time {
                get
                {
                    return GetField<string>();
                }
                set
                {
                    SetField(value);
                }
            }

            public string Name
            {
                get
                {
                    return GetField<string>();
                }
                set
                {
                    SetField(value);
                }
            }

            public string Description
            {
                get
                {
                    return GetField<string>();
                }
                set
                {
                    SetField(value);
                }
            }

            public WorkerStatus Status
            {
                get
                {
                    return GetField<WorkerStatus>();
                }
                set
                {
                    SetField(value);
                }
            }
        }
    }
}
