/*
 * Drives an editor that copies field values from one form into another and reports which target
 * fields were filled. The constructor only stores dependencies and builds the cancel, save and
 * control-mode commands. The field view models arrive later, when OnFirstActivation binds the
 * delegate's stream into the shared source list, which both the control view model and the save
 * command read. Control settings from the delegate pick the control mode and, through the factory,
 * a new control view model, whose rendering errors go to the error handler. Cancel and save each
 * finish by pushing one batch of field wrappers into the completion observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Extensions;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.AutoFill.Control;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.AutoFill
{
    public struct EditorOptions
    {
        public EditorOptions(IForm originalForm, IForm formToCopyFrom)
        {
            this.OriginalForm = originalForm;
            this.FormToCopyFrom = formToCopyFrom;
        }

        /// <summary>
        /// The form being filled; it is used for control-mode changes, control settings and the
        /// title.
        /// </summary>
        public IForm OriginalForm { get; }
        /// <summary>
        /// The form whose values are copied; it is passed to the delegate when the field view
        /// models are built.
        /// </summary>
        public IForm FormToCopyFrom { get; }
    }

    public class FormAutoFillEditorViewModel :
        ActivableBaseViewModel
    {
        private readonly IFormAutoFillEditorViewModelDelegate _formAutoFillEditorViewModelDelegate;
        private readonly IFormAutoFillErrorHandler _formAutoFillErrorHandler;
        /// <summary>
        /// Builds a control view model for a mode, handing it the options and the live field list
        /// so the control sees the same items that save iterates.
        /// </summary>
        private readonly Func<FormViewerControlMode, EditorOptions, IObservableList<BaseFormAutoFillFieldViewModel>, BaseFormAutoFillEditorControlViewModel> _formAutoFillEditorControlViewModelFactory;
        /// <summary>
        /// Target fields; save maps its results back onto these wrappers by template Id.
        /// </summary>
        private readonly IEnumerable<FormFieldWrapper> _formFields;
        private readonly IObserver<IEnumerable<FormFieldWrapper>> _completionObserver;
        private readonly EditorOptions _options;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<FormViewerControlMode, Unit> _setFormViewerControlModeCommand;
        /// <summary>
        /// Shared between the control view model and the save command, so both work on the same
        /// field view models.
        /// </summary>
        private readonly SourceList<BaseFormAutoFillFieldViewModel> _autoFillFields;

        /// <summary>
        /// Options is a struct, so it is not null-checked like the reference-type dependencies.
        /// </summary>
        public FormAutoFillEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormAutoFillEditorViewModelDelegate formAutoFillEditorViewModelDelegate,
            IFormAutoFillErrorHandler formAutoFillErrorHandler,
            Func<FormViewerControlMode, EditorOptions, IObservableList<BaseFormAutoFillFieldViewModel>, BaseFormAutoFillEditorControlViewModel> formAutoFillEditorControlViewModelFactory,
            IEnumerable<FormFieldWrapper> formFields,
            IObserver<IEnumerable<FormFieldWrapper>> completionObserver,
            EditorOptions options)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formAutoFillEditorViewModelDelegate.AssertNotNull(nameof(formAutoFillEditorViewModelDelegate));
            formAutoFillErrorHandler.AssertNotNull(nameof(formAutoFillErrorHandler));
            formAutoFillEditorControlViewModelFactory.AssertNotNull(nameof(formAutoFillEditorControlViewModelFactory));
            formFields.AssertNotNull(nameof(formFields));
            completionObserver.AssertNotNull(nameof(completionObserver));

            this._formAutoFillEditorViewModelDelegate = formAutoFillEditorViewModelDelegate;
            this._formAutoFillErrorHandler = formAutoFillErrorHandler;
            this._formAutoFillEditorControlViewModelFactory = formAutoFillEditorControlViewModelFactory;
            this._formFields = formFields;
            this._completionObserver = completionObserver;
            this._options = options;

            // Starts empty and only fills once OnFirstActivation binds the delegate's stream, so a
            // save before activation reports an empty list.
            this._autoFillFields = new SourceList<BaseFormAutoFillFieldViewModel>();

            this._cancelCommand = ReactiveCommand.Create(() =>
            {
                this.EventTracker.UserEvent("Back");
                // An empty sequence tells the receiver that no field was filled.
                this._completionObserver.OnNext(Enumerable.Empty<FormFieldWrapper>());
            })
                .HandleException(this);

            this._saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                this.EventTracker.UserEvent("Save");
                var autoFilledFieldWrappers = new List<FormFieldWrapper>();
                // Rebuilt on every save; ToDictionary throws ArgumentException if two wrappers
                // share a template Id.
                var fieldIndexedByFieldTemplateId = this._formFields.ToDictionary(vm => vm.FormFieldTemplate.Id);

                foreach (var field in this._autoFillFields.Items)
                {
                    // Fields are awaited one at a time in list order, and the lookup runs only
                    // when the copy succeeds. For example, with three fields where the second copy
                    // returns false, two wrappers are reported. A field whose Id is missing from
                    // the dictionary may still be set but is not reported.
                    if (
                        await field.TrySetCopiedValueAsync() &&
                        fieldIndexedByFieldTemplateId.TryGetValue(field.FormFieldTemplate.Id, out var formFieldWrapper))
                    {
                        autoFilledFieldWrappers.Add(formFieldWrapper);
                    }
                }

                // Sent even when the list is empty.
                this._completionObserver.OnNext(autoFilledFieldWrappers);
            })
                .HandleException(this);

            // Only asks the delegate to switch modes. FormViewerControlMode and the control view
            // model change only when GetControlSettings later emits new settings.
            this._setFormViewerControlModeCommand = ReactiveCommand.Create<FormViewerControlMode>(mode =>
            {
                this.EventTracker.UserEvent($"Setting Autofill control mode to: {mode}");
                this._formAutoFillEditorViewModelDelegate.TryChangeControlMode(this._options.OriginalForm, mode);
            });
        }

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public InformativeMessage WarningMessage { get; internal set; }

        [Reactive]
        public BaseFormAutoFillEditorControlViewModel AutoFillControlViewModel { get; private set; }

        [Reactive]
        public FormViewerControlMode FormViewerControlMode { get; private set; }

        public ReactiveCommand<Unit, Unit> CancelCommand => this._cancelCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => this._saveCommand;
        public ReactiveCommand<FormViewerControlMode, Unit> SetFormViewerControlModeCommand => this._setFormViewerControlModeCommand;

        /// <summary>
        /// These subscriptions go to this.Disposables and outlive single activations, unlike the
        /// title binding in WhenActivated.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Subscribed before any control exists; WhenAnyObservable switches to the new
            // control's stream each time AutoFillControlViewModel is replaced.
            this.WhenAnyObservable(x => x.AutoFillControlViewModel.RenderingExceptionObservable)
                .Subscribe(ex =>
                {
                    this._formAutoFillErrorHandler.HandleRenderingException(this, ex);
                })
                .DisposeWith(this.Disposables);

            // DisposeMany disposes field view models when they leave the list or the subscription
            // ends. BindToSourceList mirrors every change into _autoFillFields.
            this._formAutoFillEditorViewModelDelegate.ObserveFormAutoFillFieldViewModels(this._formFields, this._options.FormToCopyFrom)
                .DisposeMany()
                .BindToSourceList(this._autoFillFields)
                .Subscribe()
                .DisposeWith(this.Disposables);

            // The factory runs inside Select, before ObserveOn, so each emission builds a fresh
            // control on the emitting thread. Only the property assignments move to the main
            // thread.
            this._formAutoFillEditorViewModelDelegate.GetControlSettings(this._options.OriginalForm)
                .Select(s => new { s.ControlMode, ControlViewModel = this._formAutoFillEditorControlViewModelFactory(s.ControlMode, this._options, this._autoFillFields) })
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // A failing assignment is logged and the subscription stays alive for later
                    // settings.
                    try
                    {
                        this.FormViewerControlMode = x.ControlMode;
                        this.AutoFillControlViewModel = x.ControlViewModel;
                    }
                    catch (Exception ex)
                    {
                        this.Logger.Error(ex);
                    }
                })
                .DisposeWith(this.Disposables);
        }

        /// <summary>
        /// Uses the per-activation disposables, so the title binding is rebuilt on each activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Follows the original form's template title and formats it into the localized editor
            // title.
            this.WhenAnyValue(x => x._options.OriginalForm.FormTemplate.Title)
                .Select(title => string.Format(Strings.FormAutoFillFormEditorViewTitle, title))
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);
        }
    }
}
