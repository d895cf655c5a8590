/*
 * Supplies the Realm configuration for the application-wide database, whose schema holds only user
 * and stored-value objects. The file path is built from the application context directory and a
 * fixed file name. The rest of the configuration comes from the base class, together with the
 * logger and encryption key provider passed to it.
 */
using Business.Delegate;
using Business.Service.ContentEncryption;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Storage;
using Data.RealmDatabase.Model.User;
using System;
using System.IO;
using Realms;

namespace Business.Context.Application
{
    internal sealed class ApplicationContextRealmConfigurationProvider : AbstractRealmConfigurationProvider, IApplicationContextRealmConfigurationProvider
    {
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;

        public ApplicationContextRealmConfigurationProvider(ILogger logger,
            IBusinessFilePathDelegate businessFilePathDelegate,
            IRealmEncryptionKeyProvider realmEncryptionKeyProvider) : base(logger, realmEncryptionKeyProvider)
        {
            businessFilePathDelegate.AssertNotNull(nameof(businessFilePathDelegate));

            _businessFilePathDelegate = businessFilePathDelegate;
        }

        protected override Type[] RealmObjects =>
            new[]
            {
                typeof(RealmUser),
                typeof(RealmStorageValue)
            };

        public RealmConfiguration GetRealmConfiguration()
        {
            // Every call yields the same directory and file name, so each configuration points at
            // one shared database file.
            var dbPath = Path.Combine(_businessFilePathDelegate.GetAppContextDirectoryPath(), "ApplicationContextDatabase.realm");
            return GetRealmConfiguration(dbPath);
        }
    }
}
