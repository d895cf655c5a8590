/*
 * Edits a company's API URL either as a free-form URL or as a company code joined to one of the
 * available company domains. While active, the chosen domain and a scheme-stripped copy of the
 * code are kept in a private reactive container and combined into ApiUrl. URLs that match no
 * domain reach ApiUrl through an override subject instead. SetCompanyApiUrl splits a URL back into
 * mode, domain and code, GetCompanyApiUrl rebuilds it for the current mode, and the editing-mode
 * command chains the two. The input method and a modal domain picker feed the same state.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Company
{
    public class CompanyUrlViewModel : ActivableBaseViewModel,IValidatableViewModel
    {
        
        #region Inner Defintitions

        public enum EditingMode
        {
            Free,
            CompanyCode
        }

        /// <summary>
        /// Picker option for one company domain; its text is the domain's display name, and its Id
        /// is a fresh GUID for each instance, so options rebuilt for each picker session never
        /// reuse ids.
        /// </summary>
        public class CompanyDomainOptionViewModel : BaseOptionViewModel
        {
            private readonly ICompanyDomain _companyDomain;

            public CompanyDomainOptionViewModel(ICompanyDomain companyDomain)
            {
                companyDomain.AssertNotNull(nameof(companyDomain));
                _companyDomain = companyDomain;


                Id = Guid.NewGuid().ToString();
            }

            public override string Id { get; }

            public override string Text => _companyDomain?.DisplayName;

            #region Helper Properties

            internal ICompanyDomain CompanyDomain => _companyDomain;

            #endregion
        }

        /// <summary>
        /// Holds the selected domain and the stripped code as reactive properties that views cannot
        /// reach; WhenAnyValue observes them through the private field path to drive the ApiUrl
        /// pipeline.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveUI.ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] 
            public ICompanyDomain CompanyDomain { get; set; }

            [Reactive]
            public string CompanyCodeStripped { get; set; }
        }

        #endregion

        #region Members

        private readonly INavigationService _navigationService;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IInputMethod<string> _companyCodeInputMethod;

        /// <summary>
        /// The injected domains are enumerated once, on first use, and that list is reused for
        /// matching, for defaults and for the picker.
        /// </summary>
        private readonly Lazy<IList<ICompanyDomain>> _lazyAvailableDomains;

        private readonly ReactiveCommand<Unit, Unit> _pickDomainCommand;
        private readonly ReactiveCommand<EditingMode, Unit> _setEditingModeCommand;


        /// <summary>
        /// Starts as null, which the activation pipeline filters out; a behavior subject replays
        /// its last value to each new subscription, so reactivation restores the last free-form
        /// URL.
        /// </summary>
        private readonly ISubject<string> _companyUrlOverrideSubject;

        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        #endregion

        #region Public Properties

        [Reactive]
        public string UrlDomain { get; private set; }

        [Reactive] 
        public string CompanyCode { get; internal set; }

        public IInputMethod<string> CompanyCodeInputMethod => _companyCodeInputMethod;

        [Reactive]
        public string ApiUrl { get; set; }

        public ReactiveUI.Validation.Helpers.ValidationHelper ApiUrlRule { get; private set; }

        [Reactive]
        public EditingMode Mode { get; private set; }
        #endregion

        #region IValidatableViewModel

        public ValidationContext ValidationContext { get; } = new ValidationContext();

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> PickDomainCommand => _pickDomainCommand;
        public ReactiveCommand<EditingMode, Unit> SetEditingModeCommand => _setEditingModeCommand;

        #endregion

        public CompanyUrlViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IFeatureFlagProvider featureFlagProvider,
            IEnumerable<ICompanyDomain> availableDomains,
            IInputMethod<string> companyCodeInputMethod,
            Func<ReadOnlyObservableCollection<CompanyDomainOptionViewModel>,
                PickerViewModel.PickerOptions?,
                PickerViewModel<CompanyDomainOptionViewModel>> pickerViewModelFactory) : base(
            logger,
            schedulerProvider, 
            eventTracker, 
            errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            availableDomains.AssertNotNull(nameof(availableDomains));
            companyCodeInputMethod.AssertNotNull(nameof(companyCodeInputMethod));
            pickerViewModelFactory.AssertNotNull(nameof(pickerViewModelFactory));

            _navigationService = navigationService;
            _featureFlagProvider = featureFlagProvider;
            _companyCodeInputMethod = companyCodeInputMethod;
            _lazyAvailableDomains = new Lazy<IList<ICompanyDomain>>(() => availableDomains.ToList());

            _propertyIsolationContainer = new PropertyIsolationContainer();


            _companyUrlOverrideSubject = new BehaviorSubject<string>(null);

            // Can-execute follows the current Mode, not the requested one: with the free-editing
            // flag off, no switch is allowed while in CompanyCode mode, but switches from Free
            // always are.
            var modeCanExecute = this
                .WhenAnyValue(x => x.Mode)
                .Select(mode => _featureFlagProvider.CompanyUrlFreeEditingEnabled || mode != EditingMode.CompanyCode);

            _setEditingModeCommand = ReactiveCommand.Create<EditingMode>(mode =>
            {
                // Reselecting the current mode does nothing.
                if (mode == Mode)
                {
                    return;
                }
                
                // The URL is read before Mode changes, because GetCompanyApiUrl interprets the
                // fields by the mode in effect; it is then reapplied under the requested mode.
                var compnayApiUrl = GetCompanyApiUrl();

                SetCompanyApiUrl(compnayApiUrl, mode);

            }, modeCanExecute);


            // False until first activation, then true only when more than one domain exists, since
            // a single domain leaves nothing to pick.
            var pickDomainCanExecute = this
                .DeferObservableSubscriptionToFirstActivation(() => Observable.Return(_lazyAvailableDomains.Value.Count > 1),
                    false, SchedulerProvider.MainThreadScheduler);

            _pickDomainCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("PickDomainCommand exec");

                var pickerViewModel = pickerViewModelFactory.Invoke(
                    new ReadOnlyObservableCollection<CompanyDomainOptionViewModel>(
                        new ObservableCollection<CompanyDomainOptionViewModel>(_lazyAvailableDomains.Value.Select(d =>
                            new CompanyDomainOptionViewModel(d)))),
                    PickerViewModel.PickerOptions.From(Strings.CompanyUrlDomainPickerTitle));


                // Subscribes to the picker's first action before presenting it, so an action
                // raised while the modal is shown is still caught.
                var pickerTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();


                await _navigationService.PresentModalAsync(pickerViewModel);


                var pickerResult = await pickerTask;

                // Only a Set result with an option changes the domain, and the change reaches
                // UrlDomain and ApiUrl through the activation bindings; any other action keeps the
                // current selection.
                if (pickerResult.Action == DataInputResultAction.Set)
                {
                    var option = pickerResult.Value;

                    if (option != null)
                    {
                        _propertyIsolationContainer.CompanyDomain = option.CompanyDomain;
                    }
                }

            }, pickDomainCanExecute);

            ApiUrlRule = this.ValidationRule(viewModel => viewModel.ApiUrl, url =>
                {
                    return url == string.Empty ||
                           Uri.IsWellFormedUriString(url, UriKind.Absolute);
                }, url => Strings.InvalidURLValidationErrorMessage);

            // The code is required only in CompanyCode mode and always passes in Free mode; it
            // reports the same message as the URL rule.
            var companyCodeValidation = this
                .WhenAnyValue(x => x.Mode, x => x.CompanyCode,
                    (mode, code) => mode == EditingMode.CompanyCode ? !string.IsNullOrEmpty(code) : true);

            this.ValidationRule(vm => vm.CompanyCode, companyCodeValidation,
                Strings.InvalidURLValidationErrorMessage);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            //companyDomain
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CompanyDomain)
                .Select(d =>
                {
                    // A cleared domain yields a null UrlDomain.
                    if (d == null)
                    {
                        return null;
                    }

                    return d.UrlDomain;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UrlDomain)
                .DisposeWith(disposables);


            this
                .WhenAnyValue(x => x.CompanyCode)
                .Select(c =>
                {
                    return c?.Replace("https://", string.Empty)
                        .Replace("http://", string.Empty)
                        .Trim();
                })
                .BindTo(this, t => t._propertyIsolationContainer.CompanyCodeStripped)
                .DisposeWith(disposables);


            // Rebuilds the URL whenever the stripped code or the domain changes, but emits nothing
            // while no domain is selected, so clearing the domain does not overwrite an override
            // pushed just before.
            var apiUrlFromCompanyCode = this
                .WhenAnyValue(x => x._propertyIsolationContainer.CompanyCodeStripped,
                    x => x._propertyIsolationContainer.CompanyDomain,
                    (name, domain) => new {name, domain})
                .Where(x => x.domain != null)
                .Select(x => x.domain.MakeApiUrlFromCompanyCode(x.name));


            var apiUrlFromCompnayUrlOverride = _companyUrlOverrideSubject
                .Where(x => x != null);

            // Both sources write ApiUrl on the main thread, and whichever emits last wins.
            Observable
                .Merge(apiUrlFromCompanyCode, apiUrlFromCompnayUrlOverride)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ApiUrl)
                .DisposeWith(disposables);

            _companyCodeInputMethod.Data.Subscribe(x =>
            {
                var (inputMethod, data) = x;

                // Input equal to the current CompanyCode is ignored, so repeated values cause no
                // updates.
                if (data == CompanyCode)
                {
                    return;
                }

                SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    // Input from anything other than a text input method that parses as an
                    // absolute URI is split into domain and code; everything else, including all
                    // typed text, becomes the company code as entered.
                    if (!(inputMethod is ITextInputMethod) &&
                        Uri.TryCreate(data, UriKind.Absolute, out var uri))
                    {
                        SetCompanyApiUrl(data);

                    }
                    else
                    {
                        CompanyCode = data;

                    }
                });

            }).DisposeWith(disposables);
        }

        /// <summary>
        /// When a domain matches the URL, Mode defaults to CompanyCode and UrlDomain and
        /// CompanyCode come from that domain. Otherwise the fields are cleared, Mode defaults to
        /// Free and the raw URL goes out through the override subject. An explicit mode overrides
        /// either default, and an empty URL matches the default domain.
        /// </summary>
        internal void SetCompanyApiUrl(string apiUrl, EditingMode? mode = null)
        {
            var companyDomain = CompanyDomainFromApiUrl(apiUrl);
            
            if (companyDomain != null)
            {
                Mode = mode ?? EditingMode.CompanyCode;
                UrlDomain = companyDomain.UrlDomain;
                CompanyCode = companyDomain.ExtractCompnayNameFromApiUrl(apiUrl);
            }
            else
            {
                UrlDomain = null;
                CompanyCode = null;
                Mode = mode ?? EditingMode.Free;
                _companyUrlOverrideSubject.OnNext(apiUrl);
            }
            
            // The domain is set after the fields so the pipeline rebuilds ApiUrl from the new code
            // and domain; a null domain here is filtered out, so the override stays.
            _propertyIsolationContainer.CompanyDomain = companyDomain; 

            if (companyDomain == null)
            {
                // When CompanyCode mode is forced on an unmatched URL, the default domain, if one
                // exists, is selected, and the pipeline then rebuilds ApiUrl from it with the
                // cleared code, replacing the override.
                if (mode is EditingMode.CompanyCode)
                {
                    companyDomain =_lazyAvailableDomains.Value.FirstOrDefault(d => d.IsDefault);

                    _propertyIsolationContainer.CompanyDomain = companyDomain;
                }
            }
        }

        /// <summary>
        /// In CompanyCode mode the domain is found by matching the current ApiUrl, or is the
        /// default domain when ApiUrl is empty; it is not read from the container, and null is
        /// returned when nothing matches.
        /// </summary>
        internal string GetCompanyApiUrl()
        {
            switch (Mode)
            {
                case EditingMode.Free:
                    return ApiUrl;

                case EditingMode.CompanyCode:
                    return
                        CompanyDomainFromApiUrl(ApiUrl)?.MakeApiUrlFromCompanyCode(
                            _propertyIsolationContainer.CompanyCodeStripped);

                default:
                    //invalid
                    return null;
            }
        }

        private ICompanyDomain CompanyDomainFromApiUrl(string apiUrl)
        {
            // Null or empty input falls back to the first domain flagged as default; otherwise the
            // first domain whose Matches accepts the URL wins, so list order settles overlaps, and
            // null means no match.
            if (string.IsNullOrEmpty(apiUrl))
            {
                //fallback to default
                return _lazyAvailableDomains.Value.FirstOrDefault(d => d.IsDefault);
            }
            
            return _lazyAvailableDomains.Value.FirstOrDefault(d => d.Matches(apiUrl));
        }
    }
}
