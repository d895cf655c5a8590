/*
 * Registers the permission subsystem with an Autofac container: the REST permission data service,
 * rule helpers, JSON rule storage, the permission service, one reactive subject per rule kind,
 * five kind-specific permission services, and the enum and rule converters. Rule storage is not
 * registered as a singleton; instead PermissionService receives a factory that builds one storage
 * service for a given user and project, bound to a file path for that pair. Each subject is a
 * single shared object exposed both as ISubject and as IObservable. A value pushed through one
 * view therefore reaches subscribers of the other.
 */
using Autofac;
using Autofac.Core;
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.Drawing;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.Process;
using Business.Helper.Permission;
using Business.Model.Converter.EntityConverter.Permission;
using Business.Model.Converter.EntityConverter.Permission.Form;
using Business.Model.Converter.EntityConverter.Permission.Issue;
using Business.Model.Converter.EntityConverter.Permission.Location;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Business.Model.Converter.EntityConverter.Permission.Process;
using Business.Model.Converter.EnumConverter.Permission;
using Business.Model.Converter.EnumConverter.Permission.Action;
using Business.Service.Permission;
using Business.Service.Permission.Drawing;
using Business.Service.Permission.Form;
using Business.Service.Permission.Issue;
using Business.Service.Permission.Location;
using Business.Service.Permission.Process;
using Business.Service.Project;
using Common.Contract.Converter;
using Common.Contract.Storage;
using Data.RestApi.Contract.Service.Permission;
using Data.RestApi.Service.Permission;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Business.Module
{
    internal class BusinessPermissionModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Data
            builder.RegisterType<RestApiPermissionService>().As<IRestApiPermissionService>().SingleInstance();

            // Business
            builder.RegisterType<PermissionRuleConditionHelper>().As<IPermissionRuleConditionHelper>().SingleInstance();
            builder.RegisterType<PermissionRuleOptionHelper>().As<IPermissionRuleOptionHelper>().SingleInstance();
            builder.RegisterType<PermissionRuleStorageFilePathProvider>().As<IPermissionRuleStorageFilePathProvider>().SingleInstance();
            // No lifetime is set, so Autofac's default of instance per dependency applies. Each
            // resolve returns a new storage service, which gives every user and project pair built
            // by the factory below its own instance.
            builder.RegisterType<PermissionRuleSetJsonStorageService>();
            // A single shared instance serves both the concrete type and
            // IProjectComponentArchiver.
            builder.RegisterType<PermissionRuleSetJsonStorageServiceProvider>().AsSelf().As<IProjectComponentArchiver>().SingleInstance();
            // The predicate picks only the constructor parameter typed as the user-and-project
            // storage factory. The second lambda supplies that parameter's value when
            // PermissionService is constructed.
            builder.RegisterType<PermissionService>().WithParameter((p, c) =>
            {
                return p.ParameterType == typeof(Func<IUser, IProject, IStorageService<IPermissionRuleSet>>);
            }, (p, c) =>
            {
                // The context passed in is only valid during the current resolve operation.
                // Resolving IComponentContext from it yields one that can safely be captured and
                // used later, when the factory is invoked.
                var context = c.Resolve<IComponentContext>();
                // The path provider is resolved once, when PermissionService is built, and is
                // captured by every storage service the factory creates.
                var storageFilePathProvider = context.Resolve<IPermissionRuleStorageFilePathProvider>();
                return new Func<IUser, IProject, IStorageService<IPermissionRuleSet>>((user, project) =>
                {
                    // The path is passed as a Func<string>, not a string, so it is computed each
                    // time the storage service calls it rather than when the storage is created.
                    // TypedParameter matches the constructor parameter by the type Func<string>.
                    return context.Resolve<PermissionRuleSetJsonStorageService>(TypedParameter.From<Func<string>>(() => storageFilePathProvider.GetFilePath(user, project)));
                });
            }).As<IPermissionService>().SingleInstance();
            builder.RegisterType<PermissionReloader>().As<IPermissionReloader>().SingleInstance();

            // RegisterInstance keeps this one Subject for the container's lifetime, and both
            // registered service types resolve to it. Removing either As clause would leave that
            // view unresolvable.
            builder
                .RegisterInstance(new Subject<IEnumerable<IDrawingPermissionRule>>())
                .As<ISubject<IEnumerable<IDrawingPermissionRule>>>()
                .As<IObservable<IEnumerable<IDrawingPermissionRule>>>();
            builder
                .RegisterInstance(new Subject<IEnumerable<IFormPermissionRule>>())
                .As<ISubject<IEnumerable<IFormPermissionRule>>>()
                .As<IObservable<IEnumerable<IFormPermissionRule>>>();
            builder
                .RegisterInstance(new Subject<IEnumerable<IIssuePermissionRule>>())
                .As<ISubject<IEnumerable<IIssuePermissionRule>>>()
                .As<IObservable<IEnumerable<IIssuePermissionRule>>>();
            builder
                .RegisterInstance(new Subject<IEnumerable<IProcessPermissionRule>>())
                .As<ISubject<IEnumerable<IProcessPermissionRule>>>()
                .As<IObservable<IEnumerable<IProcessPermissionRule>>>();
            builder
                .RegisterInstance(new Subject<IEnumerable<ILocationPermissionRule>>())
                .As<ISubject<IEnumerable<ILocationPermissionRule>>>()
                .As<IObservable<IEnumerable<ILocationPermissionRule>>>();

            // AutoActivate makes the container construct these singletons when it is built rather
            // than on first request. Their constructors therefore run before anything asks for
            // them.
            builder.RegisterType<LocationPermissionService>().As<ILocationPermissionService>().SingleInstance().AutoActivate();
            builder.RegisterType<IssuePermissionService>().As<IIssuePermissionService>().SingleInstance().AutoActivate();
            builder.RegisterType<DrawingPermissionService>().As<IDrawingPermissionService>().SingleInstance().AutoActivate();
            builder.RegisterType<ProcessPermissionService>().As<IProcessPermissionService>().SingleInstance().AutoActivate();
            builder.RegisterType<FormPermissionService>().As<IFormPermissionService>().SingleInstance().AutoActivate();

            builder.RegisterType<FormPermissionActionConverter>().As<IEnumConverter<FormPermissionAction>>().SingleInstance();
            builder.RegisterType<IssuePermissionActionConverter>().As<IEnumConverter<IssuePermissionAction>>().SingleInstance();
            builder.RegisterType<ProcessPermissionActionConverter>().As<IEnumConverter<ProcessPermissionAction>>().SingleInstance();
            builder.RegisterType<DrawingPermissionActionConverter>().As<IEnumConverter<DrawingPermissionAction>>().SingleInstance();
            builder.RegisterType<LocationPermissionActionConverter>().As<IEnumConverter<LocationPermissionAction>>().SingleInstance();
            builder.RegisterType<PermissionEffectConverter>().As<IEnumConverter<Contract.Model.Permission.PermissionEffect>>().SingleInstance();
            // AsSelf lets the PermissionRuleConverter registration below resolve this exact
            // converter by its concrete type.
            builder.RegisterType<PermissionResourceConverter>().AsSelf().As<IConverter<string, Type>>().SingleInstance();
            builder.RegisterType<PermissionRuleConverter>().WithParameter((p, c) =>
            {
                // Matching on both type and parameter name hands PermissionResourceConverter only
                // to the resourceTypeConverter parameter. Any other IConverter<string, Type>
                // parameter is resolved normally. Renaming that constructor parameter would stop
                // the match.
                return p.ParameterType == typeof(IConverter<string, Type>) && p.Name == "resourceTypeConverter";
            }, (p, c) => c.Resolve<PermissionResourceConverter>()).As<IPermissionRuleConverter>().SingleInstance();
            builder.RegisterType<FormPermissionRuleConverter>().As<IPermissionRuleConverter<IFormPermissionRule>>().SingleInstance();
            builder.RegisterType<IssuePermissionRuleConverter>().As<IPermissionRuleConverter<IIssuePermissionRule>>().SingleInstance();
            builder.RegisterType<ProcessPermissionRuleConverter>().As<IPermissionRuleConverter<IProcessPermissionRule>>().SingleInstance();
            builder.RegisterType<DrawingPermissionRuleConverter>().As<IPermissionRuleConverter<IDrawingPermissionRule>>().SingleInstance();
            builder.RegisterType<LocationPermissionRuleConverter>().As<IPermissionRuleConverter<ILocationPermissionRule>>().SingleInstance();
            builder.RegisterType<PermissionRuleConditionConverter>().As<IPermissionRuleConditionConverter>().SingleInstance();
            builder.RegisterType<PermissionRuleOptionConverter>().As<IPermissionRuleOptionConverter>().SingleInstance();
        }
    }
}
