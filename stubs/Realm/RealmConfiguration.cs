// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: what a database is opened with.
using System;

namespace Realms
{
    /// <summary>
    /// What a <see cref="Realm"/> is opened with: its database path, schema and version.
    /// </summary>
    public abstract class RealmConfigurationBase
    {
        protected RealmConfigurationBase(string databasePath)
        {
            DatabasePath = databasePath;
        }

        /// <summary>
        /// The database path; realms opened on the same path share their objects.
        /// </summary>
        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        /// <summary>
        /// The model classes the database holds.
        /// </summary>
        public Type[] Schema { get; set; }

        /// <summary>
        /// Kept with the configuration; the database is held unencrypted.
        /// </summary>
        public byte[] EncryptionKey { get; set; }
    }

    /// <summary>
    /// Configuration of a local database.
    /// </summary>
    public class RealmConfiguration : RealmConfigurationBase
    {
        /// <summary>
        /// Moves the objects of a database kept at <paramref name="oldSchemaVersion"/> to the
        /// configured schema version.
        /// </summary>
        public delegate void MigrationCallbackDelegate(Migration migration, ulong oldSchemaVersion);

        public RealmConfiguration(string optionalPath)
            : base(optionalPath)
        {
        }

        public MigrationCallbackDelegate MigrationCallback { get; set; }

        /// <summary>
        /// Kept with the configuration; the database's file is never compacted.
        /// </summary>
        public Func<ulong, ulong, bool> ShouldCompactOnLaunch { get; set; }
    }

    /// <summary>
    /// The database before and after a schema version change, given to the migration callback.
    /// </summary>
    public sealed class Migration
    {
        internal Migration(Realm oldRealm, Realm newRealm)
        {
            OldRealm = oldRealm;
            NewRealm = newRealm;
        }

        public Realm OldRealm { get; }

        public Realm NewRealm { get; }
    }

    /// <summary>
    /// A write transaction; disposing it without <see cref="Commit"/> rolls it back.
    /// </summary>
    public sealed class Transaction : IDisposable
    {
        private readonly Realm _realm;
        private Action _rollback;

        internal Transaction(Realm realm, Action rollback)
        {
            _realm = realm;
            _rollback = rollback;
        }

        public void Commit()
        {
            _realm.Store.WriteFile();
            End();
            _realm.Store.RaiseCommitted();
        }

        /// <summary>
        /// Puts back the objects, their values and their links as they stood when the transaction
        /// began.
        /// </summary>
        public void Rollback()
        {
            _rollback?.Invoke();
            End();
        }

        public void Dispose()
        {
            if (_rollback != null)
            {
                Rollback();
            }
        }

        private void End()
        {
            if (_rollback == null)
            {
                throw new InvalidOperationException("The transaction has ended.");
            }

            _rollback = null;
            _realm.EndTransaction();
        }
    }
}
