/*
 * Stores usage records in a SQLite file inside a db folder under Registry.GetLocalPath(), creating
 * the folder and schema when the repository is built. Every operation opens its own short-lived
 * ApplicationUsageDbContext on that path, so no context is shared between calls, and each change
 * is saved before the method returns.
 */
using AM.Reporting.AppUsage.Types.Client;
using BraviDor.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AM.Reporting.AppUsage.Client.Repository
{
    public class ApplicationUsageDbRepository : IAppUsageRepository
    {
        private const string FileName = "ApplicationUsage.db";
        private readonly string _dbPath;

        public ApplicationUsageDbRepository()
        {
            _dbPath = GetPathToDb();
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(_dbPath))
            {
                // EnsureCreated builds the schema only when the database does not exist yet; it
                // does not migrate an existing file.
                context.Database.EnsureCreated();
            }
        }

        public void Add(AppUsageDbModel applicationModel)
        {
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(_dbPath))
            {
                context.Add(applicationModel);
                context.SaveChanges();
            }
        }

        public async Task AddRange(IEnumerable<AppUsageDbModel> appUsageDbModels)
        {
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(_dbPath))
            {
                context.AddRange(appUsageDbModels);
                await context.SaveChangesAsync();
            }
        }

        public void RemoveRange(List<AppUsageDbModel> appUsageModels)
        {
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(_dbPath))
            {
                // The records passed in are not tracked by this new context, so RemoveRange
                // attaches them and marks them deleted by key, and SaveChanges then issues the
                // deletes.
                context.RemoveRange(appUsageModels);
                context.SaveChanges();
            }
        }

        public List<AppUsageDbModel> GetOldestRecords(int numOfRecords)
        {
            using (ApplicationUsageDbContext context = new ApplicationUsageDbContext(_dbPath))
            {
                if (context.ApplicationUsages != null)
                {
                    // Sorting by StartTime ascending and taking numOfRecords gives the earliest
                    // entries. For example, 3 returns the three oldest records, a smaller table
                    // returns fewer, and 0 yields an empty list.
                    return context.ApplicationUsages.OrderBy(au => au.StartTime).Take(numOfRecords).ToList();
                }
                return new List<AppUsageDbModel>();
            }
        }

        private static string GetPathToDb()
        {
            string dbFolderPath = Path.Combine(Registry.GetLocalPath(), "db");
            if (!Directory.Exists(dbFolderPath))
            {
                Directory.CreateDirectory(dbFolderPath);
            }
            return Path.Combine(dbFolderPath, FileName);
        }
    }
}
