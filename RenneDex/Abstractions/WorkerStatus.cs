/*
 * Result of a worker check: validity, near expiry, name and whether the worker was already scanned
 * today.
 */
namespace RenneDex.Abstractions
{
    public class WorkerStatus
    {
        public bool ExpiringSoon { get; set; }
        public bool Valid { get; set; }
        public string Name { get; set; }
        public bool HasAlreadyBeenScannedToday { get; set; }
    }
}
