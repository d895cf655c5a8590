/*
 * Supplies the pieces that Autofac registrations plug in. There are parameter predicates and value
 * creators, shaped like the two callbacks of Autofac's ResolvedParameter (a ParameterInfo plus an
 * IComponentContext), and factory delegates that build view models on demand. Each factory
 * resolves IComponentContext from the context it receives and captures that result in its lambda.
 * In Autofac, the context handed to a registration callback is meant for use only during that
 * resolve, while the resolved IComponentContext can be used later. The input method managers
 * combine text, barcode and NFC input, and their delegate picks the first method that is not a
 * text method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Autofac;
using Autofac.Core;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Common.Drawing;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Extractor.InputMethod;
using Presentation.Implementation.Presentation.Formatter.NFC;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.Implementation.Presentation.ViewModel.Process;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.FormViewer.History.Control;
using Presentation.ViewModel.FormViewer.History.Control.External;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Location;
using Presentation.ViewModel.Process.AddEdit;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Module
{
	public partial class PresentationViewModelModule : Autofac.Module
	{
		private sealed partial class ViewModelRegistrationHandlers
		{
			/// <summary>
			/// Builds an input method manager whose methods all yield a (string, DataInputInfo)
			/// tuple. Each method gets its own extractor that turns raw text, barcode or NFC data
			/// into that tuple. The NFC extractor wraps a FormattingDataExtractor over the resolved
			/// NFCTagPayloadFormatter. The parameter p is not read; c is used only to resolve the
			/// error tracker, the scanning services and the formatter. BarcodeFormat.All is passed,
			/// so no barcode format is filtered out.
			/// </summary>
			internal object CreateDataInputInfoInputMethodManager(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				// The delegate returns the first method that is not an ITextInputMethod. With the
				// order text, barcode, NFC, that is the barcode scanner. If every method were a
				// text method, FirstOrDefault would return null.
				return new CompositeInputMethodManager<ValueTuple<string, DataInputInfo>>(new IInputMethod<ValueTuple<string, DataInputInfo>>[]
				{
					new TextInputMethod<ValueTuple<string, DataInputInfo>>(new TextInputMethodDataInputInfoDataExtractor(), null),
					new BarcodeScannerInputMethod<ValueTuple<string, DataInputInfo>>(c.Resolve<IErrorTracker>(), c.Resolve<IBarcodeScanningService>(), new BarcodeInputMethodDataInputInfoDataExtractor(), BarcodeFormat.All, null, null),
					new NFCTagScannerInputMethod<ValueTuple<string, DataInputInfo>>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new NFCTagInputMethodDataInputInfoDataExtractor(new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>())), null, null, null)
				}, new NonPersistentInputMethodManagerDelegate<ValueTuple<string, DataInputInfo>>((IEnumerable<IInputMethod<ValueTuple<string, DataInputInfo>>> inputs) => inputs.FirstOrDefault((IInputMethod<ValueTuple<string, DataInputInfo>> x) => !(x is ITextInputMethod))));
			}

			/// <summary>
			/// Returns a factory that chooses the control view model by mode. InlineEditor resolves
			/// the inline view model, and every other FormViewerControlMode value falls through to
			/// the external editor. The mode itself is not forwarded. The five remaining arguments
			/// are passed as TypedParameters, which Autofac matches to constructor parameters by
			/// exact type, so their order in the array does not matter.
			/// </summary>
			internal Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel> CreateFormViewerControlViewModelFactory(IComponentContext c)
			{
				// The captured context is used each time the factory runs, long after this method
				// returns, so it must be the resolved IComponentContext and not c.
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (IFormContext formContext, FormViewerControlMode mode, IObservable<bool> isEditable, IObservable<Unit> reloadControl, IObservable<IFormStatusHistory> latestFormStatusHistory, IObserver<IComputationTrigger> computationTriggerObserver) => mode switch
				{
					FormViewerControlMode.InlineEditor => componentContext.Resolve<InlineEditorFormViewerControlViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IFormContext>(formContext),
						TypedParameter.From<IObservable<bool>>(isEditable),
						TypedParameter.From<IObservable<Unit>>(reloadControl),
						TypedParameter.From<IObservable<IFormStatusHistory>>(latestFormStatusHistory),
						TypedParameter.From<IObserver<IComputationTrigger>>(computationTriggerObserver)
					}),
					_ => componentContext.Resolve<ExternalEditorFormViewerControlViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IFormContext>(formContext),
						TypedParameter.From<IObservable<bool>>(isEditable),
						TypedParameter.From<IObservable<Unit>>(reloadControl),
						TypedParameter.From<IObservable<IFormStatusHistory>>(latestFormStatusHistory),
						TypedParameter.From<IObserver<IComputationTrigger>>(computationTriggerObserver)
					})
				};
			}

			/// <summary>
			/// Hands the Lazy to the decorator as is. The inner IFormFieldValueSetterResolver is
			/// therefore not created by this method.
			/// </summary>
			internal LazyFormFieldValueSetterResolverDecorator CreateLazyFormFieldValueSetterResolver(Lazy<IFormFieldValueSetterResolver> lazyInstance)
			{
				return new LazyFormFieldValueSetterResolverDecorator(lazyInstance);
			}

			/// <summary>
			/// Works like the control view model factory but with only two forwarded values.
			/// InlineEditor gives the inline history view model, and any other mode gives the
			/// external one. The two TypedParameters have distinct types, so each maps to exactly
			/// one constructor parameter.
			/// </summary>
			internal Func<IFormContext, FormViewerControlMode, IObservable<Unit>, BaseFormHistoryControlViewModel> CreateFormHistoryControlViewModelFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (IFormContext formContext, FormViewerControlMode mode, IObservable<Unit> reloadControl) => mode switch
				{
					FormViewerControlMode.InlineEditor => componentContext.Resolve<InlineFormHistoryControlViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IObservable<Unit>>(reloadControl),
						TypedParameter.From<IFormContext>(formContext)
					}),
					_ => componentContext.Resolve<ExternalFormHistoryControlViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IObservable<Unit>>(reloadControl),
						TypedParameter.From<IFormContext>(formContext)
					})
				};
			}

			/// <summary>
			/// Matches only a parameter whose type equals this exact closed Func type. A parameter
			/// of any other delegate shape, even a compatible one, is rejected.
			/// </summary>
			internal bool IsLinkFieldListAndReferenceListFactoryParameter(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return p.ParameterType == typeof(Func<IEnumerable<LinkFieldWrapper>, IProcess, LinkFieldListAndReferenceListViewModel>);
			}

			/// <summary>
			/// Returns the factory as object, as a ResolvedParameter value accessor must. Each call
			/// of the factory builds the parts in sequence: the named link field list, a reference
			/// provider bound to the process, a reference list over that provider, and finally the
			/// combined view model. This order is required because each later resolve receives an
			/// object built by an earlier step.
			/// </summary>
			internal object CreateLinkFieldListAndReferenceListFactory(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return new Func<IEnumerable<LinkFieldWrapper>, IProcess, LinkFieldListAndReferenceListViewModel>((IEnumerable<LinkFieldWrapper> wrappers, IProcess procss) =>
				{
					// Resolves the registration keyed "FormLinkFieldListViewModel" rather than the
					// default LinkFieldListViewModel registration.
					LinkFieldListViewModel linkFieldListViewModel = componentContext.ResolveNamed<LinkFieldListViewModel>("FormLinkFieldListViewModel", new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IEnumerable<LinkFieldWrapper>>(wrappers)
					});
					ProcessLinkReferenceProvider referenceProvider = componentContext.Resolve<ProcessLinkReferenceProvider>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IProcess>(procss)
					});
					// The provider is passed as ILinkReferenceProvider because a TypedParameter
					// matches on its declared type. Declared as the concrete
					// ProcessLinkReferenceProvider, it would not match a constructor parameter
					// typed as the interface.
					LinkReferenceListViewModel referenceListViewModel = componentContext.Resolve<LinkReferenceListViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<ILinkReferenceProvider>(referenceProvider)
					});
					return componentContext.Resolve<LinkFieldListAndReferenceListViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<LinkFieldListViewModel>(linkFieldListViewModel),
						TypedParameter.From<LinkReferenceListViewModel>(referenceListViewModel)
					});
				});
			}

			/// <summary>
			/// Two of the observers share the type IObserver&lt;FormCommentViewModel&gt;, so
			/// TypedParameters could not tell them apart. Each observer is therefore matched by
			/// both type and constructor parameter name. If a constructor parameter is renamed, its
			/// match fails and Autofac tries to satisfy that parameter from the container instead.
			/// </summary>
			internal Func<IFormComment, IObserver<IFormComment>, IObserver<FormCommentViewModel>, IObserver<FormCommentViewModel>, FormCommentViewModel> CreateFormCommentViewModelFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (IFormComment comment, IObserver<IFormComment> selectedCommentObserver, IObserver<FormCommentViewModel> replyToCommentObserver, IObserver<FormCommentViewModel> editCommentObserver) => componentContext.Resolve<FormCommentViewModel>(new Autofac.Core.Parameter[]
				{
					TypedParameter.From<IFormComment>(comment),
					new ResolvedParameter((System.Reflection.ParameterInfo p, IComponentContext context) => p.ParameterType == typeof(IObserver<IFormComment>) && p.Name == "selectedCommentObserver", (System.Reflection.ParameterInfo p, IComponentContext context) => selectedCommentObserver),
					new ResolvedParameter((System.Reflection.ParameterInfo p, IComponentContext context) => p.ParameterType == typeof(IObserver<FormCommentViewModel>) && p.Name == "replyToCommentObserver", (System.Reflection.ParameterInfo p, IComponentContext context) => replyToCommentObserver),
					new ResolvedParameter((System.Reflection.ParameterInfo p, IComponentContext context) => p.ParameterType == typeof(IObserver<FormCommentViewModel>) && p.Name == "editCommentObserver", (System.Reflection.ParameterInfo p, IComponentContext context) => editCommentObserver)
				});
			}

			/// <summary>
			/// Accepts any parameter of type IInputMethod&lt;string&gt;. The second and third
			/// predicates below use the identical test.
			/// </summary>
			internal bool IsFirstStringInputMethodParameter(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return p.ParameterType == typeof(IInputMethod<string>);
			}

			/// <summary>
			/// String version of the composite manager. The text method needs no extractor, the
			/// barcode scanner passes its text through unchanged, and the NFC scanner formats the
			/// tag payload directly with NFCTagPayloadFormatter. As in the tuple version, the
			/// delegate selects the barcode scanner as the first non-text method.
			/// </summary>
			internal object CreateFirstStringInputMethodManager(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return new CompositeInputMethodManager<string>(new IInputMethod<string>[]
				{
					new TextInputMethod(),
					new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<IBarcodeScanningService>(), new PassThroughDataExtractor<string>(), BarcodeFormat.All, null, null),
					new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>()), null, null, null)
				}, new NonPersistentInputMethodManagerDelegate<string>((IEnumerable<IInputMethod<string>> inputs) => inputs.FirstOrDefault((IInputMethod<string> x) => !(x is ITextInputMethod))));
			}

			/// <summary>
			/// Returns a factory that first resolves the single-process delegate with the
			/// subcategory, profile, creation context and observer. It then resolves the shared
			/// ConfirmAddingProcessViewModel with that delegate typed as
			/// IConfirmAddingProcessViewModelDelegate, so the view model's behaviour for one
			/// process comes through the delegate.
			/// </summary>
			internal Func<ISubcategory, IProcessProfile, ProcessCreationContext, IObserver<IProcessContext>, ConfirmAddingProcessViewModel> CreateSingleProcessConfirmAddingFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (ISubcategory subcategory, IProcessProfile processProfile, ProcessCreationContext processCreationContext, IObserver<IProcessContext> processCreationObserver) =>
				{
					SingleProcessConfirmAddingProcessViewModelDelegate viewModelDelegate = componentContext.Resolve<SingleProcessConfirmAddingProcessViewModelDelegate>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<ISubcategory>(subcategory),
						TypedParameter.From<IProcessProfile>(processProfile),
						TypedParameter.From<ProcessCreationContext>(processCreationContext),
						TypedParameter.From<IObserver<IProcessContext>>(processCreationObserver)
					});
					ConfirmAddingProcessViewModel viewModel = componentContext.Resolve<ConfirmAddingProcessViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IConfirmAddingProcessViewModelDelegate>(viewModelDelegate)
					});
					return viewModel;
				};
			}

			/// <summary>
			/// Multi-process counterpart of the factory above. It builds the same
			/// ConfirmAddingProcessViewModel type, but injects a delegate built from a sequence of
			/// creation contexts and an observer of sequences of process contexts.
			/// </summary>
			internal Func<ISubcategory, IProcessProfile, IEnumerable<ProcessCreationContext>, IObserver<IEnumerable<IProcessContext>>, ConfirmAddingProcessViewModel> CreateMultiProcessConfirmAddingFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (ISubcategory subcategory, IProcessProfile processProfile, IEnumerable<ProcessCreationContext> processCreationContexts, IObserver<IEnumerable<IProcessContext>> processesCreationObserver) =>
				{
					MultiProcessConfirmAddingProcessViewModelDelegate viewModelDelegate = componentContext.Resolve<MultiProcessConfirmAddingProcessViewModelDelegate>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<ISubcategory>(subcategory),
						TypedParameter.From<IProcessProfile>(processProfile),
						TypedParameter.From<IEnumerable<ProcessCreationContext>>(processCreationContexts),
						TypedParameter.From<IObserver<IEnumerable<IProcessContext>>>(processesCreationObserver)
					});
					ConfirmAddingProcessViewModel viewModel = componentContext.Resolve<ConfirmAddingProcessViewModel>(new Autofac.Core.Parameter[]
					{
						TypedParameter.From<IConfirmAddingProcessViewModelDelegate>(viewModelDelegate)
					});
					return viewModel;
				};
			}

			/// <summary>
			/// Same test as the first string predicate: any IInputMethod&lt;string&gt; parameter
			/// matches.
			/// </summary>
			internal bool IsSecondStringInputMethodParameter(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return p.ParameterType == typeof(IInputMethod<string>);
			}

			/// <summary>
			/// Builds the same three-method composite as the first string manager. Each call
			/// constructs new input method instances and resolves the services again.
			/// </summary>
			internal object CreateSecondStringInputMethodManager(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return new CompositeInputMethodManager<string>(new IInputMethod<string>[]
				{
					new TextInputMethod(),
					new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<IBarcodeScanningService>(), new PassThroughDataExtractor<string>(), BarcodeFormat.All, null, null),
					new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>()), null, null, null)
				}, new NonPersistentInputMethodManagerDelegate<string>((IEnumerable<IInputMethod<string>> inputs) => inputs.FirstOrDefault((IInputMethod<string> x) => !(x is ITextInputMethod))));
			}

			/// <summary>
			/// Same test as the first and second string predicates.
			/// </summary>
			internal bool IsThirdStringInputMethodParameter(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return p.ParameterType == typeof(IInputMethod<string>);
			}

			/// <summary>
			/// Identical in construction to the other two string managers, giving text, barcode and
			/// NFC input with barcode chosen by the delegate.
			/// </summary>
			internal object CreateThirdStringInputMethodManager(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return new CompositeInputMethodManager<string>(new IInputMethod<string>[]
				{
					new TextInputMethod(),
					new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<IBarcodeScanningService>(), new PassThroughDataExtractor<string>(), BarcodeFormat.All, null, null),
					new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>()), null, null, null)
				}, new NonPersistentInputMethodManagerDelegate<string>((IEnumerable<IInputMethod<string>> inputs) => inputs.FirstOrDefault((IInputMethod<string> x) => !(x is ITextInputMethod))));
			}

			/// <summary>
			/// Returns a factory that resolves the view model without constructor parameters and
			/// then supplies the drawing context and point through AddInfo. Because this setup
			/// happens after construction, the constructor does not receive these values. Here p is
			/// the PointD argument, not a ParameterInfo.
			/// </summary>
			internal Func<IDrawingContext, PointD, AddEditLocationViewModel> CreateAddLocationViewModelFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (IDrawingContext drawingContext, PointD p) =>
				{
					AddEditLocationViewModel viewModel = componentContext.Resolve<AddEditLocationViewModel>();
					viewModel.AddInfo(drawingContext, p);
					return viewModel;
				};
			}

			/// <summary>
			/// Edit variant of the location factory. It resolves the same AddEditLocationViewModel
			/// type and calls the AddInfo overload that takes an existing location context.
			/// </summary>
			internal Func<ILocationContext, AddEditLocationViewModel> CreateEditLocationViewModelFactory(IComponentContext c)
			{
				IComponentContext componentContext = c.Resolve<IComponentContext>();
				return (ILocationContext locationContext) =>
				{
					AddEditLocationViewModel viewModel = componentContext.Resolve<AddEditLocationViewModel>();
					viewModel.AddInfo(locationContext);
					return viewModel;
				};
			}

			/// <summary>
			/// Matches only parameters of this exact nested Func type: a subcategory, a
			/// filter-transforming function and an issue search delegate, producing an
			/// IssueUnifiedSearchViewModel.
			/// </summary>
			internal bool IsIssueUnifiedSearchFactoryParameter(System.Reflection.ParameterInfo p, Autofac.IComponentContext c)
			{
				return p.ParameterType == typeof(Func<ISubcategory, Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>);
			}
		}
	}
}
