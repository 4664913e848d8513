/*
 * Shared contract for the database and console stores: add one or many records, remove given
 * records, and fetch up to a count of records, oldest first.
 */
using AM.Reporting.AppUsage.Types.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AM.Reporting.AppUsage.Client.Repository
{
    public interface IAppUsageRepository
    {
        void Add(AppUsageDbModel applicationModel);
        Task AddRange(IEnumerable<AppUsageDbModel> appUsageDbModels);
        void RemoveRange(List<AppUsageDbModel> appUsageModels);
        List<AppUsageDbModel> GetOldestRecords(int numOfRecords);
    }
}
