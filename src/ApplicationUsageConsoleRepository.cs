/*
 * Implements the usage repository by printing each record to standard output instead of storing
 * it. AddRange passes records to Add one at a time, and the read and remove members keep nothing.
 */
using AM.Reporting.AppUsage.Types.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AM.Reporting.AppUsage.Client.Repository
{
    public class ApplicationUsageConsoleRepository : IAppUsageRepository
    {
        public void Add(AppUsageDbModel applicationModel)
        {
            // The leading newline and dashed rule separate consecutive records in the output.
            Console.WriteLine("\n -------------------------------------------");
            Console.WriteLine("Process Path: {0}", applicationModel.ProcessPath);
            Console.WriteLine("Process ID: {0}", applicationModel.ProcessId);
            Console.WriteLine("Process Name: {0}", applicationModel.ProcessName);
            Console.WriteLine("App Name: {0}", applicationModel.Name);
            Console.WriteLine("App Vendor: {0}", applicationModel.Vendor);
            Console.WriteLine("App Version: {0}", applicationModel.Version);
            Console.WriteLine("Process User: {0}", applicationModel.UserName);
            Console.WriteLine("Process Start Time: {0}", applicationModel.StartTime);
            Console.WriteLine("Process Commandline: {0}", applicationModel.Command);
        }

        public async Task AddRange(IEnumerable<AppUsageDbModel> appUsageDbModels)
        {
            foreach (var appUsageDbModel in appUsageDbModels)
            {
                // Each Add is awaited before the next one starts, so records print in enumeration
                // order without interleaving, though each runs on a pool thread.
                await Task.Run(() => Add(appUsageDbModel));
            }
        }

        public void RemoveRange(List<AppUsageDbModel> appUsageModels)
        {
        }

        public List<AppUsageDbModel> GetOldestRecords(int numOfRecords)
        {
            // Records are printed, not kept, so this always returns a fresh empty list, whatever
            // numOfRecords is.
            return new List<AppUsageDbModel>();
        }
    }
}
