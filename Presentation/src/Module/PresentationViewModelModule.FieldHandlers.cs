/*
 * Registers, in an Autofac container, the factories and handlers that form viewing and plan
 * viewing use for their field editors and summary lists. Two factories build a summary list view
 * model in two steps: a per-call delegate object is made first, then passed to the list view model
 * factory. A third factory picks the inline or external auto-fill editor control by mode. Form
 * field content types are mapped to interaction handlers through wrapper registrations. The text,
 * integer and link handlers each get a composite input method of typed text, barcode scan and NFC
 * tag scan.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using Autofac;

using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Navigation;

using Business.Contract.Model.Category;

using DynamicData;

using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Implementation.Presentation.Formatter.NFC;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.AutoFill.Control;
using Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Location.Summary;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.SummaryList;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Only records registrations on the builder; every lambda below runs later, when the
        /// container resolves the type it registers, not while this method runs.
        /// </summary>
        private void LoadFieldHandlers(ContainerBuilder builder)
        {
            #region createIssueWithNewLocationDelegate
            // The observer parameter only passes through to the delegate factory; this
            // registration never reads or pushes to it.
            builder.Register<Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext context, ISubcategory subcategory)>, IssueSummaryListViewModel>>(c =>
            {
                // Both factories are Autofac's implicit Func relationship types, resolved once
                // when this outer lambda runs and captured by the returned closure, so every call
                // of the returned function reuses them while each call still builds new objects.
                var factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<IssueSummaryViewModel>, IssueSummaryListViewModel>>();
                var delegateFactory = c.Resolve<Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext context, ISubcategory subcategory)>, LocationDetailIssueSummaryListViewModelDelegate>>();
                // Argument order here must match the registered Func signature, since callers
                // resolve that exact delegate type.
                return (ns, ctx, subcategory, obs) =>
                {
                    // The same navigation service goes to both the delegate and the list view
                    // model, so both work against one navigation stack.
                    var dele = delegateFactory(ns, ctx, subcategory, obs);
                    // The explicit cast is checked at run time; if the delegate type does not
                    // implement the issue summary interface, this call throws InvalidCastException
                    // instead of failing at registration.
                    return factory(ns, (IItemSummaryListViewModelDelegate<IssueSummaryViewModel>)dele);
                };
            });
            #endregion
            #region createLocationSummaryListViewModelDelegate
            // Same two-step composition as the issue list, but for locations on a plan viewer.
            builder.Register<Func<INavigationService, IPlanViewerController, ReadOnlyObservableCollection<LocationSummaryViewModel>, LocationSummaryListViewModel>>(c =>
            {
                var factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<LocationSummaryViewModel>, LocationSummaryListViewModel>>();
                // The delegate factory takes IEnumerable while the outer Func takes
                // ReadOnlyObservableCollection; the collection converts implicitly because it
                // implements IEnumerable of the same element type.
                var delegateFactory = c.Resolve<Func<INavigationService, IPlanViewerController, System.Collections.Generic.IEnumerable<LocationSummaryViewModel>, LocationSummaryListViewModelDelegate>>();
                return (ns, controller, summaries) =>
                {
                    // Autofac's Func factories match arguments to constructor parameters by type,
                    // so the collection reaches the delegate's IEnumerable parameter.
                    var dele = delegateFactory(ns, controller, summaries);
                    // Same run-time checked cast as the issue list; a delegate type lacking the
                    // interface throws here.
                    return factory(ns, (IItemSummaryListViewModelDelegate<LocationSummaryViewModel>)dele);
                };
            });
            #endregion
            // Chooses between two editor control view models at call time, returning them through
            // their shared base type.
            builder.Register<Func<FormViewerControlMode, EditorOptions, IObservableList<BaseFormAutoFillFieldViewModel>, BaseFormAutoFillEditorControlViewModel>>(
                c =>
                {
                    // The context passed to a registration lambda is only valid during that
                    // resolve, so a lasting IComponentContext is resolved here for the closure to
                    // use on later calls.
                    var context = c.Resolve<IComponentContext>();
                    return (mode, options, fields) =>
                    {
                        // TypedParameter matches constructor parameters by exact type: one
                        // EditorOptions and one IObservableList of field view models; every other
                        // constructor parameter still comes from the container.
                        var parameters = new Autofac.Core.Parameter[]
                        {
                            TypedParameter.From(options),
                            TypedParameter.From(fields)
                        };

                        // Only InlineEditor selects the inline control; any other mode value,
                        // including one added later, falls to the external control. The cast on
                        // the second branch gives the conditional expression a common base type.
                        return mode == FormViewerControlMode.InlineEditor
                            ? context.Resolve<InlineFormAutoFillEditorControlViewModel>(parameters)
                            : (BaseFormAutoFillEditorControlViewModel)context.Resolve<ExternalFormAutoFillEditorControlViewModel>(parameters);
                    };
                }
            );

            #region handlers
            // Each wrapper ties a content type and interaction type to a handler. All are
            // registered as the same service, so resolving IEnumerable of wrappers yields every
            // one, while a single Resolve returns the last registered.
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Checkbox, FormFieldInteractionType.Primary, c.Resolve<CheckboxFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Date, FormFieldInteractionType.Primary, c.Resolve<DateFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.DateTime, FormFieldInteractionType.Primary, c.Resolve<DateTimeFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Decimal, FormFieldInteractionType.Primary, c.Resolve<DecimalFieldHandler>()));
            // Image is the only content type with both Primary and Secondary wrappers, each with
            // its own handler type.
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Image, FormFieldInteractionType.Primary, c.Resolve<ImageFieldPrimaryHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Image, FormFieldInteractionType.Secondary, c.Resolve<ImageFieldSecondaryHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Integer, FormFieldInteractionType.Primary, c.Resolve<IntegerFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.List, FormFieldInteractionType.Primary, c.Resolve<ListFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.PassFailNa, FormFieldInteractionType.Primary, c.Resolve<PassFailNaFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Signature, FormFieldInteractionType.Primary, c.Resolve<SignatureFieldHandler>()));
            // This handler is built from the TextFieldHandler registration further down, which
            // supplies its composite input method.
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Text, FormFieldInteractionType.Primary, c.Resolve<TextFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Time, FormFieldInteractionType.Primary, c.Resolve<TimeFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.UserList, FormFieldInteractionType.Primary, c.Resolve<UserListFieldHandler>()));
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.TeamList, FormFieldInteractionType.Primary, c.Resolve<TeamListFieldHandler>()));
            // Being registered last, the Link wrapper is what a single, non-enumerable resolve of
            // the wrapper type returns.
            builder.Register(c => new FormFieldInteractionHandlerWrapper(Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Link, FormFieldInteractionType.Primary, c.Resolve<LinkFieldHandler>()));
            #endregion

            // Text Input Field
            builder.RegisterType<NFCTagPayloadFormatter>().SingleInstance();
            // The predicate picks the constructor parameter whose type is exactly IInputMethod of
            // the (value, metadata) tuple, and the value lambda runs on every resolve, so each
            // handler gets its own composite and its own three input methods. Each method pairs
            // its source with an extractor that builds the tuple; the NFC extractor formats tags
            // through the formatter registered just above as a single shared instance. The manager
            // delegate is given a selector that returns the first member, in array order, not
            // implementing ITextInputMethod, or null if there is none. The integer and link
            // handlers below are registered with the same composition, each built separately.
            builder.RegisterType<TextFieldHandler>().WithParameter((p, c) => p.ParameterType == typeof(IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>), (p, c) => new CompositeInputMethodManager<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>[]
            {
                new TextInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new Presentation.Implementation.Presentation.Extractor.InputMethod.TextInputMethodDataInputInfoDataExtractor()),
                new BarcodeScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.BarcodeInputMethodDataInputInfoDataExtractor()),
                new NFCTagScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.NFCTagInputMethodDataInputInfoDataExtractor(new Presentation.Implementation.Presentation.Extractor.FormattingDataExtractor<INFCTag>(c.Resolve<Presentation.Implementation.Presentation.Formatter.NFC.NFCTagPayloadFormatter>())))
            }, new NonPersistentInputMethodManagerDelegate<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(inputs => inputs.FirstOrDefault(x => !(x is ITextInputMethod)))));

            // Integer Input Field
            builder.RegisterType<IntegerFieldHandler>().WithParameter((p, c) => p.ParameterType == typeof(IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>), (p, c) => new CompositeInputMethodManager<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>[]
            {
                new TextInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new Presentation.Implementation.Presentation.Extractor.InputMethod.TextInputMethodDataInputInfoDataExtractor()),
                new BarcodeScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.BarcodeInputMethodDataInputInfoDataExtractor()),
                new NFCTagScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.NFCTagInputMethodDataInputInfoDataExtractor(new Presentation.Implementation.Presentation.Extractor.FormattingDataExtractor<INFCTag>(c.Resolve<Presentation.Implementation.Presentation.Formatter.NFC.NFCTagPayloadFormatter>())))
            }, new NonPersistentInputMethodManagerDelegate<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(inputs => inputs.FirstOrDefault(x => !(x is ITextInputMethod)))));

            // Link Input Field
            builder.RegisterType<LinkFieldHandler>().WithParameter((p, c) => p.ParameterType == typeof(IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>), (p, c) => new CompositeInputMethodManager<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new IInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>[]
            {
                new TextInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(new Presentation.Implementation.Presentation.Extractor.InputMethod.TextInputMethodDataInputInfoDataExtractor()),
                new BarcodeScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.BarcodeInputMethodDataInputInfoDataExtractor()),
                new NFCTagScannerInputMethod<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new Presentation.Implementation.Presentation.Extractor.InputMethod.NFCTagInputMethodDataInputInfoDataExtractor(new Presentation.Implementation.Presentation.Extractor.FormattingDataExtractor<INFCTag>(c.Resolve<Presentation.Implementation.Presentation.Formatter.NFC.NFCTagPayloadFormatter>())))
            }, new NonPersistentInputMethodManagerDelegate<(string value, Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo metadata)>(inputs => inputs.FirstOrDefault(x => !(x is ITextInputMethod)))));
        }
    }
}
