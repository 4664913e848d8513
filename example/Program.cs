using AM.Reporting.AppUsage.Client.Repository;
using AM.Reporting.AppUsage.Types.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AM.Reporting.AppUsage.Client.Example
{
    public static class Program
    {
        /// <summary>
        /// Stores one record for each process name given, then sends the oldest three to the console
        /// and removes them from the database; what is left goes out with the next run.
        /// </summary>
        public static async Task Main(string[] args)
        {
            IAppUsageRepository store = new ApplicationUsageDbRepository();
            IAppUsageRepository report = new ApplicationUsageConsoleRepository();

            await store.AddRange(args.Select(processName => new AppUsageDbModel
            {
                ProcessName = processName,
                StartTime = DateTime.Now,
                UserName = Environment.UserName
            }));

            List<AppUsageDbModel> backlog = store.GetOldestRecords(3);
            await report.AddRange(backlog);
            store.RemoveRange(backlog);
        }
    }
}
