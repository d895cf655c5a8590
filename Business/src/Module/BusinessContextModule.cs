/*
 * Registers the application, user and project contexts with Autofac. Each context type is
 * per-dependency, while its provider is a single shared instance that is also exposed as
 * IProjectComponentArchiver. PersistentProjectContext receives two factory delegates. Given a user
 * and a project, one resolves a fresh JSON storage service for automation rules and the other for
 * permission rule sets, and both are pointed at the project context directory. A
 * Func<IProjectContext> is also registered, and it always goes through the project context
 * provider and the business context manager.
 */
using Autofac;
using Business.Context.Application;
using Business.Context.Project;
using Business.Context.User;
using Business.Delegate;
using Business.Extension.Context;
using Business.Service.AutomationRule;
using Business.Service.Permission;
using Business.Service.Project;
using Common.Contract.Storage;
using Data.RestApi.Contract.Service.Permission;
using System;
using System.Collections.Generic;

namespace Business.Module
{
    public class BusinessContextModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder
                .RegisterType<ApplicationContextRealmConfigurationProvider>()
                .As<IApplicationContextRealmConfigurationProvider>()
                .SingleInstance();

            // Each resolve of IApplicationContext builds a new PersistentApplicationContext,
            // whereas the provider registered next is one shared instance.
            builder
                .RegisterType<PersistentApplicationContext>()
                .As<IApplicationContext>();

            // One provider instance serves both interfaces. As IProjectComponentArchiver it joins
            // the other archivers, so resolving IEnumerable<IProjectComponentArchiver> returns
            // them all.
            builder
                .RegisterType<SingletonApplicationContextProvider>()
                .As<IProjectComponentArchiver>()
                .As<IApplicationContextProvider>()
                .SingleInstance();

            builder
                .RegisterType<UserContextRealmConfigurationProvider>()
                .As<IUserContextRealmConfigurationProvider>()
                .SingleInstance();

            builder
                .RegisterType<PersistentUserContext>()
                .As<IUserContext>();

            builder
                .RegisterType<SingletonUserContextProvider>()
                .As<IProjectComponentArchiver>()
                .As<IUserContextProvider>()
                .SingleInstance();

            // One object serves as both the realm configuration provider and the database file
            // path provider.
            builder
                .RegisterType<ProjectContextRealmConfigurationProvider>()
                .As<IProjectContextRealmConfigurationProvider>()
                .As<IProjectContextDatabaseFilePathProvider>()
                .SingleInstance();

            // Each WithParameter picks a constructor parameter by its exact delegate type, so the
            // two Func parameters, which differ only in their storage type, get separate
            // factories.
            builder
                .RegisterType<PersistentProjectContext>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(System.Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, Common.Contract.Storage.IStorageService<IEnumerable<Data.RestApi.Contract.Service.AutomationRule.IAutomationRule>>>),
                    (p, c) =>
                    {
                        // This is resolved on every PersistentProjectContext construction, since
                        // that registration is per-dependency.
                        var filePathDelegate = c.Resolve<IBusinessFilePathDelegate>();
                        // The c argument is only valid during this resolve, but the delegate is
                        // called later, so a lasting context is captured instead.
                        var context = c.Resolve<IComponentContext>();

                        // The path is the project context directory from filePathDelegate,
                        // computed only when the storage invokes its Func<string>. The rule
                        // service's factory in BusinessAutomationRuleModule takes its path from
                        // IAutomationRuleStorageFilePathProvider instead.
                        return new Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, IStorageService<IEnumerable<Data.RestApi.Contract.Service.AutomationRule.IAutomationRule>>>(
                            (user, project) => context.Resolve<AutomationRulesJsonStorageService>(Autofac.TypedParameter.From(
                                new Func<string>(() => filePathDelegate.GetProjectContextDirectoryPath(user, project)))));
                    })
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(System.Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, Common.Contract.Storage.IStorageService<IPermissionRuleSet>>),
                    (p, c) =>
                    {
                        var filePathDelegate = c.Resolve<IBusinessFilePathDelegate>();
                        var context = c.Resolve<IComponentContext>();

                        // The permission delegate has the same shape: each call resolves a new
                        // PermissionRuleSetJsonStorageService, with the path delegate matched to
                        // its Func<string> parameter by TypedParameter.
                        return new Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, IStorageService<IPermissionRuleSet>>(
                            (user, project) => context.Resolve<PermissionRuleSetJsonStorageService>(Autofac.TypedParameter.From(
                                new Func<string>(() => filePathDelegate.GetProjectContextDirectoryPath(user, project)))));
                    })
                .As<IProjectContext>();

            builder
                .RegisterType<SingletonProjectContextProvider>()
                .As<IProjectComponentArchiver>()
                .As<IProjectContextProvider>()
                .SingleInstance();

            // The manager and provider are resolved once per resolve of this Func, and each call
            // of the returned delegate asks the provider again, so callers get the context the
            // provider returns at call time. Registering Func<IProjectContext> explicitly takes
            // precedence over Autofac's implicit Func support, so injecting it does not resolve
            // IProjectContext from the container directly.
            builder
                .Register(c => { var businessContextManager = c.Resolve<Contract.Manager.IBusinessContextManager>(); var projectContextProvider = c.Resolve<IProjectContextProvider>(); return (Func<IProjectContext>)(() => projectContextProvider.GetProjectContext(businessContextManager)); })
                .As<Func<IProjectContext>>();
        }
    }
}
