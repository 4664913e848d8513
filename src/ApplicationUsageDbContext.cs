using AM.Reporting.AppUsage.Types.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.Sqlite;

namespace AM.Reporting.AppUsage.Client.Repository
{
    public class ApplicationUsageDbContext : DbContext
    {
        private readonly string _pathToDb;
        public DbSet<AppUsageDbModel> ApplicationUsages { get; set; }

        public ApplicationUsageDbContext(string path)
        {
            _pathToDb = path;
        }

        /// <summary>
        /// Runs on each new context, so every context opens its own connection to the file given at
        /// construction and disposes it with itself.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The builder turns the path into a connection string, so a path with separators or
            // spaces becomes a valid DataSource.
            SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder { DataSource = _pathToDb };
            SqliteConnection connection = new SqliteConnection(connectionStringBuilder.ToString());

            optionsBuilder.UseSqlite(connection, contextOwnsConnection: true);
        }
    }
}
