/*
 * Holds the outcome of one scan for binding: five outcome flags, the worker's name, and the
 * commands that acknowledge an outcome. Setting any flag to true clears the other four, so at most
 * one can be true. LoadFromWorkStatus picks a single flag from a WorkerStatus and derives
 * RequiresAcknowledgement from it. Clear resets everything before the next scan.
 */
using System.Windows.Input;
using RenneDex.Abstractions;
using NinjaMvvm;
using NinjaMvvm.Xam;

namespace RenneDex.Models
{
    public class ScanResultModel : ViewModelBase
    {
        public bool ScanPassedButAlreadyScanned
        {
            get => GetField<bool>();
            set
            {
                // Only a true value clears the other flags. Each of those clears assigns false, so
                // the nested setters do not cascade any further. Assigning false leaves the other
                // flags untouched.
                if (value)
                {
                    ScanPassed = false;
                    ScanUnknown = false;
                    ScanFailed = false;
                    ScanPassedButExpiringSoon = false;
                }

                // The other flags are cleared before this value is stored, so their changes are
                // stored first.
                SetField(value);
            }
        }

        public bool ScanPassedButExpiringSoon
        {
            get => GetField<bool>();
            set
            {
                if (value)
                {
                    ScanPassed = false;
                    ScanUnknown = false;
                    ScanFailed = false;
                    ScanPassedButAlreadyScanned = false;
                }

                SetField(value);
            }
        }

        public bool ScanUnknown
        {
            get => GetField<bool>();
            set
            {
                if (value)
                {
                    ScanPassed = false;
                    ScanFailed = false;
                    ScanPassedButAlreadyScanned = false;
                    ScanPassedButExpiringSoon = false;
                }

                SetField(value);
            }
        }

        public bool ScanPassed
        {
            get => GetField<bool>();
            set
            {
                if (value)
                {
                    ScanFailed = false;
                    ScanUnknown = false;
                    ScanPassedButAlreadyScanned = false;
                    ScanPassedButExpiringSoon = false;
                }

                SetField(value);
            }
        }

        public bool ScanFailed
        {
            get => GetField<bool>();
            set
            {
                if (value)
                {
                    ScanPassed = false;
                    ScanUnknown = false;
                    ScanPassedButAlreadyScanned = false;
                    ScanPassedButExpiringSoon = false;
                }

                SetField(value);
            }
        }

        public string WorkerName
        {
            get => GetField<string>();
            set => SetField(value);
        }

        /// <summary>
        /// These commands are assigned by the owning page model. This model only exposes them for
        /// binding, and Clear leaves them in place.
        /// </summary>
        public ICommand AcknowledgeAlreadyScannedCommand
        {
            get => GetField<ICommand>();
            set => SetField(value);
        }

        public ICommand AcknowledgeFailedCommand
        {
            get => GetField<ICommand>();
            set => SetField(value);
        }

        public ICommand AcknowledgeUnrecognizedCommand
        {
            get => GetField<ICommand>();
            set => SetField(value);
        }

        public bool RequiresAcknowledgement
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// The order of checks sets precedence: a null status is unknown, and an invalid one is
        /// failed. For a valid status, already-scanned wins over expiring-soon, which wins over a
        /// plain pass. For example, a valid status with both HasAlreadyBeenScannedToday and
        /// ExpiringSoon true yields ScanPassedButAlreadyScanned.
        /// </summary>
        public void LoadFromWorkStatus(WorkerStatus status)
        {
            if (status == null)
            {
                ScanUnknown = true;
                // A null status has no name to show, so a fixed label is used instead.
                WorkerName = "Unrecognized";
            }
            else if (status.Valid)
            {
                if (status.HasAlreadyBeenScannedToday)
                {
                    ScanPassedButAlreadyScanned = true;
                }
                else if (status.ExpiringSoon)
                {
                    ScanPassedButExpiringSoon = true;
                }
                else
                {
                    ScanPassed = true;
                }

                WorkerName = status.Name;
            }
            else
            {
                ScanFailed = true;
                WorkerName = status.Name;
            }

            // A plain pass and expiring-soon need no acknowledgement. For example, a valid,
            // unscanned status that is expiring soon leaves this false.
            RequiresAcknowledgement = ScanFailed || ScanUnknown || ScanPassedButAlreadyScanned;
        }

        /// <summary>
        /// Sets every flag to false and clears the name, but keeps the acknowledgement commands.
        /// </summary>
        internal void Clear()
        {
            ScanFailed = false;
            ScanPassedButAlreadyScanned = false;
            ScanPassedButExpiringSoon = false;
            ScanPassed = false;
            ScanUnknown = false;
            RequiresAcknowledgement = false;
            WorkerName = null;
        }
    }
}
