/*
 * Plain data record of one process start, carrying its executable details, app metadata, user,
 * start time and command line; the repositories store, print and return these records.
 */
using System;

namespace AM.Reporting.AppUsage.Types.Client
{
    public class AppUsageDbModel
    {
        public int Id { get; set; }
        public string ProcessPath { get; set; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
        public string Name { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }
        public string UserName { get; set; }
        public DateTime StartTime { get; set; }
        public string Command { get; set; }
    }
}
