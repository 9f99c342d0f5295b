/*
 * Holds one history entry: a timestamp, a lookup id and the worker status found.
 */
using System;

namespace RenneDex.Abstractions
{
    public class HistoryItem
    {
        public DateTime Timestamp { get; set; }
        public string LookupId { get; set; }
        public WorkerStatus Status { get; set; }
    }
}
