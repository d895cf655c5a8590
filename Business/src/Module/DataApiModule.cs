/*
 * Autofac module that registers the REST API client services. Each concrete service is mapped to
 * its contract interface with a single shared lifetime. Consumers ask the container for the
 * interface, and every consumer in the container gets the same instance, created the first time it
 * is resolved.
 */
using Autofac;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Service.ContentEncryption;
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
using Data.RestApi.Contract.Service.Authentication;
using Data.RestApi.Contract.Service.Compatibility;
using Data.RestApi.Contract.Service.Company;
using Data.RestApi.Contract.Service.Dashboard;
using Data.RestApi.Contract.Service.Demo;
using Data.RestApi.Contract.Service.Document;
using Data.RestApi.Contract.Service.Project;
using Data.RestApi.Contract.Service.PushNotification;
using Data.RestApi.Contract.Service.Resource;
using Data.RestApi.Contract.Service.Support;
using Data.RestApi.Service.Authentication;
using Data.RestApi.Service.Compatibility;
using Data.RestApi.Service.Company;
using Data.RestApi.Service.Dashboard;
using Data.RestApi.Service.Demo;
using Data.RestApi.Service.Document;
using Data.RestApi.Service.Project;
using Data.RestApi.Service.PushNotification;
using Data.RestApi.Service.Resource;
using Data.RestApi.Service.Support;
using Realms;

namespace Business.Module
{
	internal class DataApiModule : Autofac.Module
	{
		/// <summary>
		/// Runs when the module is registered with a ContainerBuilder. It only adds registrations
		/// and resolves nothing itself.
		/// </summary>
		protected override void Load(ContainerBuilder builder)
		{
			// Autofac's Module.Load has no registrations of its own, so calling it first adds
			// nothing but keeps the usual override pattern.
			base.Load(builder);
			// As<I>() replaces the default self-registration, so only the interface can be
			// resolved, not the concrete type. SingleInstance makes one instance per container,
			// and the container disposes it if it is IDisposable.
			builder.RegisterType<RestApiProjectService>().As<IRestApiProjectService>().SingleInstance();
			builder.RegisterType<RestApiDemoProjectService>().As<IRestApiDemoProjectService>().SingleInstance();
			// Single sign-on and regular authentication are separate contracts with separate
			// instances, even though they share the authentication area.
			builder.RegisterType<RestApiSingleSignOnService>().As<IRestApiSingleSignOnService>().SingleInstance();
			builder.RegisterType<RestApiAuthenticationService>().As<IRestApiAuthenticationService>().SingleInstance();
			builder.RegisterType<RestApiCompanyService>().As<IRestApiCompanyService>().SingleInstance();
			builder.RegisterType<RestApiCompatibilityService>().As<IRestApiCompatibilityService>().SingleInstance();
			// Device registration has its own contract, separate from the push notification
			// service registered below.
			builder.RegisterType<RestApiDeviceRegistrationService>().As<IRestApiDeviceRegistrationService>().SingleInstance();
			builder.RegisterType<RestApiDocumentService>().As<IRestApiDocumentService>().SingleInstance();
			builder.RegisterType<RestApiPushNotificationService>().As<IRestApiPushNotificationService>().SingleInstance();
			builder.RegisterType<RestApiDashboardService>().As<IRestApiDashboardService>().SingleInstance();
			builder.RegisterType<RestApiResourceService>().As<IRestApiResourceService>().SingleInstance();
			// All twelve services follow the same pattern, so a new REST service should be added
			// here the same way to keep one shared instance.
			builder.RegisterType<RestApiSupportService>().As<IRestApiSupportService>().SingleInstance();
		}
	}
}
