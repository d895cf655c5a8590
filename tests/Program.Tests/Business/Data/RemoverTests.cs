/*
 * Resolves the Realm issue remover from the data module's registrations. It checks that removing
 * one issue also removes the comment and field history pointing at it, while another issue and its
 * comment stay.
 */
using System;
using System.IO;
using Autofac;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Project.Synchronization;
using Business.Module;
using Business.Resource;
using Business.Service.Project;
using Common.Contract.Logger;
using Program.Tests.Business.Contract;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Remover;
using Realms;
using Xunit;

namespace Program.Tests.Business.Data
{
    public class RemoverTests
    {
        [Fact]
        public void Removing_an_issue_removes_what_it_owns_and_nothing_else()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new DataModule());
            // The platform and business services the resource remover's decorator asks for.
            builder.RegisterInstance(Fake.Of<IProjectContextProvider>());
            builder.RegisterInstance(Fake.Of<IBusinessContextManager>());
            builder.RegisterInstance(Fake.Of<IProjectSynchronizationService>());
            builder.RegisterInstance(Fake.Of<IRealmEntityResourceIdentifier>());
            builder.RegisterInstance(Fake.Of<IContentEncryptionService>());
            builder.RegisterInstance(Fake.Of<IProjectServiceInternal>());
            // GetLogger answers NullLogger for any name; the other fakes answer defaults for every
            // member, which is enough for resolution.
            builder.RegisterInstance(Fake.Of<ILoggerService>((nameof(ILoggerService.GetLogger), new NullLogger())));
            using var container = builder.Build();
            var remover = container.Resolve<IRealmObjectRemover<RealmIssue>>();
            // A new file in the temp folder per run, so the store starts empty.
            var realm = Realm.GetInstance(new RealmConfiguration(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".realm")));

            // i1 owns comment c1 and history h1, while i2 and its comment c2 serve as the control
            // that must survive.
            realm.Write(() =>
            {
                var issue = realm.Add(new RealmIssue { Id = "i1" });
                var other = realm.Add(new RealmIssue { Id = "i2" });
                realm.Add(new RealmIssueComment { Id = "c1", Issue = issue });
                realm.Add(new RealmIssueFieldHistory { Id = "h1", Issue = issue });
                realm.Add(new RealmIssueComment { Id = "c2", Issue = other });
            });

            // Remove runs inside a write transaction and reports true for the removed issue.
            realm.Write(() => Assert.True(remover.Remove(realm, realm.Find<RealmIssue>("i1"))));

            Assert.Null(realm.Find<RealmIssueComment>("c1"));
            Assert.Null(realm.Find<RealmIssueFieldHistory>("h1"));
            // c2 belongs to i2, so the removal reaches only objects linked to i1.
            Assert.NotNull(realm.Find<RealmIssueComment>("c2"));
            Assert.NotNull(realm.Find<RealmIssue>("i2"));
        }
    }
}
