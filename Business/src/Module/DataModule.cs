/*
 * Autofac module that wires the Realm database layer. It registers a per-call IRealmService, a
 * factory that creates one for a given configuration, and a singleton factory that maps a Realm
 * configuration back to its project. It also registers one singleton object remover for each Realm
 * model type. The resource remover is then wrapped by a decorator that also uses that project
 * factory to reach the project context. Everything is resolved later, when consumers ask for these
 * services, not when the module loads.
 */
using Autofac;
using Autofac.Features.Decorators;
using Business.Context.Project;
using Business.Context.User;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Service;
using Business.Contract.Service.ContentEncryption;
using Business.Implementation.Data.Remover;
using Business.Resource;
using Business.Service.Project;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Remover;
using Data.RealmDatabase.Remover.Bundle;
using Data.RealmDatabase.Remover.Dashboard;
using Data.RealmDatabase.Remover.Document;
using Data.RealmDatabase.Remover.Drawing;
using Data.RealmDatabase.Remover.DrillDown;
using Data.RealmDatabase.Remover.Form;
using Data.RealmDatabase.Remover.Issue;
using Data.RealmDatabase.Remover.Location;
using Data.RealmDatabase.Remover.Process;
using Data.RealmDatabase.Remover.Resource;
using Data.RealmDatabase.Remover.Team;
using Data.RealmDatabase.Service.Realm;
using Realms;
using System;
using System.Linq;

namespace Business.Module
{
	internal class DataModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			// No lifetime is given, so Autofac's default applies and every resolve creates a new
			// RealmService. This is what lets each configuration get its own service.
			builder.RegisterType<RealmService>().As<IRealmService>();

			// Callers get a Func that builds an IRealmService for a specific configuration. The
			// configuration is passed as a TypedParameter of type RealmConfigurationBase so that
			// it matches the service's constructor parameter of that type.
			builder.Register<Func<RealmConfiguration, IRealmService>>(c =>
			{
				// The context passed to a registration lambda cannot be used after the lambda
				// returns, so a lasting IComponentContext is resolved and captured for the
				// returned function.
				var contextTemp = c.Resolve<IComponentContext>();
				return conf => contextTemp.Resolve<IRealmService>(TypedParameter.From<RealmConfigurationBase>(conf));
			}).As<Func<RealmConfiguration, IRealmService>>();

			// One provider is shared across the container.
			builder.RegisterType<RealmServiceProvider>().As<IRealmServiceProvider>().SingleInstance();

			// Maps a Realm configuration to its IProject. It resolves Func providers instead of
			// the services themselves, so the encryption and project services are fetched each
			// time the function runs, not when the factory is built.
			builder.Register<Func<RealmConfigurationBase, IProject>>(c =>
			{
				var contentEncryptionServiceProvider = c.Resolve<Func<IContentEncryptionService>>();
				var projectServiceProvider = c.Resolve<Func<IProjectServiceInternal>>();

				return (RealmConfigurationBase conf) =>
				{
					// A database path that cannot be parsed as a URI yields null, not a project.
					if (!Uri.TryCreate(conf.DatabasePath, UriKind.RelativeOrAbsolute, out Uri fileUri))
					{
						return null;
					}

					// Takes the next-to-last path segment, which is the folder holding the
					// database file, and trims its slash. For example, /data/ABC/db.realm has the
					// segments "/", "data/", "ABC/" and "db.realm", which gives "ABC".
					var obfuscatedCode = fileUri.Segments[fileUri.Segments.Length - 2].Trim('/');
					// Blocks the calling thread until the folder name has been decrypted into a
					// project code.
					var code = contentEncryptionServiceProvider().DecryptStringAsync(obfuscatedCode).GetAwaiter().GetResult();

					// Blocks while loading all project status aggregates, then returns the first
					// project whose Code equals the decrypted code, or null if none matches.
					return projectServiceProvider().GetAllProjectStatusAggregatesAsync()
						  .ConfigureAwait(false).GetAwaiter().GetResult()
						  .Select(agg => agg.Project)
						  .FirstOrDefault(p => p.Code == code);
				};
			}).SingleInstance();

			// Each Realm model type is mapped to exactly one singleton remover through its closed
			// IRealmObjectRemover<T> interface.
			builder.RegisterType<RealmBundleRemover>().As<IRealmObjectRemover<RealmBundle>>().SingleInstance();
			builder.RegisterType<RealmDocumentBundleRemover>().As<IRealmObjectRemover<RealmDocumentBundle>>().SingleInstance();
			builder.RegisterType<RealmDashboardRemover>().As<IRealmObjectRemover<RealmDashboard>>().SingleInstance();
			builder.RegisterType<RealmDocumentRemover>().As<IRealmObjectRemover<RealmDocument>>().SingleInstance();
			builder.RegisterType<RealmLocalLinkedDocumentRemover>().As<IRealmObjectRemover<RealmLocalLinkedDocument>>().SingleInstance();
			builder.RegisterType<RealmDrawingRemover>().As<IRealmObjectRemover<RealmDrawing>>().SingleInstance();
			builder.RegisterType<RealmDrawingTagRemover>().As<IRealmObjectRemover<RealmDrawingTag>>().SingleInstance();
			builder.RegisterType<RealmDrawingSetRemover>().As<IRealmObjectRemover<RealmDrawingSet>>().SingleInstance();
			builder.RegisterType<RealmDrillDownRemover>().As<IRealmObjectRemover<RealmDrillDown>>().SingleInstance();
			// Form-related removers, one for each form child type such as comments, history,
			// participants and profiles.
			builder.RegisterType<RealmFormCommentRemover>().As<IRealmObjectRemover<RealmFormComment>>().SingleInstance();
			builder.RegisterType<RealmFormRemover>().As<IRealmObjectRemover<RealmForm>>().SingleInstance();
			builder.RegisterType<RealmFormDocumentRemover>().As<IRealmObjectRemover<RealmFormDocument>>().SingleInstance();
			builder.RegisterType<RealmFormFieldHistoryRemover>().As<IRealmObjectRemover<RealmFormFieldHistory>>().SingleInstance();
			builder.RegisterType<RealmFormStatusHistoryRemover>().As<IRealmObjectRemover<RealmFormStatusHistory>>().SingleInstance();
			builder.RegisterType<RealmFormAssigneeRemover>().As<IRealmObjectRemover<RealmFormAssignee>>().SingleInstance();
			builder.RegisterType<RealmFormUserParticipantRemover>().As<IRealmObjectRemover<RealmFormUserParticipant>>().SingleInstance();
			builder.RegisterType<RealmFormTeamParticipantRemover>().As<IRealmObjectRemover<RealmFormTeamParticipant>>().SingleInstance();
			builder.RegisterType<RealmFormSubscriberRemover>().As<IRealmObjectRemover<RealmFormSubscriber>>().SingleInstance();
			builder.RegisterType<RealmFormProfileRemover>().As<IRealmObjectRemover<RealmFormProfile>>().SingleInstance();
			builder.RegisterType<RealmInaccessibleFormPercentageCompleteRemover>().As<IRealmObjectRemover<RealmInaccessibleFormPercentageComplete>>().SingleInstance();
			// Issue-related removers follow the same one-type, one-remover pattern.
			builder.RegisterType<RealmIssueAssigneeRemover>().As<IRealmObjectRemover<RealmIssueAssignee>>().SingleInstance();
			builder.RegisterType<RealmIssueCommentRemover>().As<IRealmObjectRemover<RealmIssueComment>>().SingleInstance();
			builder.RegisterType<RealmIssueFieldHistoryRemover>().As<IRealmObjectRemover<RealmIssueFieldHistory>>().SingleInstance();
			builder.RegisterType<RealmIssueUserParticipantRemover>().As<IRealmObjectRemover<RealmIssueUserParticipant>>().SingleInstance();
			builder.RegisterType<RealmIssueTeamParticipantRemover>().As<IRealmObjectRemover<RealmIssueTeamParticipant>>().SingleInstance();
			builder.RegisterType<RealmIssueRemover>().As<IRealmObjectRemover<RealmIssue>>().SingleInstance();
			builder.RegisterType<RealmIssueStatusHistoryRemover>().As<IRealmObjectRemover<RealmIssueStatusHistory>>().SingleInstance();
			builder.RegisterType<RealmIssueSubscriberRemover>().As<IRealmObjectRemover<RealmIssueSubscriber>>().SingleInstance();
			builder.RegisterType<RealmIssueControllerRemover>().As<IRealmObjectRemover<RealmIssueController>>().SingleInstance();
			builder.RegisterType<RealmIssueProfileRemover>().As<IRealmObjectRemover<RealmIssueProfile>>().SingleInstance();
			builder.RegisterType<RealmIssueProfileTagRemover>().As<IRealmObjectRemover<RealmIssueProfileTag>>().SingleInstance();
			// Location, process and team removers follow the same pattern.
			builder.RegisterType<RealmLocationRemover>().As<IRealmObjectRemover<RealmLocation>>().SingleInstance();
			builder.RegisterType<RealmLocationTagRemover>().As<IRealmObjectRemover<RealmLocationTag>>().SingleInstance();
			builder.RegisterType<RealmProcessRemover>().As<IRealmObjectRemover<RealmProcess>>().SingleInstance();
			builder.RegisterType<RealmProcessUserParticipantRemover>().As<IRealmObjectRemover<RealmProcessUserParticipant>>().SingleInstance();
			builder.RegisterType<RealmProcessTeamParticipantRemover>().As<IRealmObjectRemover<RealmProcessTeamParticipant>>().SingleInstance();
			builder.RegisterType<RealmProcessControllerRemover>().As<IRealmObjectRemover<RealmProcessController>>().SingleInstance();
			builder.RegisterType<RealmProcessProfileRemover>().As<IRealmObjectRemover<RealmProcessProfile>>().SingleInstance();
			builder.RegisterType<RealmProcessProfileTagRemover>().As<IRealmObjectRemover<RealmProcessProfileTag>>().SingleInstance();
			builder.RegisterType<RealmTeamRemover>().As<IRealmObjectRemover<RealmTeam>>().SingleInstance();
			builder.RegisterType<RealmTeamUserRemover>().As<IRealmObjectRemover<RealmTeamUser>>().SingleInstance();
			builder.RegisterType<RealmTeamTagRemover>().As<IRealmObjectRemover<RealmTeamTag>>().SingleInstance();
			// This registration is the inner instance that the decorator below wraps.
			builder.RegisterType<RealmResourceRemover>().As<IRealmObjectRemover<RealmResource>>().SingleInstance();

			// Anyone resolving IRealmObjectRemover<RealmResource> gets the
			// RealmObjectRemoverWithResource wrapper, with the RealmResourceRemover passed in as
			// instance.
			builder.RegisterDecorator<IRealmObjectRemover<RealmResource>>((context, parameters, instance) =>
			{
				var projectContextProvider = context.Resolve<IProjectContextProvider>();
				var businessContextManager = context.Resolve<IBusinessContextManager>();
				var registerSynchronizationService = context.Resolve<IProjectSynchronizationScheduler>();
				// The same configuration-to-project factory registered above, reused here to find
				// which project a removed resource belongs to.
				var projectResolver = context.Resolve<Func<RealmConfigurationBase, IProject>>();

				// The project-context function runs on each call with the current user from the
				// business context manager at that moment. The project it passes may be null when
				// the factory finds no match.
				return new RealmObjectRemoverWithResource<RealmResource, IResource>(context.Resolve<ILoggerService>().GetLogger(typeof(RealmObjectRemoverWithResource<RealmResource, IResource>).Name),
																					instance,
																					(realmConf) => projectContextProvider.GetProjectContext(businessContextManager.CurrentUser, projectResolver(realmConf)),
																					context.Resolve<IRealmEntityResourceIdentifier>(), registerSynchronizationService);
			});
			// Registered after the decorator, which is fine because the decorator resolves the
			// scheduler only when it builds the wrapper.
			builder.RegisterType<ProjectSynchronizationScheduler>().As<IProjectSynchronizationScheduler>().SingleInstance();
		}
	}
}
