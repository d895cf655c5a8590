using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    /**
     * Additionally, we use control state isolation and flush them when losing focus (may throttle).
     * This is required to safe time while entering simple or complex texts and user can choose when the request should be sent. 
     * 
     * Persist changes when either:
     * - Window loses activation
     * - Window deactivates and focus of this control gets lost
     * - Throttle time elapsed
     *
     * This avoids data loss in case of window deactivation while entering text input and also for situation,
     * where a external modal was shown which requires to hide the keyboard.
     *
     * We need to take care about not sending requests and thus losing modification because of value not having changes.
     * This is important in order to avoid e.g. text flickering and forgetting modifications once losing focus as no request
     * is triggered because no change detected.
     */
    public class FormViewerInlineTextFieldViewModel : FormViewerInlineFocusableFieldViewModel<string>,
        IMultiLineTextField
    {
        private readonly IConstantProvider _constantProvider;
        private readonly IInputMethod<(string, DataInputInfo)> _textInputMethod;

        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        [Reactive] public string Text { get; private set; }

        [Reactive] public IInputMethod<(string, DataInputInfo)> TextInputMethod { get; private set; }

        public bool IsMultiLine { get; }

        public FormViewerInlineTextFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger,
            IConstantProvider constantProvider,
            IInputMethod<(string, DataInputInfo)> textInputMethod)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver,
                formFieldTemplate, allInlineFields, computationTrigger)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            textInputMethod.AssertNotNull(nameof(textInputMethod));

            _constantProvider = constantProvider;
            _textInputMethod = textInputMethod;
            IsMultiLine = (FormFieldTemplate.MetaData as ITextFieldTemplateMetaData).MultiLine;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // When the view model is disposed, a value still pending in the isolation container is
            // saved so that typing is not lost on close. The save is started and not awaited, so
            // disposal does not wait for it to finish.
            Disposable
                .Create(() =>
                {
                    if (_propertyIsolationContainer.ValueHasChanged)
                    {
                        Logger.Debug("Saving non committed field value if valid");
                        PersistNewFieldValueIfValidAsync(_propertyIsolationContainer.NewValue).ToObservable();
                    }
                })
                .DisposeWith(Disposables);
        }

        protected override string GetFieldValueAsString()
        {
            return Text;
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // A pending value is saved only after the field has lost focus and the throttle span
            // has passed with no new change. Typing again or focusing again restarts the wait.
            this.WhenAnyValue(x => x._propertyIsolationContainer.NewValue)
                .CombineLatest(
                    this.WhenAnyValue(x => x._propertyIsolationContainer.ValueHasChanged),
                    this.WhenAnyValue(x => x.IsFocused),
                    (value, valueHasChanged, isFocused) => new {Value = value, ValueHasChanged = valueHasChanged, IsFocused = isFocused})
                .Where(x => x.ValueHasChanged && !x.IsFocused)
                .Throttle(_constantProvider.FormViewerInlineEditorTextBasedFieldThrottleTimeSpan)
                .Where(_ => !IsFocused) // Focus detection unfortunately updates slower than throttle which is why we're checking user interaction here again
                .Select(x => PersistNewFieldValueIfValidAsync(x.Value).ToObservable()
                    .Catch((Exception ex) =>
                    {
                        Logger.Debug($"Saving field value failed: {ex.Message}");
                        return Observable.Empty<Unit>();
                    }))
                .Switch()
                .Subscribe()
                .DisposeWith(Disposables);

            // The input method is only offered while the field is editable. It is null otherwise,
            // so the view gets no input source for a read-only field.
            this.WhenAnyValue(x => x.IsEditable)
                .Select(isEditable =>
                {
                    if (isEditable)
                    {
                        return _textInputMethod;
                    }

                    return null;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.TextInputMethod)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Every new stored history value overwrites Text, including unsaved typing. Null
            // history leaves the current text as it is.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh!.RawValue)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(value => Text = value)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.Text)
                .Skip(1)
                .Subscribe(t =>
                {
                    _propertyIsolationContainer.NewValue = t;
                    // The change flag compares against the stored raw value, so typing back to the
                    // stored text clears the flag and nothing is sent.
                    _propertyIsolationContainer.ValueHasChanged = t != IsolationContainer.LatestFieldHistory?.RawValue;
                })
                .DisposeWith(disposables);

            _textInputMethod.Data
                .Subscribe(x =>
                {
                    var (text, info) = x.Item2;
                    // Null input and input equal to the current text are ignored, so repeated data
                    // from the input method does not touch DataInputInfo or Text.
                    if (text == null || text == Text)
                    {
                        return;
                    }

                    SetText(text, info);
                })
                .DisposeWith(disposables);
        }

        private async Task PersistNewFieldValueIfValidAsync(string value)
        {
            // Both guards are needed because the throttled pipeline and the dispose hook may fire
            // after the value was already saved or reset by history.
            if (!_propertyIsolationContainer.ValueHasChanged)
            {
                return;
            }

            if (value == IsolationContainer.LatestFieldHistory?.RawValue)
            {
                return;
            }

            // Null or empty text clears the field instead of storing an empty value.
            if (string.IsNullOrEmpty(value))
            {
                await ClearFieldValueAsync();
            }
            else
            {
                await SetFieldValueAsync(value);
            }

            // The flag is reset only after the save or clear of the latest value has completed. If
            // either throws, or a newer edit came in meanwhile, the flag stays set.
            if (_propertyIsolationContainer.NewValue == value)
            {
                _propertyIsolationContainer.ValueHasChanged = false;
            }
        }

        internal void SetText(string text, DataInputInfo? dataInputInfo = null)
        {
            // Text and DataInputInfo are set together on the main thread, so the Text observers
            // see the matching input info.
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                if (dataInputInfo.HasValue)
                {
                    IsolationContainer.DataInputInfo = dataInputInfo.Value;
                }

                Text = text;
            });
        }

        // To isolate modified control state until focus or deactivation of window
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public string NewValue { get; set; }
            [Reactive] public bool ValueHasChanged { get; set; }
        }
    }
}
