using Common.Contract.Logger;
using Business.Contract.Model.User;
using Common.Extension;
using System;
using System.IO;
using Realms;
using Business.Service.ContentEncryption;
using Business.Delegate;
using Data.RealmDatabase.Model.Project;

namespace Business.Context.User
{
    /// <summary>
    /// Provides a realm configuration which when creating the Realm database
    /// will only include projects (RealmProject, RealmDownloadedProject and RealmRevokedProject)
    /// as realm objects, thus only the project tables will be created
    /// on the user context database. Required in order to return a list of 
    /// the user's projects.
    /// </summary>
    internal class UserContextRealmConfigurationProvider: AbstractRealmConfigurationProvider, IUserContextRealmConfigurationProvider
    {
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;

        public UserContextRealmConfigurationProvider(
            ILogger logger,
            IBusinessFilePathDelegate businessFilePathDelegate,
            IRealmEncryptionKeyProvider realmEncryptionKeyProvider):
            base(logger, realmEncryptionKeyProvider)
        {
            businessFilePathDelegate.AssertNotNull(nameof(businessFilePathDelegate));

            _businessFilePathDelegate = businessFilePathDelegate;
        }

        /// <summary>
        /// Only these three types form the schema, so the user database holds only the project
        /// lists.
        /// </summary>
        protected override Type[] RealmObjects => new Type[] { typeof(RealmProject), typeof(RealmDownloadedProject), typeof(RealmRevokedProject) };

        public RealmConfiguration GetRealmConfiguration(IUser user)
        {
            // The database lives as "UserContextDatabase.realm" in the user's context directory,
            // so each user has a separate file.
            var databaseFilePath = Path.Combine(_businessFilePathDelegate.GetUserContextDirectoryPath(user), "UserContextDatabase.realm");
            return GetRealmConfiguration(databaseFilePath);
        }
    }
}
