/*
 * Exercises both repository kinds through the shared interface. The console store must print every
 * field of each record in record order and keep nothing. The database store must return records by
 * earliest start time whatever the insertion order, keep them across instances, and delete only
 * the records passed to it.
 */
using AM.Reporting.AppUsage.Client.Repository;
using AM.Reporting.AppUsage.Types.Client;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace AM.Reporting.AppUsage.Client.Tests
{
    // One class: Console.Out and BRAVIDOR_LOCAL_PATH are process-wide, so these tests must not run in parallel.
    public class AppUsageRepositoryTests
    {
        /// <summary>
        /// Every field derives from name and hour, so hour alone sets start-time order and each
        /// printed line can be rebuilt; for example ("nine", 9) gives ProcessId 900 and Version
        /// "9.0".
        /// </summary>
        private static AppUsageDbModel Record(string name, int hour)
        {
            return new AppUsageDbModel
            {
                ProcessPath = "/usr/bin/" + name,
                ProcessId = hour * 100,
                ProcessName = name,
                Name = name + " app",
                Vendor = name + " vendor",
                Version = hour + ".0",
                UserName = name + " user",
                StartTime = new DateTime(2026, 1, 1, hour, 0, 0),
                Command = name + " --run"
            };
        }

        /// <summary>
        /// A new unique temp folder gives each test an empty database.
        /// </summary>
        private static string UseFreshLocalPath()
        {
            string localPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("BRAVIDOR_LOCAL_PATH", localPath);
            return localPath;
        }

        [Fact]
        public async Task ConsoleRepositoryPrintsEachRecordInOrderAndStoresNothing()
        {
            List<AppUsageDbModel> records = new List<AppUsageDbModel> { Record("first", 9), Record("second", 8) };
            IAppUsageRepository repository = new ApplicationUsageConsoleRepository();
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            // The finally block restores the real writer even if AddRange throws, so later output
            // is not lost.
            Console.SetOut(output);
            try
            {
                await repository.AddRange(records);
            }
            finally
            {
                Console.SetOut(original);
            }

            string printed = output.ToString();
            int position = 0;
            foreach (AppUsageDbModel record in records)
            {
                foreach (string line in new[]
                {
                    "Process Path: " + record.ProcessPath, "Process ID: " + record.ProcessId,
                    "Process Name: " + record.ProcessName, "App Name: " + record.Name,
                    "App Vendor: " + record.Vendor, "App Version: " + record.Version,
                    "Process User: " + record.UserName, "Process Start Time: " + record.StartTime,
                    "Process Commandline: " + record.Command
                })
                {
                    // Searching from the previous match forces the lines to appear in exactly this
                    // order, field by field and record by record; a miss returns -1 and fails the
                    // assert.
                    position = printed.IndexOf(line, position, StringComparison.Ordinal);
                    Assert.True(position >= 0, line);
                }
            }
            // The console store keeps nothing, so even a request for ten records comes back empty.
            Assert.Empty(repository.GetOldestRecords(10));
        }

        [Fact]
        public async Task DbRepositoryReturnsTheOldestRecordsFirst()
        {
            string localPath = UseFreshLocalPath();
            IAppUsageRepository repository = new ApplicationUsageDbRepository();
            repository.Add(Record("ten", 10));
            // Insertion order is ten, eight, eleven, nine.
            await repository.AddRange(new[] { Record("eight", 8), Record("eleven", 11), Record("nine", 9) });

            string dbPath = Path.Combine(localPath, "db", "ApplicationUsage.db");
            Assert.True(File.Exists(dbPath));

            // A second instance reads back, showing the records live in the database file.
            IAppUsageRepository reader = new ApplicationUsageDbRepository();
            List<AppUsageDbModel> oldest = reader.GetOldestRecords(3);
            // Ordering follows StartTime rather than insertion, and the limit of three drops
            // eleven.
            Assert.Equal(new[] { "eight", "nine", "ten" }, oldest.Select(r => r.ProcessName));
            // A count of zero yields an empty list.
            Assert.Empty(reader.GetOldestRecords(0));

            // Each call's context must dispose the connection it opened.
            bool disposed = false;
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(dbPath))
            {
                context.Database.GetDbConnection().Disposed += (sender, e) => disposed = true;
            }
            Assert.True(disposed);
        }

        [Fact]
        public async Task DbRepositoryRemovesOnlyTheGivenRecords()
        {
            UseFreshLocalPath();
            IAppUsageRepository repository = new ApplicationUsageDbRepository();
            await repository.AddRange(new[] { Record("eight", 8), Record("nine", 9), Record("ten", 10) });

            // The records to remove come from another instance; removing eight and nine must leave
            // only ten.
            repository.RemoveRange(new ApplicationUsageDbRepository().GetOldestRecords(2));

            Assert.Equal(new[] { "ten" }, new ApplicationUsageDbRepository().GetOldestRecords(10).Select(r => r.ProcessName));
        }
    }
}
