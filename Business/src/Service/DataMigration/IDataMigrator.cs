/*
 * Declares a data migration between two storage model version numbers, run asynchronously.
 */
using System.Threading.Tasks;

namespace Business.Service.DataMigration
{
    internal interface IDataMigrator
    {
        int FromDataStorageModelVersion { get; }
        int ToDataStorageModelVersion { get; }

        Task  MigrateDataAsync();
    }
}
