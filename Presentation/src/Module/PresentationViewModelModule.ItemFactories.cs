/*
 * Registers factory delegates in an Autofac container builder. Each delegate turns a domain object
 * (an issue, form or process context, an issue, a process, or a field wrapper) into a view model
 * or a link-field wrapper. Most factories work in two steps: they resolve a service for that kind
 * of item, with the context as a typed parameter, and then resolve a shared view model, passing
 * the service as its interface type. This lets one view model class serve several kinds of item.
 * The link-field factories resolve converters and smaller factories once, up front. On each call
 * they convert the field template, build a location resolver and a controller, and pass everything
 * to the common LinkFieldWrapper factory.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reactive.Linq;
using Autofac;
using Autofac.Core;
using Business.Contract.Model;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Process;
using Business.Contract.Model.User;
using DynamicData;
using Common.Contract.Converter;
using Presentation.Contract.Context;
using Presentation.Implementation.Presentation.ViewModel.Common;
using Presentation.Implementation.Presentation.ViewModel.ItemAssignee;
using Presentation.Implementation.Presentation.ViewModel.ItemController;
using Presentation.Implementation.Presentation.ViewModel.ItemSubscribe;
using Presentation.Implementation.Presentation.ViewModel.ItemShare;
using Presentation.Implementation.Presentation.ViewModel.LinkField;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Form;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Issue;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.Implementation.Presentation.ViewModel.Settings;
using Presentation.ViewModel.DashboardViewer;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Settings;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Only adds registrations, so their order here does not affect resolution. Each outer
        /// lambda runs when its Func type is resolved. The Func it returns runs each time a
        /// consumer calls it with a context.
        /// </summary>
        private void LoadItemFactories(ContainerBuilder builder)
        {

            // One view model a dashboard: the viewer makes one for each of the project's dashboards.
            builder.RegisterType<DashboardViewModel>().AsSelf().InstancePerDependency();

            // Assignee history for an issue: an issue-specific assignee service is wrapped by the
            // generic history view model.
            builder.Register<Func<IIssueContext, ItemAssigneeHistoryViewModel>>(c =>
            {
                // The c passed to a registration lambda is only valid while that registration is
                // being resolved. So a lasting IComponentContext is resolved from it and captured
                // for the inner Func, which runs later.
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueAssigneeService>(TypedParameter.From(issueContext));
                    // The explicit generic argument matters. TypedParameter matches a constructor
                    // parameter by its exact type, so a parameter typed as the concrete
                    // IssueAssigneeService would not fill the view model's IItemAssigneeService
                    // parameter.
                    return context.Resolve<ItemAssigneeHistoryViewModel>(TypedParameter.From<IItemAssigneeService>(service));
                };
            });
            // This is the same view model class as the issue variant. Only the service differs:
            // FormAssigneeService is built from the form context.
            builder.Register<Func<IFormContext, ItemAssigneeHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormAssigneeService>(TypedParameter.From(form));
                    return context.Resolve<ItemAssigneeHistoryViewModel>(TypedParameter.From<IItemAssigneeService>(service));
                };
            });

            // Controller history for issues and then processes. Each builds its own controller
            // service and hands it to ItemControllerHistoryViewModel as IItemControllerService.
            builder.Register<Func<IIssueContext, ItemControllerHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueControllerService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemControllerHistoryViewModel>(TypedParameter.From<IItemControllerService>(service));
                };
            });
            builder.Register<Func<IProcessContext, ItemControllerHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (ctx) =>
                {
                    var service = context.Resolve<ProcessControllerService>(TypedParameter.From(ctx));
                    return context.Resolve<ItemControllerHistoryViewModel>(TypedParameter.From<IItemControllerService>(service));
                };
            });

            // Viewer lists have three variants: form, issue and process. All produce
            // ItemViewerListViewModel, fed with a different IItemViewerService.
            builder.Register<Func<IFormContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormViewerService>(TypedParameter.From(form));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });
            builder.Register<Func<IIssueContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueViewerService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });
            builder.Register<Func<IProcessContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (processContext) =>
                {
                    var service = context.Resolve<ProcessViewerService>(TypedParameter.From(processContext));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });

            // Subscriber lists are registered only for forms and issues. Resolving this Func with
            // a process context has no matching registration here.
            builder.Register<Func<IFormContext, ItemSubscriberListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormSubscriberService>(TypedParameter.From(form));
                    return context.Resolve<ItemSubscriberListViewModel>(TypedParameter.From<IItemSubscriberService>(service));
                };
            });
            builder.Register<Func<IIssueContext, ItemSubscriberListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueSubscriberService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemSubscriberListViewModel>(TypedParameter.From<IItemSubscriberService>(service));
                };
            });


            // The reference list for an issue is built through a provider that is created from the
            // issue itself.
            builder.Register<Func<IIssue, LinkReferenceListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                var resolveFunc = c.Resolve<Func<ILinkReferenceProvider, LinkReferenceListViewModel>>();
                return (issue) =>
                {
                    // The provider is resolved with the issue as a typed parameter and passed on
                    // as ILinkReferenceProvider, so the list view model sees only the interface.
                    var provider = context.Resolve<IssueLinkReferenceProvider>(TypedParameter.From(issue));
                    return context.Resolve<LinkReferenceListViewModel>(TypedParameter.From<ILinkReferenceProvider>(provider));
                };
            });

            // Process variant of the reference list. It has the same shape as the issue one, with
            // ProcessLinkReferenceProvider built from the process.
            builder.Register<Func<IProcess, LinkReferenceListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                var resolveFunc = c.Resolve<Func<ILinkReferenceProvider, LinkReferenceListViewModel>>();
                return (process) =>
                {
                    var provider = context.Resolve<ProcessLinkReferenceProvider>(TypedParameter.From(process));
                    return context.Resolve<LinkReferenceListViewModel>(TypedParameter.From<ILinkReferenceProvider>(provider));
                };
            });

            // Adapts a form field to the common link-field wrapper. The converters and
            // sub-factories are resolved once here and reused by every call of the returned Func.
            builder.Register<Func<FormFieldWrapper, LinkFieldWrapper>>(c =>
            {
                var templateConverter = c.Resolve<IConverter<IFormFieldTemplate, ILinkFieldTemplate<IFormFieldTemplate>>>();
                var historyConverter = c.Resolve<IConverter<IFormFieldHistory, ILinkFieldHistory<IFormFieldHistory>>>();

                var linkFieldWrapperFactory = c
                    .Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController, IObservable<ILinkFieldHistory>,
                        IObservable<bool>, LinkFieldWrapper>>();

                // The controller factory takes both the form context and the converted template,
                // so the controller is tied to one field of one form.
                var linkFieldControllerFactory = c.Resolve<Func<IFormContext, ILinkFieldTemplate<IFormFieldTemplate>, FormLinkFieldController>>();
                var drawingContextResolverFactory = c.Resolve<Func<IFormContext, FormLocationContextResolver>>();

                return (fw) =>
                {
                    // The template is converted once per call. The result goes both to the wrapper
                    // and to the controller factory, so both see the same template object.
                    var template = templateConverter.Convert(fw.FormFieldTemplate);
                    // A new FormContext is built for each wrapper. The same instance goes to the
                    // location resolver and the controller, so both refer to the same form.
                    var formContext = new Implementation.Context.FormContext() {Form = fw.Form};

                    // The history stream is mapped lazily: each emitted form history is converted
                    // when it arrives. A null history stays null instead of being passed to the
                    // converter.
                    return linkFieldWrapperFactory(fw.Form,
                        drawingContextResolverFactory(formContext),
                        template,
                        linkFieldControllerFactory(formContext, template),
                        fw.LatestFormFieldHistoryObservable.Select(h => h != null ? historyConverter.Convert(h) : null),
                        fw.IsEditable
                    );
                };
            });

            // Issue link fields for display only. The Func parameters are the issue, its field
            // template, a stream of the latest history and a stream of the editable flag.
            builder.Register<Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>>(c =>
            {
                var templateConverter = c.Resolve<IConverter<IIssueFieldTemplate, ILinkFieldTemplate<IIssueFieldTemplate>>>();
                var historyConverter = c.Resolve<IConverter<IIssueFieldHistory, ILinkFieldHistory<IIssueFieldHistory>>>();

                var linkFieldWrapperFactory = c.Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController,
                    IObservable<ILinkFieldHistory>, IObservable<bool>, LinkFieldWrapper>>();

                // The controller here is NotEditableLinkFieldController, which takes no input. The
                // editable stream e is still passed to the wrapper unchanged.
                var linkFieldControllerFactory = c.Resolve<Func<NotEditableLinkFieldController>>();
                // The location resolver is built directly from the issue, with no separate context
                // object as in the form case.
                var drawingContextResolverFactory = c.Resolve<Func<IIssue, IssueLocationContextResolver>>();

                // The template is converted inline for each call, and the factory is called once
                // per wrapper. Null histories in h pass through as null, as in the form variant.
                return (i, t, h, e) => linkFieldWrapperFactory(
                    i,
                    drawingContextResolverFactory(i),
                    templateConverter.Convert(t),
                    linkFieldControllerFactory(),
                    h.Select(a => a != null ? historyConverter.Convert(a) : null),
                    e
                );
            });

            // Issue link fields inside the issue edit view. The first argument is the edit view
            // model rather than the issue, so the controller can reach it.
            builder.Register<Func<IssueEditLinkFieldViewModel, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>>(
                c =>
                {
                    var templateConverter = c.Resolve<IConverter<IIssueFieldTemplate, ILinkFieldTemplate<IIssueFieldTemplate>>>();
                    var historyConverter = c.Resolve<IConverter<IIssueFieldHistory, ILinkFieldHistory<IIssueFieldHistory>>>();

                    var linkFieldWrapperFactory = c.Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController,
                        IObservable<ILinkFieldHistory>, IObservable<bool>, LinkFieldWrapper>>();

                    // This controller factory takes the converted template and the edit view
                    // model. The controller is therefore bound to the field being edited and to
                    // the screen editing it.
                    var linkFieldControllerFactory =
                        c.Resolve<Func<ILinkFieldTemplate<IIssueFieldTemplate>, IssueEditLinkFieldViewModel, IssueEditLinkFieldController>>();
                    var drawingContextResolverFactory = c.Resolve<Func<IIssue, IssueLocationContextResolver>>();

                    return (i, t, h, e) =>
                    {
                        // Converted once so that the wrapper and the controller share the same
                        // template instance.
                        var template = templateConverter.Convert(t);

                        // The entity and the location resolver both come from i.Issue. The view
                        // model itself goes only to the controller factory.
                        return linkFieldWrapperFactory(
                            i.Issue,
                            drawingContextResolverFactory(i.Issue),
                            template,
                            linkFieldControllerFactory(template, i),
                            h.Select(b => b != null ? historyConverter.Convert(b) : null),
                            e
                        );
                    };
                });
        }
    }
}
