/*
 * Sets up Autofac so that issue screens can build their auto-fill services, issue status view
 * models, comment view models and link-field lists at run time from per-issue data. Each factory
 * method resolves a long-lived IComponentContext once and returns a delegate that later resolves
 * the concrete types, passing the caller's arguments as typed or resolved parameters. Status view
 * models are built in layers: a mandatory-field evaluator, then a single- or multi-issue status
 * delegate, then the AddIssueStatusViewModel. Text, integer and decimal field view models get a
 * composite input method that combines typing, barcode scanning and NFC tag scanning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using Autofac;
using Autofac.Core;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Common.IoC;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Extractor.InputMethod;
using Presentation.Implementation.Presentation.Formatter.NFC;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit;
using Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Reference;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Registers the issue auto-fill, status and comment factories the methods below build.
        /// </summary>
        private void LoadIssueFactories(ContainerBuilder builder)
        {
            builder.Register(CreateIssueAutoFillServiceFactory);
            builder.Register(CreateMultiIssueAutoFillServiceFactory);
            builder.Register(CreateAddIssueStatusViewModelDelegateFactory);
            builder.Register(CreateAddIssueStatusViewModelFactory);
            builder.Register(CreateFieldViewModelAddIssueStatusViewModelFactory);
            builder.Register(CreateMultiIssueAddIssueStatusViewModelFactory);
            builder.Register(CreateIssueCommentViewModelFactory);
            // Each of these six types has any constructor parameter typed IInputMethod<(string,
            // DataInputInfo)> filled by CreateDataInputInfoInputMethod, so every resolved field
            // view model gets its own new composite input method.
            foreach (var fieldViewModel in new[] { typeof(IssueEditTextFieldViewModel), typeof(IssueEditIntegerFieldViewModel), typeof(IssueEditDecimalFieldViewModel), typeof(ViewModel.FormViewer.Control.InlineEditor.Field.FormViewerInlineTextFieldViewModel), typeof(ViewModel.FormViewer.Control.InlineEditor.Field.FormViewerInlineIntegerFieldViewModel), typeof(ViewModel.FormViewer.Control.InlineEditor.Field.FormViewerInlineDecimalFieldViewModel) })
                builder.RegisterType(fieldViewModel).WithParameter(IsDataInputInfoInputMethodParameter, CreateDataInputInfoInputMethod);
        }

        /// <summary>
        /// The c passed to a registration delegate should not be kept past that call, so a resolved
        /// IComponentContext is captured instead and used whenever the returned delegate runs.
        /// </summary>
        private static Func<IIssueContext, IIssueAutoFillService> CreateIssueAutoFillServiceFactory(IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            // IssueAutoFillService takes a sequence of contexts, so a single context is wrapped in
            // a one-element array; the multi-issue factory below passes its sequence through
            // unchanged.
            return issueContext => componentContext.Resolve<IssueAutoFillService>(
                TypedParameter.From<IEnumerable<IIssueContext>>(new[] { issueContext }));
        }

        private static Func<IEnumerable<IIssueContext>, IIssueAutoFillService> CreateMultiIssueAutoFillServiceFactory(IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            return issueContexts => componentContext.Resolve<IssueAutoFillService>(
                TypedParameter.From(issueContexts));
        }

        private static bool IsDataInputInfoInputMethodParameter(ParameterInfo p, IComponentContext c)
        {
            // Matching is on the exact closed generic type, so a parameter declared with any other
            // tuple or element type is left to normal resolution.
            return p.ParameterType == typeof(IInputMethod<(string, DataInputInfo)>);
        }

        private static object CreateDataInputInfoInputMethod(ParameterInfo p, IComponentContext c)
        {
            // The list order matters for the selection delegate below: text first, then barcode
            // scanning over every BarcodeFormat, then NFC scanning whose tag payload is turned
            // into text by NFCTagPayloadFormatter.
            return new CompositeInputMethodManager<(string, DataInputInfo)>(
                new IInputMethod<(string, DataInputInfo)>[]
                {
                    new TextInputMethod<(string, DataInputInfo)>(new TextInputMethodDataInputInfoDataExtractor(), null),
                    new BarcodeScannerInputMethod<(string, DataInputInfo)>(
                        c.Resolve<IErrorTracker>(),
                        c.Resolve<IBarcodeScanningService>(),
                        new BarcodeInputMethodDataInputInfoDataExtractor(),
                        BarcodeFormat.All,
                        null,
                        null),
                    new NFCTagScannerInputMethod<(string, DataInputInfo)>(
                        c.Resolve<IErrorTracker>(),
                        c.Resolve<INFCScanningService>(),
                        new NFCTagInputMethodDataInputInfoDataExtractor(
                            new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>())),
                        null,
                        null,
                        null)
                },
                new NonPersistentInputMethodManagerDelegate<(string, DataInputInfo)>(
                    inputs => inputs.FirstOrDefault(x => !(x is ITextInputMethod))));
        }

        private static Func<IIssueContext, IAddIssueStatusViewModelDelegate> CreateAddIssueStatusViewModelDelegateFactory(IComponentContext c)
        {
            // Each call of the returned delegate builds a new evaluator and status delegate for
            // the given issue context.
            var componentContext = c.Resolve<IComponentContext>();
            return issueContext =>
            {
                // This evaluator is built from the issue context, so mandatory-field checks here
                // rely on that issue's field history rather than on live field view models.
                var evaluator = componentContext.Resolve<FieldHistoryMandatoryFieldFilledInEvaluator>(
                    TypedParameter.From(issueContext));
                // The same issue context goes to both the evaluator and the delegate, so both work
                // on one issue.
                return componentContext.Resolve<SingleIssueAddIssueStatusViewModelDelegate>(
                    TypedParameter.From(issueContext),
                    TypedParameter.From<IMandatoryFieldFilledInEvaluator>(evaluator));
            };
        }

        private static Func<IIssueContext, AddIssueStatusViewModel> CreateAddIssueStatusViewModelFactory(IComponentContext c)
        {
            // Builds the same evaluator and delegate chain as the factory above and then wraps it
            // in an AddIssueStatusViewModel, so callers that need the view model get it in one
            // call.
            var componentContext = c.Resolve<IComponentContext>();
            return issueContext =>
            {
                var evaluator = componentContext.Resolve<FieldHistoryMandatoryFieldFilledInEvaluator>(
                    TypedParameter.From(issueContext));
                var statusDelegate = componentContext.Resolve<SingleIssueAddIssueStatusViewModelDelegate>(
                    TypedParameter.From(issueContext),
                    TypedParameter.From<IMandatoryFieldFilledInEvaluator>(evaluator));
                return componentContext.Resolve<AddIssueStatusViewModel>(
                    TypedParameter.From<IAddIssueStatusViewModelDelegate>(statusDelegate));
            };
        }

        private static Func<IIssueContext, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> CreateFieldViewModelAddIssueStatusViewModelFactory(IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            return (issueContext, fieldViewModels) =>
            {
                // Unlike the two factories above, the evaluator here reads the observable stream
                // of field view models, so mandatory checks follow values currently being edited
                // rather than saved history.
                var evaluator = componentContext.Resolve<FieldViewModelMandatoryFieldFilledInEvaluator>(
                    TypedParameter.From(fieldViewModels));
                var statusDelegate = componentContext.Resolve<SingleIssueAddIssueStatusViewModelDelegate>(
                    TypedParameter.From(issueContext),
                    TypedParameter.From<IMandatoryFieldFilledInEvaluator>(evaluator));
                return componentContext.Resolve<AddIssueStatusViewModel>(
                    TypedParameter.From<IAddIssueStatusViewModelDelegate>(statusDelegate));
            };
        }

        private static Func<IEnumerable<IIssueContext>, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> CreateMultiIssueAddIssueStatusViewModelFactory(IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            return (issueContexts, fieldViewModels) =>
            {
                // Every call of this inner factory creates a new evaluator, but all of them share
                // the one fieldViewModels observable passed to the outer delegate.
                Func<IIssueContext, IAddIssueStatusViewModelDelegate> singleDelegateFactory = issueContext =>
                {
                    var evaluator = componentContext.Resolve<FieldViewModelMandatoryFieldFilledInEvaluator>(
                        TypedParameter.From(fieldViewModels));
                    return componentContext.Resolve<SingleIssueAddIssueStatusViewModelDelegate>(
                        TypedParameter.From(issueContext),
                        TypedParameter.From<IMandatoryFieldFilledInEvaluator>(evaluator));
                };
                // The multi-issue delegate gets the contexts and the factory, so it builds
                // single-issue delegates itself instead of receiving them ready-made.
                var statusDelegate = componentContext.Resolve<MultiIssueAddIssueStatusViewModelDelegate>(
                    TypedParameter.From(issueContexts),
                    TypedParameter.From(singleDelegateFactory));
                return componentContext.Resolve<AddIssueStatusViewModel>(
                    TypedParameter.From<IAddIssueStatusViewModelDelegate>(statusDelegate));
            };
        }

        private static Func<IIssueComment, IObserver<IIssueComment>, IObserver<IssueCommentViewModel>, IObserver<IssueCommentViewModel>, IssueCommentViewModel> CreateIssueCommentViewModelFactory(IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            // Two of the observers share the type IObserver<IssueCommentViewModel>, so type
            // matching alone cannot tell them apart; each ResolvedParameter also checks the
            // constructor parameter name.
            return (comment, selectedCommentObserver, replyToCommentObserver, editCommentObserver) =>
                componentContext.Resolve<IssueCommentViewModel>(
                    TypedParameter.From(comment),
                    new ResolvedParameter(
                        (p, context) => p.ParameterType == typeof(IObserver<IIssueComment>) && p.Name == "selectedCommentObserver",
                        (p, context) => selectedCommentObserver),
                    new ResolvedParameter(
                        (p, context) => p.ParameterType == typeof(IObserver<IssueCommentViewModel>) && p.Name == "replyToCommentObserver",
                        (p, context) => replyToCommentObserver),
                    new ResolvedParameter(
                        (p, context) => p.ParameterType == typeof(IObserver<IssueCommentViewModel>) && p.Name == "editCommentObserver",
                        (p, context) => editCommentObserver));
        }

        private static bool IsLinkFieldListAndReferenceListFactoryParameter(ParameterInfo p, IComponentContext c)
        {
            // Exact type match: only a parameter declared as this Func signature receives the
            // factory built below.
            return p.ParameterType == typeof(Func<IEnumerable<LinkFieldWrapper>, IIssue, LinkFieldListAndReferenceListViewModel>);
        }

        private static object CreateLinkFieldListAndReferenceListFactory(ParameterInfo p, IComponentContext c)
        {
            var componentContext = c.Resolve<IComponentContext>();
            // Each call builds three view models in order: the link field list from the wrappers,
            // the reference list from the issue, and the combined view model from both.
            return new Func<IEnumerable<LinkFieldWrapper>, IIssue, LinkFieldListAndReferenceListViewModel>((wrappers, issue) =>
            {
                // The list view model comes from the registration named
                // "IssueLinkFieldListViewModel", so a change to that name must also be made where
                // that registration is added.
                var linkFieldList = componentContext.ResolveNamed<LinkFieldListViewModel>(
                    "IssueLinkFieldListViewModel",
                    TypedParameter.From(wrappers));
                // The issue only reaches the reference list through this provider, which is passed
                // as ILinkReferenceProvider so the list accepts it by interface type.
                var referenceProvider = componentContext.Resolve<IssueLinkReferenceProvider>(
                    TypedParameter.From(issue));
                var referenceList = componentContext.Resolve<LinkReferenceListViewModel>(
                    TypedParameter.From<ILinkReferenceProvider>(referenceProvider));
                return componentContext.Resolve<LinkFieldListAndReferenceListViewModel>(
                    TypedParameter.From(linkFieldList),
                    TypedParameter.From(referenceList));
            });
        }
    }
}
