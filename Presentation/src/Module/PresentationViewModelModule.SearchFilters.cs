/*
 * Registers with Autofac the search filter view models, the factory delegates that create them
 * with runtime arguments, and a few related services such as the event tracker, the time span
 * formatter and the filter state persister. LoadSearchFilters is the single entry point and calls
 * the Register helpers in a fixed sequence. Most factories capture a lasting IComponentContext and
 * resolve the target type on each call, passing caller values as typed or named parameters. The
 * operator and value editor resolvers are exposed to consumers only as Func delegates bound to
 * their methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Http.Contract;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Helper;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Formatter.DateTime;
using Presentation.Implementation.Presentation.Provider.Resource;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using Presentation.ViewModel.UnifiedSearch.Persistence;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Adds every registration for this part of the module to the builder it receives, so the
        /// container built from that builder can resolve them.
        /// </summary>
        private void LoadSearchFilters(ContainerBuilder builder)
        {
            // Each resolved Func builds a fresh placeholder provider per call and wraps it in the
            // snackbar warning decorator. The resource view model therefore never receives the
            // undecorated provider, and no two view models share one. The plan viewer takes it by name.
            builder
                .Register(c =>
                {
                    // These delegates are Autofac parameterized factories: each matches its
                    // arguments to constructor parameters by type, so the provider argument
                    // replaces whatever IResourcePlaceHolderProvider would otherwise be injected.
                    var placeholderProviderFactory = c.Resolve<Func<IResourcePlaceHolderProvider>>();
                    var resourceViewModelFactory = c.Resolve<Func<IResource, IResourcePlaceHolderProvider, ViewModel.Resource.ResourceViewModel>>();
                    var placeholderProviderDecoratorFactory = c.Resolve<Func<IResourcePlaceHolderProvider, SnackbarWarningResourcePlaceHolderProviderDecorator>>();

                    return new Func<IResource, ViewModel.Resource.ResourceViewModel>(r =>
                    {
                        // A new undecorated provider is created for each call and is only
                        // reachable through the decorator built on the next line.
                        var placeholderProvider = placeholderProviderFactory();
                        var placeholderProviderDecorator = placeholderProviderDecoratorFactory(placeholderProvider);

                        return resourceViewModelFactory(r, placeholderProviderDecorator);
                    });
                })
                .AsSelf()
                .Named<Func<IResource, ViewModel.Resource.ResourceViewModel>>("SnackbarWarningPlaceholderProviderResourceViewModelFactory");

            // With SingleInstance, every consumer of IEventTracker shares one tracker, and
            // therefore the one logger it captured.
            builder.RegisterType<EventTracking.EventTracker>()
                .As<Contract.EventTracking.IEventTracker>()
                .SingleInstance();

            RegisterIssueViewModels(builder);

            RegisterProcessAreaViewModels(builder);

            RegisterProcessAnnotationViewModels(builder);

            RegisterUnifiedSearchFilterComponentViewModels(builder);

            // TimeSpanFormatter gets its IDateFormatter from a DateFormatter resolved with the
            // string "d" as a typed parameter, which Autofac matches to the DateFormatter
            // constructor parameter of type string.
            builder
                .RegisterType<TimeSpanFormatter>()
                .As<ITimeSpanFormatter>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IDateFormatter),
                    (p, c) => c.Resolve<DateFormatter>(TypedParameter.From("d"))));

            RegisterTaskViewModels(builder);

            RegisterIssueSingletonViewModels(builder);
            RegisterProcessAreaSingletonViewModels(builder);
            RegisterProcessAnnotationSingletonViewModels(builder);
        }

        /// <summary>
        /// Registers the issue state view models, the issue screens and the issue template
        /// providers.
        /// </summary>
        private static void RegisterIssueViewModels(ContainerBuilder builder)
        {

            // Registered as its own type with Autofac's default lifetime, so each resolution
            // creates a new history view model.
            builder.RegisterType<IssueHistoryViewModel>();
        }

        private static void RegisterIssueSingletonViewModels(ContainerBuilder builder)
        {
        }

        private static void RegisterProcessAreaViewModels(ContainerBuilder builder)
        {
        }

        private static void RegisterProcessAreaSingletonViewModels(ContainerBuilder builder)
        {
        }

        private static void RegisterProcessAnnotationViewModels(ContainerBuilder builder)
        {
        }

        private static void RegisterProcessAnnotationSingletonViewModels(ContainerBuilder builder)
        {
        }

        private static void RegisterUnifiedSearchFilterComponentViewModels(ContainerBuilder builder)
        {

            // Self registration is needed because the factory below resolves this concrete type
            // with extra parameters.
            builder
                .RegisterType<TemplateFieldDataConditionBuilderViewModel>();

            builder
                .Register(c =>
                {
                    // The context c passed to a registration lambda is only valid during that
                    // resolution, so a lasting IComponentContext is resolved here for the delegate
                    // to use later.
                    var componentContext = c.Resolve<IComponentContext>();

                    // The id, title and template code are all strings, so they must be matched by
                    // constructor parameter name rather than by type; renaming those constructor
                    // parameters would leave them unmatched.
                    return new Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel>((picker, id, title, templateCode) =>
                        Autofac.ResolutionExtensions.Resolve<TemplateFieldDataConditionBuilderViewModel>(componentContext,
                            TypedParameter.From(picker),
                            new NamedParameter("id", id),
                            new NamedParameter("title", title),
                            new NamedParameter("templateCode", templateCode)));
                });

            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    // TypedParameter.From(v) takes its type from the generic argument, here
                    // object, so it fills a constructor parameter declared as object even when v
                    // is null.
                    return new Func<FieldTemplate, FieldDataOperator, object, FieldDataConditionViewModel>((ft, o, v) =>
                        Autofac.ResolutionExtensions.Resolve<FieldDataConditionViewModel>(componentContext,
                            TypedParameter.From(ft),
                            TypedParameter.From(v),
                            new ResolvedParameter(
                                (p, _) => p.ParameterType == typeof(Func<FieldType, FieldDataOperatorViewModel>),
                                (_, cc) =>
                                {
                                    // The operator o is not passed to the constructor directly; it
                                    // reaches the view model through this substituted operator
                                    // factory.
                                    Func<FieldDataOperator, FieldDataOperatorViewModel> fieldDataOperatorViewModelFactory = cc.Resolve<Func<FieldDataOperator, FieldDataOperatorViewModel>>();

                                    // The returned factory ignores its FieldType argument and
                                    // builds the view model for the operator o given to the outer
                                    // call, whatever field type the view model asks about.
                                    return new Func<FieldType, FieldDataOperatorViewModel>(t => fieldDataOperatorViewModelFactory(o));
                                })));
                });

            builder
                .RegisterType<FieldDataOperatorResolver>();

            builder
                .Register(c =>
                {
                    // The resolver is resolved once per resolution of this Func, and the method
                    // group delegate stays bound to that resolver instance.
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    return new Func<FieldType, FieldDataOperatorViewModel>(resolver.ResolveDefaultFieldDataOperators);
                });

            builder
                .Register(c =>
                {
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    // Consumers that need grouped operators for a field type resolve this
                    // delegate; each group has a string key.
                    return new Func<FieldType, IEnumerable<IGrouping<string, FieldDataOperatorViewModel>>>(resolver.ResolveFieldDataOperators);
                });

            builder
                .Register(c =>
                {
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    // This is the delegate that the ResolvedParameter in the condition factory
                    // above resolves to build the view model for a given operator.
                    return new Func<FieldDataOperator, FieldDataOperatorViewModel>(resolver.BuildFieldDataOperatorViewModel);
                });

            builder
                .RegisterType<ValueEditorResolver>();

            builder
                .Register(c =>
                {
                    ValueEditorResolver resolver = c.Resolve<ValueEditorResolver>();

                    // This overload builds an editor from a raw previous value passed as object;
                    // the one below takes the previous editor view model instead.
                    return new Func<FieldTemplate, FieldDataOperator, object, ValueEditorViewModel>(resolver.ResolveValueEditorWithPreviousValue);
                });

            builder
                .Register(c =>
                {
                    ValueEditorResolver resolver = c.Resolve<ValueEditorResolver>();

                    // Both value editor factories take a FieldTemplate and a FieldDataOperator and
                    // differ only in the type of their third argument, so consumers choose between
                    // them by delegate type.
                    return new Func<FieldTemplate, FieldDataOperator, ValueEditorViewModel, ValueEditorViewModel>(resolver.ResolveValueEditorWithPreviousEditorViewModel);
                });

            builder
                .RegisterType<IssueFieldTemplatePickerViewModel>();

            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    // The observer is matched by type, while the two template strings share a type
                    // and are matched by the constructor parameter names issueTemplateCode and
                    // selectedIssueTemplateId.
                    return new Func<IObserver<IssueFieldTemplateViewModel>, string, string, IssueFieldTemplatePickerViewModel>((observer, issueTemplateCode, selectedIssueTemplateId) =>
                        Autofac.ResolutionExtensions.Resolve<IssueFieldTemplatePickerViewModel>(componentContext,
                            TypedParameter.From(observer),
                            new NamedParameter("issueTemplateCode", issueTemplateCode),
                            new NamedParameter("selectedIssueTemplateId", selectedIssueTemplateId)));
                });

            builder
                .RegisterType<FormFieldTemplatePickerViewModel>();

            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    // As in the issue picker factory, the observer is matched by type and the two
                    // string arguments by the constructor parameter names formTemplateCode and
                    // selectedFormTemplateId.
                    return new Func<IObserver<IFormFieldTemplate>, string, string, FormFieldTemplatePickerViewModel>((observer, formTemplateCode, selectedFormTemplateId) =>
                        Autofac.ResolutionExtensions.Resolve<FormFieldTemplatePickerViewModel>(componentContext,
                            TypedParameter.From(observer),
                            new NamedParameter("formTemplateCode", formTemplateCode),
                            new NamedParameter("selectedFormTemplateId", selectedFormTemplateId)));
                });

            builder
                .RegisterType<IssueFieldTemplatePickerViewModel>();

            builder.RegisterType<FormFieldTemplatePickerViewModel>();

            // The persister receives its storage directory as a Func<string> instead of a fixed
            // string, so the directory is computed each time the delegate is invoked.
            builder
                .RegisterType<JsonFileUnifiedSearchFiltersStatePersister>()
                .As<IUnifiedSearchFiltersStatePersister>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(Func<string>),
                    (p, c) =>
                    {
                        var fileStorageHelper = c.Resolve<IFileStorageHelper>();
                        var userManager = c.Resolve<IUserManager>();
                        var projectManager = c.Resolve<IProjectManager>();

                        // LoggedInUser and CurrentProject are read on every invocation, so after
                        // the current project changes, the returned path follows the new project.
                        // The three helper services are captured once, when the persister is
                        // resolved.
                        return new Func<string>(() => fileStorageHelper.GetProjectContextDirectoryPath(userManager.LoggedInUser, projectManager.CurrentProject));
                    }));
        }

        private static void RegisterTaskViewModels(ContainerBuilder builder)
        {
        }
    }
}
