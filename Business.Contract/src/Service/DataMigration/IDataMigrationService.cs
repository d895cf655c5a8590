/*
 * Reports whether migration is needed and runs the data migration.
 */
using System.Threading.Tasks;

namespace Business.Contract.Service.DataMigration
{
    public interface IDataMigrationService
    {
        bool NeedMigration { get; }
        Task MigrateDataAsync();
    }
}
