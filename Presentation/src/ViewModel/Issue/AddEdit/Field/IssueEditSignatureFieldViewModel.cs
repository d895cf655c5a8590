/*
 * Edits a signature field whose image is held as an IImageWrapper in an inner container. The image
 * is either a temp file drawn on the signature pad or a resource loaded from field history. The
 * container disposes the old wrapper whenever it replaces or clears one, and the view model
 * disposes the last wrapper when its own Disposables are disposed. User actions set a
 * ValueHasChanged flag; loading from history passes false, so history loads do not set it. That
 * flag alone decides whether GenerateIssueFieldHistoryInfo emits an image entry, an empty entry or
 * nothing. The change command is enabled while the field is editable. The clear command also needs
 * an image to be present.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Extension.File;
using ApplicationService.Contract.File;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditSignatureFieldViewModel : BaseIssueEditFieldViewModel
    {
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        private readonly ReactiveCommand<Unit, Unit> _changeSignatureCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearFieldCommand;

        private readonly Func<Business.Contract.Model.Resource.IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly ITempFileSignatureInputService _signatureInputService;

        public IssueEditSignatureFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            Func<Business.Contract.Model.Resource.IResource, ResourceViewModel> resourceViewModelFactory,
            ITempFileSignatureInputService signatureInputService) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            issueEditFieldViewModelDelegate,
            issueFieldTemplateHelper,
            issueFieldHistoryMetaDataFactory,
            issueFieldTemplate)
        {
            signatureInputService.AssertNotNull(
                nameof(signatureInputService));
            resourceViewModelFactory.AssertNotNull(
                nameof(resourceViewModelFactory));

            _resourceViewModelFactory = resourceViewModelFactory;
            _signatureInputService = signatureInputService;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Registers disposal of whatever wrapper is current when the view model's Disposables
            // are disposed, so the temp file or resource held last is released.
            var cleanupDisposable = Disposable.Create(
                () =>
                {
                    _propertyIsolationContainer.ImageWrapper?.Dispose();
                });
            cleanupDisposable.DisposeWith(Disposables);

            // Can-execute follows IsEditable. Its subscription is deferred until the view model is
            // first activated.
            var changeSignatureCommandCanExecute =
                this
                    .DeferObservableSubscriptionToFirstActivation<bool>(
                        () => this.WhenAnyValue(x => x.IsEditable),
                        false,
                        SchedulerProvider.MainThreadScheduler,
                        true);
            _changeSignatureCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    // With 300 dpi, the stroke width is 0.012 × 300 = 3.6.
                    var dpi = _minimumSignatureDpi;

                    var pathWidth = 0.012f * dpi;

                    var dataInputResult = await _signatureInputService.InputSignatureAsync(
                        new SignatureInputConfiguration.Builder
                            {
                                Title = IssueFieldTemplate.Property,
                                SignaturePadWidth = _signatureWidth,
                                SignaturePadHeight = Convert.ToUInt32(_signatureWidth / _signaturePadRatio),
                                PathWidth = pathWidth
                            }.
                            Build());

                    // Cancel leaves the current image and the change flag untouched.
                    if (dataInputResult.Action == DataInputResultAction.Cancel)
                    {
                        return;
                    }

                    if (dataInputResult.Action == DataInputResultAction.Set &&
                        dataInputResult.Value != null)
                    {
                        var tempFileSignatureResult = dataInputResult.Value;

                        // Wraps the returned temp file result together with its own format type.
                        // The wrapper then owns the file and disposes it.
                        var imageWrapper = new TempFileImageWrapper(
                            tempFileSignatureResult,
                            tempFileSignatureResult.FileFormatType);
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    }
                    else
                    {
                        // Any other outcome clears the image, for example a Set with a null value
                        // or a different action. This marks a change only if an image was present.
                        _propertyIsolationContainer.ClearImageWrapper();
                    }
                },
                changeSignatureCommandCanExecute)
                .HandleException(this);

            // Clear is enabled only while the field is editable and an image exists.
            var clearFieldCommandCanExecute =
                this
                    .DeferObservableSubscriptionToFirstActivation<bool>(
                        () =>
                            this
                                .WhenAnyValue(x => x.IsEditable)
                                .CombineLatest(
                                    this.WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                                        .Select(x => x != null),
                                    (isEditable, hasValue) => isEditable && hasValue),
                        false,
                        SchedulerProvider.MainThreadScheduler,
                        true);

            _clearFieldCommand =
                ReactiveCommand.Create(
                                   () => _propertyIsolationContainer.ClearImageWrapper(),
                                   clearFieldCommandCanExecute)
                               .HandleException(this);
        }

        [Reactive]
        public Func<Task<Stream>> AsyncSignatureLoader { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeSignatureCommand => _changeSignatureCommand;

        public ReactiveCommand<Unit, Unit> ClearFieldCommand => _clearFieldCommand;

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Skip(1) drops the current wrapper that WhenAnyValue emits on subscription, so only later
        /// replacements count as changes.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(
                    x => x._propertyIsolationContainer.ImageWrapper)
                .Skip(1)
                .Select(_ => Unit.Default);

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                .Select(s => s != null)
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // The view gets the current wrapper's loader, or null when there is no image.
            this.WhenAnyValue(
                    x => x._propertyIsolationContainer.ImageWrapper)
                .Select(w => w?.AsyncImageLoader)
                .BindTo(
                    this,
                    t => t.AsyncSignatureLoader,
                    SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // A non-image entry, or one with a null image, clears without marking a change and
            // still counts as applied.
            if (!(issueFieldHistory is IImageIssueFieldHistory issueFieldImageHistory) ||
                issueFieldImageHistory.Value == null)
            {
                _propertyIsolationContainer.ClearImageWrapper(false);

                return true;
            }

            var imageFieldHistoryMetaData =
                (ISignatureIssueFieldHistoryMetaData) issueFieldHistory.MetaData;
            // The resource view model is kept on the container and also wrapped. Disposing the
            // wrapper disposes this same resource.
            _propertyIsolationContainer.LatestFieldHistoryImageResource =
                _resourceViewModelFactory.Invoke(
                    issueFieldImageHistory.Value);
            var imageResourceWrapper = new ResourceImageWrapper(
                _propertyIsolationContainer.LatestFieldHistoryImageResource);
            // Passes false so that a history load does not count as a user edit.
            _propertyIsolationContainer.ReplaceImageWrapper(imageResourceWrapper, false);

            return true;
        }

        /// <summary>
        /// Only the user-change flag is consulted; the image is not compared with the latest
        /// history.
        /// </summary>
        internal override bool CanGenerateIssueFieldHistoryInfo() =>
            _propertyIsolationContainer.ValueHasChanged;

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // A removed signature always yields an empty entry once a change has been flagged.
            if (_propertyIsolationContainer.ImageWrapper == null)
            {
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            var image = _propertyIsolationContainer.ImageWrapper;
            var fileFormatType = image.FileFormatType;
            // Metadata records the image format and the fixed pad size of 800 × 320 rather than
            // any size measured from the image.
            var imageFieldHistoryMetaData =
                IssueFieldHistoryMetaDataFactory.CreateSignatureIssueFieldHistoryMetaData(
                    fileFormatType,
                    _signatureWidth,
                    Convert.ToUInt32(_signatureWidth / _signaturePadRatio),
                    IsolationContainer.DataInputInfo);

            // The stream is produced lazily: each invocation waits synchronously on the wrapper
            // captured here.
            return new ImageBasedIssueFieldHistoryInfo(
                IssueFieldTemplate,
                () => image.AsyncImageLoader().Result,
                imageFieldHistoryMetaData);
        }

        /// <summary>
        /// The width-to-height ratio of the pad. The dpi value is used only to derive the stroke
        /// width.
        /// </summary>
        private static readonly float _signaturePadRatio = 2.5f;
        private static readonly float _minimumSignatureDpi = 300.0f;

        private static readonly uint _signatureWidth = 800;

        public interface IImageWrapper : IDisposable
        {
            Func<Task<Stream>> AsyncImageLoader { get; }

            FileFormatType FileFormatType { get; }
        }

        /// <summary>
        /// Each call to the loader opens a new read stream on the temp file. Dispose releases the
        /// temp file itself.
        /// </summary>
        public class TempFileImageWrapper : IImageWrapper
        {
            private readonly ITempFile _tempFile;

            public TempFileImageWrapper(ITempFile tempFile, FileFormatType fileFormatType)
            {
                _tempFile = tempFile;
                FileFormatType = fileFormatType;

                AsyncImageLoader = () => Task.FromResult<Stream>(_tempFile.OpenRead());
            }

            public Func<Task<Stream>> AsyncImageLoader { get; }

            public FileFormatType FileFormatType { get; }

            public void Dispose() => _tempFile.Dispose();
        }

        /// <summary>
        /// The loader is bound to the resource's LoadResourceAsync. Dispose disposes the wrapped
        /// resource view model.
        /// </summary>
        public class ResourceImageWrapper : IImageWrapper
        {
            private readonly ResourceViewModel _resource;

            public ResourceImageWrapper(ResourceViewModel resource)
            {
                _resource = resource;

                AsyncImageLoader = resource.LoadResourceAsync;

                FileFormatType = resource.FileFormatType;
            }

            public Func<Task<Stream>> AsyncImageLoader { get; }

            public FileFormatType FileFormatType { get; }

            public void Dispose() => _resource.Dispose();
        }

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// Plain property with no change notification. Once set to true, no code here resets
            /// it.
            /// </summary>
            public bool ValueHasChanged { get; set; }

            [Reactive]
            public IImageWrapper ImageWrapper { get; set; }

            [Reactive]
            public ResourceViewModel LatestFieldHistoryImageResource { get; set; }

            /// <summary>
            /// A null wrapper is ignored entirely. The old wrapper is disposed before the new one
            /// is assigned, so ownership passes to the container.
            /// </summary>
            public void ReplaceImageWrapper(IImageWrapper imageWrapper, bool setValueChanged = true)
            {
                if (imageWrapper is null)
                {
                    return;
                }

                if (setValueChanged)
                {
                    ValueHasChanged = true;
                }

                ImageWrapper?.Dispose();

                ImageWrapper = imageWrapper;
            }

            public void ClearImageWrapper(bool setValueChanged = true)
            {
                // Marks a change only when an image existed and the caller asked for it. Clearing
                // an already empty field is not flagged.
                if (ImageWrapper != null & setValueChanged)
                {
                    ValueHasChanged = true;
                }

                ImageWrapper?.Dispose();

                ImageWrapper = null;
            }
        }
    }
}
