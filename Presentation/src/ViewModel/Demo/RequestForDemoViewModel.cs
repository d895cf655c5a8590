/*
 * A form view model that collects a person's name, company, email, phone, country, industry and
 * use cases, and sends them as a demo-account request. Country, industry and use cases are chosen
 * in modal pickers. Each picker command binds a list from a lazily built source, waits for the
 * picker's first action and for it to close, then stores the chosen options in a private reactive
 * container. Bindings made on activation copy those options into the view's string properties,
 * prefill the phone prefix and reset use cases when the industry changes. Validation rules decide
 * when the submit command can run; its result goes to a delegate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Demo;
using Common.Contract.Logger;
using Common.Contract.Validator;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Formatter.Exception;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Demo
{
    /// <summary>
    /// Implements IValidatableViewModel so that the ValidationRule and IsValid extensions can
    /// register against and observe ValidationContext.
    /// </summary>
    public class RequestForDemoViewModel :
        ActivableBaseViewModel,
        IValidatableViewModel
    {
        /// <summary>
        /// Presents the picker modals and pops the stack for BackCommand.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IDemoProjectService _demoService;
        private readonly IRequestForDemoDelegate _requestForDemoDelegate;

        /// <summary>
        /// Applied to EmailAddress once the user has typed into it.
        /// </summary>
        private readonly IValidator<string> _emailValidator;
        /// <summary>
        /// Gets the phone text and the selected country's code.
        /// </summary>
        private readonly IPhoneNumberValidator _phoneNumberValidator;
        /// <summary>
        /// Turns a ServiceErrorException into the text shown in RequestResultMessage.
        /// </summary>
        private readonly IServiceErrorExceptionFormatter _serviceErrorExceptionFormatter;

        /// <summary>
        /// Each factory takes the bound, filtered option collection and picker options, and returns
        /// the picker view model that a command presents and later disposes.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<CountryOptionViewModel>, PickerViewModel.PickerOptions?,
            PickerViewModel<CountryOptionViewModel>> _countryPickerViewModelFactory;

        private readonly Func<ReadOnlyObservableCollection<IndustryOptionViewModel>, PickerViewModel.PickerOptions?,
            PickerViewModel<IndustryOptionViewModel>> _industryPickerViewModelFactory;

        private readonly Func<ReadOnlyObservableCollection<UseCaseOptionViewModel>,
                MultiPickerViewModel.MultiValuePickerOptions?, MultiPickerViewModel<UseCaseOptionViewModel>>
            _useCasePickerViewModelFactory;

        /// <summary>
        /// Holds the selected option view models so the pick commands, the activation bindings and
        /// submission all read and write one shared state.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer =
            new PropertyIsolationContainer();

        /// <summary>
        /// Every ValidationRule created in SetupValidationRules registers here, and
        /// RequestDemoAccountCommand's can-execute observes it through IsValid.
        /// </summary>
        public ReactiveUI.Validation.Contexts.ValidationContext ValidationContext { get; } = new ValidationContext();

        public RequestForDemoViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IDemoProjectService demoService,
            IRequestForDemoDelegate requestForDemoDelegate,
            IValidator<string> emailValidator,
            IPhoneNumberValidator phoneNumberValidator,
            IServiceErrorExceptionFormatter serviceErrorExceptionFormatter,
            IEnumerable<ICountry> countries,
            IEnumerable<IGrouping<IIndustry, IUseCase>> groupedUseCases,
            Func<ReadOnlyObservableCollection<CountryOptionViewModel>, PickerViewModel.PickerOptions?,
                PickerViewModel<CountryOptionViewModel>> countryPickerViewModelFactory,
            Func<ReadOnlyObservableCollection<IndustryOptionViewModel>, PickerViewModel.PickerOptions?,
                PickerViewModel<IndustryOptionViewModel>> industryPickerViewModelFactory,
            Func<ReadOnlyObservableCollection<UseCaseOptionViewModel>, MultiPickerViewModel.MultiValuePickerOptions?,
                MultiPickerViewModel<UseCaseOptionViewModel>> useCasePickerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _demoService = demoService.AssertNotNull(nameof(demoService));
            _requestForDemoDelegate = requestForDemoDelegate.AssertNotNull(nameof(requestForDemoDelegate));

            _emailValidator = emailValidator.AssertNotNull(nameof(emailValidator));
            _phoneNumberValidator = phoneNumberValidator.AssertNotNull(nameof(phoneNumberValidator));
            _serviceErrorExceptionFormatter =
                serviceErrorExceptionFormatter.AssertNotNull(nameof(serviceErrorExceptionFormatter));

            countries.AssertNotNull(nameof(countries));
            groupedUseCases.AssertNotNull(nameof(groupedUseCases));

            _countryPickerViewModelFactory =
                countryPickerViewModelFactory.AssertNotNull(nameof(countryPickerViewModelFactory));
            _industryPickerViewModelFactory =
                industryPickerViewModelFactory.AssertNotNull(nameof(industryPickerViewModelFactory));
            _useCasePickerViewModelFactory =
                useCasePickerViewModelFactory.AssertNotNull(nameof(useCasePickerViewModelFactory));

            // Country options are built on the first pick and reused after that, keeping the order
            // in which countries were given. Each pick makes a new connection to this list.
            var lazyCountrySourceList = new Lazy<SourceList<CountryOptionViewModel>>(() =>
            {
                var source = new SourceList<CountryOptionViewModel>();
                source.AddRange(countries.Select(c => new CountryOptionViewModel(c)));
                return source;
            });
            // Shows a searchable country picker. Set stores the picked option, Clear sets it to
            // null, and Cancel leaves the selection unchanged.
            _pickCountryCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Change country");

                // Disposing at the end of the command releases the filtered binding and the picker
                // view model together.
                using var disposables = new CompositeDisposable();
                // Starts empty, so every country is listed at first. Each new value pushed into it
                // rebuilds the filter predicate below.
                var needleObservable = new BehaviorSubject<string>(string.Empty);

                lazyCountrySourceList.Value.Connect()
                    .Filter(needleObservable.Select(needle => new Func<CountryOptionViewModel, bool>(vm =>
                    {
                        // The needle is trimmed before matching and an empty needle matches
                        // everything. Because Text is "DisplayName (Prefix)", a search of "  +44 "
                        // becomes "+44" and matches on the prefix, ignoring case.
                        needle = needle?.Trim();
                        if (string.IsNullOrEmpty(needle)) return true;
                        return vm.Text?.Contains(needle, StringComparison.InvariantCultureIgnoreCase) ?? false;
                    })))
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out var cities, 25)
                    .Subscribe()
                    .DisposeWith(disposables);

                // The needle subject goes into the picker options along with the title.
                var pickerViewModel = _countryPickerViewModelFactory(cities,
                        PickerViewModel.PickerOptions.From(Strings.RequestForDemoCountryPickerTitle,
                            needleObservable))
                    .DisposeWith(disposables);

                // The result task subscribes before the modal is presented, so an action raised
                // while presentation is still running is caught.
                var pickCountryResultTask = pickerViewModel.ActionObservable
                    .Take(1)
                    .FirstAsync()
                    .ToTask();

                await _navigationService.PresentModalAsync(pickerViewModel);

                var pickCountryResult = await pickCountryResultTask;

                // Waits until the picker is no longer shown, so the selection is stored and the
                // bindings are disposed only after the modal has closed.
                await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(isShown => !isShown).FirstAsync();

                switch (pickCountryResult.Action)
                {
                    case DataInputResultAction.Set:
                        _propertyIsolationContainer.SelectedCountry = pickCountryResult.Value;
                        break;

                    case DataInputResultAction.Clear:
                        _propertyIsolationContainer.SelectedCountry = null;
                        break;

                    case DataInputResultAction.Cancel:
                    default:
                        break;
                }
            });

            // Industry options come from the group keys, one per group, sorted by display text
            // when the list is first built.
            var lazyIndustrySourceList = new Lazy<SourceList<IndustryOptionViewModel>>(() =>
            {
                var source = new SourceList<IndustryOptionViewModel>();
                source.AddRange(groupedUseCases.Select(g => new IndustryOptionViewModel(g.Key)).OrderBy(vm => vm.Text));
                return source;
            });
            // Works like the country pick, but with no search needle. Setting SelectedIndustry
            // here also clears the use cases through the activation binding.
            _pickIndustryCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Change industry");

                using var disposables = new CompositeDisposable();

                lazyIndustrySourceList.Value.Connect()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out var industries, 25)
                    .Subscribe()
                    .DisposeWith(disposables);

                var pickerViewModel = _industryPickerViewModelFactory(industries,
                        PickerViewModel.PickerOptions.From(Strings.RequestForDemoIndustryPickerTitle))
                    .DisposeWith(disposables);

                var pickIndustryResultTask = pickerViewModel.ActionObservable
                    .Take(1)
                    .FirstAsync()
                    .ToTask();

                await _navigationService.PresentModalAsync(pickerViewModel);

                var pickIndustryResult = await pickIndustryResultTask;

                await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(isShown => !isShown).FirstAsync();

                switch (pickIndustryResult.Action)
                {
                    case DataInputResultAction.Set:
                        _propertyIsolationContainer.SelectedIndustry = pickIndustryResult.Value;
                        break;

                    case DataInputResultAction.Clear:
                        _propertyIsolationContainer.SelectedIndustry = null;
                        break;

                    case DataInputResultAction.Cancel:
                    default:
                        break;
                }
            });

            // One use-case option per use case in every group. Each option keeps its group key so
            // it can be filtered by industry.
            var lazyUseCaseSourceList = new Lazy<SourceList<UseCaseOptionViewModel>>(() =>
            {
                var source = new SourceList<UseCaseOptionViewModel>();
                source.AddRange(groupedUseCases.SelectMany(g => g.Select(x => new UseCaseOptionViewModel(g.Key, x))));
                return source;
            });
            // Use cases depend on an industry. If none is selected, the industry picker runs first
            // and this command waits for it. If the user still ends with no industry, for example
            // by cancelling, no use-case picker opens.
            _pickUseCasesCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Change use cases");
                using var disposables = new CompositeDisposable();

                if (_propertyIsolationContainer.SelectedIndustry == null)
                {
                    await _pickIndustryCommand.Execute().FirstAsync();
                }

                if (_propertyIsolationContainer.SelectedIndustry != null)
                {
                    // The filter follows SelectedIndustry live and keeps options whose industry is
                    // the same object (reference equality on the interface) as the selected
                    // industry's key. The sort is ascending by display text.
                    lazyUseCaseSourceList.Value.Connect()
                        .Filter(this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedIndustry)
                            .Select(i => new Func<UseCaseOptionViewModel, bool>(vm =>
                                i != null && vm.Industry == i.Industry)))
                        .Sort(SortExpressionComparer<UseCaseOptionViewModel>.Ascending(vm => vm.Text))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out var useCases, 25)
                        .Subscribe()
                        .DisposeWith(disposables);

                    var pickerViewModel = _useCasePickerViewModelFactory(useCases,
                            MultiPickerViewModel.MultiValuePickerOptions.From(Strings.RequestForDemoUseCasesPickerTitle))
                        .DisposeWith(disposables);
                    // Marks the current use cases as already selected in the multi-picker before
                    // it is shown.
                    pickerViewModel.SelectValue(_propertyIsolationContainer.SelectedUseCases);

                    var pickUseCaseResultTask = pickerViewModel.ActionObservable
                        .Take(1)
                        .FirstAsync()
                        .ToTask();

                    await _navigationService.PresentModalAsync(pickerViewModel);

                    var pickUseCaseResult = await pickUseCaseResultTask;

                    await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(isShown => !isShown).FirstAsync();

                    switch (pickUseCaseResult.Action)
                    {
                        case DataInputResultAction.Set:
                            _propertyIsolationContainer.SelectedUseCases = pickUseCaseResult.Value;
                            break;

                        case DataInputResultAction.Clear:
                            // Clear stores an empty sequence, not null, so SelectedUseCases
                            // becomes an empty list of strings.
                            _propertyIsolationContainer.SelectedUseCases = Enumerable.Empty<UseCaseOptionViewModel>();
                            break;

                        case DataInputResultAction.Cancel:
                        default:
                            break;
                    }
                }
            });

            // Can execute only while the validation context is valid; see the combined rule in
            // SetupValidationRules.
            _requestDemoAccountCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Submit information and request demo");

                    try
                    {
                        // Country code and industry raw value are null when nothing is selected.
                        // UseCases is a lazy projection of the selected options' raw values and is
                        // not copied into a list here.
                        var demoRequestResult = await _demoService.RequestDemoAccountAsync(new DemoRequest
                        {
                            CompanyName = CompanyName,
                            CountryCode = _propertyIsolationContainer.SelectedCountry?.Country.CountryCode,
                            EmailAddress = EmailAddress,
                            Industry = _propertyIsolationContainer.SelectedIndustry?.Industry.RawValue,
                            Name = Name,
                            PhoneNumber = PhoneNumber,
                            UseCases = _propertyIsolationContainer.SelectedUseCases
                                ?.Select(uc => uc.UseCase.RawValue)
                        });
                        // The delegate gets the service result only when the request completes
                        // without throwing.
                        await _requestForDemoDelegate.HandleDemoAccountAssync(demoRequestResult);
                    }
                    catch (ServiceErrorException e)
                    {
                        Logger.Error(e.Message);
                        RequestResultMessage = InformativeMessage.Error(_serviceErrorExceptionFormatter.Format(e));
                    }
                    catch (Exception e)
                    {
                        // Any other exception is only logged, and RequestResultMessage is left
                        // unchanged.
                        Logger.Error(e);
                    }
                },
                this.IsValid());

            // Records the event and returns the navigation pop task, so the command completes when
            // the pop completes.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            });

            // Runs after every command exists. IsValid keeps observing the context as these rules
            // are added.
            SetupValidationRules();
        }

        #region Properties and bindings

        /// <summary>
        /// Name, CompanyName, EmailAddress and PhoneNumber are set by the view. PhoneNumber can
        /// also be prefilled from the selected country.
        /// </summary>
        [Reactive] public string Name { get; set; }

        public ValidationHelper NameRule { get; private set; }

        [Reactive] public string CompanyName { get; set; }

        public ValidationHelper CompanyNameRule { get; private set; }

        [Reactive] public string EmailAddress { get; set; }

        public ValidationHelper EmailAddressRule { get; private set; }

        /// <summary>
        /// Written only by the activation binding: it holds the selected country's DisplayName, or
        /// null when nothing is selected.
        /// </summary>
        [Reactive] public string Country { get; private set; }

        public ValidationHelper CountryRule { get; private set; }

        [Reactive] public string PhoneNumber { get; set; }

        public ValidationHelper PhoneNumberRule { get; private set; }

        /// <summary>
        /// Written only by the activation binding, from the selected industry's Text.
        /// </summary>
        [Reactive] public string Industry { get; private set; }

        public ValidationHelper IndustryRule { get; private set; }

        /// <summary>
        /// The display texts of the selected use cases. The activation binding keeps it as a list,
        /// and as an empty sequence when the container holds null.
        /// </summary>
        [Reactive] public IEnumerable<string> SelectedUseCases { get; private set; }

        public ValidationHelper UseCasesRule { get; private set; }

        public ReactiveCommand<Unit, Unit> PickCountryCommand => _pickCountryCommand;

        public ReactiveCommand<Unit, Unit> PickIndustryCommand => _pickIndustryCommand;

        public ReactiveCommand<Unit, Unit> PickUseCasesCommand => _pickUseCasesCommand;

        public ReactiveCommand<Unit, Unit> RequestDemoAccountCommand => _requestDemoAccountCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        /// <summary>
        /// Set only when the service throws a ServiceErrorException.
        /// </summary>
        [Reactive] public InformativeMessage RequestResultMessage { get; private set; }

        private readonly ReactiveCommand<Unit, Unit> _pickIndustryCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickUseCasesCommand;
        private readonly ReactiveCommand<Unit, Unit> _requestDemoAccountCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickCountryCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        /// <summary>
        /// These bindings live only while the view model is active. WhenAnyValue emits the current
        /// value on subscription, so each binding runs once as soon as activation starts.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Shows the selected country's DisplayName, or null when nothing is selected.
            this.WhenAnyValue(
                x => x._propertyIsolationContainer.SelectedCountry,
                c => c?.Country.DisplayName)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Country)
                .DisposeWith(disposables);

            // Fills PhoneNumber with the country's prefix only if the phone field is empty when
            // the selection changes. Picking a country with prefix "+1" on an empty field sets
            // "+1", but typed digits are never overwritten.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedCountry)
                .Where(c => c is not null && string.IsNullOrEmpty(PhoneNumber))
                .Select(c => c.Country.PhoneNumberPrefix)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.PhoneNumber)
                .DisposeWith(disposables);

            // The Do runs on every emission, including the one at activation. So changing the
            // industry, or activating again, clears any use cases already chosen.
            this.WhenAnyValue(
                x => x._propertyIsolationContainer.SelectedIndustry,
                c => c?.Text)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Do(_ =>
                {
                    _propertyIsolationContainer.SelectedUseCases = null;
                })
                .BindTo(this, t => t.Industry)
                .DisposeWith(disposables);

            // Turns the container's options into display strings for the view and for the combined
            // validation rule.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedUseCases)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(useCases =>
                {
                    SelectedUseCases = useCases?.Select(c => c.Text).ToList() ?? Enumerable.Empty<string>();
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Each text rule shows as valid until the user first enters non-empty text. SkipWhile
        /// drops the leading empty values and StartWith supplies true. After that, empty or
        /// whitespace text fails. For Name: "" is valid, "Ann" is valid, "  " fails, and clearing
        /// back to "" now fails.
        /// </summary>
        private void SetupValidationRules()
        {
            NameRule = this.ValidationRule(
                this.WhenAnyValue(x => x.Name)
                    .SkipWhile(s => string.IsNullOrEmpty(s))
                    .Select(x => !string.IsNullOrWhiteSpace(x))
                    .StartWith(true),
                Strings.RequestForDemoFormInputInvalidNameErrorMessage);

            CompanyNameRule = this.ValidationRule(
                this.WhenAnyValue(x => x.CompanyName)
                    .SkipWhile(s => string.IsNullOrEmpty(s))
                    .Select(x => !string.IsNullOrWhiteSpace(x))
                    .StartWith(true),
                Strings.RequestForDemoFormInputInvalidCompanyNameErrorMessage);

            // Before the email validator is called, the address is checked only for emptiness.
            EmailAddressRule = this.ValidationRule(
                this.WhenAnyValue(x => x.EmailAddress)
                    .SkipWhile(s => string.IsNullOrEmpty(s))
                    .Select(x => _emailValidator.Validate(x))
                    .StartWith(true),
                Strings.RequestForDemoFormInputInvalidEmailAddressErrorMessage);

            // The predicate always passes, so this helper never reports an error. A missing
            // country is caught by the combined rule below.
            CountryRule = this.ValidationRule(
                x => x.Country,
                vm => true,
                " ");

            // The phone rule is re-evaluated only when PhoneNumber changes, using whichever
            // country is selected at that moment. When no country is selected, an empty country
            // code is passed.
            PhoneNumberRule = this.ValidationRule(
                this.WhenAnyValue(x => x.PhoneNumber)
                    .SkipWhile(s => string.IsNullOrEmpty(s))
                    .Select(x => _phoneNumberValidator.Validate(x,
                        _propertyIsolationContainer.SelectedCountry?.Country.CountryCode ?? ""))
                    .StartWith(true),
                Strings.RequestForDemoFormInputInvalidPhoneNumberErrorMessage);

            // Always passes, like CountryRule. Emptiness is checked by the combined rule.
            IndustryRule = this.ValidationRule(
                x => x.Industry,
                x => true,
                " ");

            // Always passes. The combined rule requires at least one use case.
            UseCasesRule = this.ValidationRule(
                x => x.SelectedUseCases,
                x => true,
                " ");

            // This rule has no helper and an empty message; it only affects the context's overall
            // validity. It fails if any of the six strings is null or empty, or if no use case is
            // selected. Whitespace-only text passes here but fails the field's own rule.
            this.ValidationRule(
                this.WhenAnyValue(
                        x => x.Name,
                        x => x.CompanyName,
                        x => x.EmailAddress,
                        x => x.Country,
                        x => x.PhoneNumber,
                        x => x.Industry)
                    .Select(t => !t.TupleToEnumerable().Cast<string>().Any(string.IsNullOrEmpty))
                    .CombineLatest(
                        this.WhenAnyValue(x => x.SelectedUseCases)
                            .Select(selectedUseCases => selectedUseCases?.Any() ?? false),
                        (f1, f2) => f1 && f2),
                string.Empty);
        }

        /// <summary>
        /// Reactive, so the bindings and filters that watch these properties through WhenAnyValue
        /// get change notifications.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public CountryOptionViewModel SelectedCountry { get; set; }

            [Reactive] public IndustryOptionViewModel SelectedIndustry { get; set; }

            /// <summary>
            /// Null both at the start and after an industry change, and an empty sequence after
            /// Clear in the use-case picker. Readers handle both cases.
            /// </summary>
            [Reactive] public IEnumerable<UseCaseOptionViewModel> SelectedUseCases { get; set; }
        }

        #endregion

        /// <summary>
        /// Wraps a country for the picker. Text combines the display name and phone prefix, and is
        /// what the search needle is matched against.
        /// </summary>
        public class CountryOptionViewModel : BaseOptionViewModel
        {
            private readonly ICountry _country;

            public CountryOptionViewModel(ICountry country)
            {
                _country = country;
                // A new GUID for each instance, so Id is unique to this wrapper object and does
                // not identify the country.
                Id = Guid.NewGuid().ToString();
            }

            public override string Id { get; }

            public override string Text => _country.DisplayName + " (" + _country.PhoneNumberPrefix + ")";

            internal ICountry Country => _country;
        }

        /// <summary>
        /// Wraps an industry group key. Its Industry is compared by reference with the use-case
        /// options' Industry.
        /// </summary>
        public class IndustryOptionViewModel : BaseOptionViewModel
        {
            private readonly IIndustry _industry;

            public IndustryOptionViewModel(IIndustry industry)
            {
                _industry = industry;
                Id = Guid.NewGuid().ToString();
            }

            public override string Id { get; }

            public override string Text => _industry.DisplayName;

            internal IIndustry Industry => _industry;
        }

        /// <summary>
        /// Keeps the group key it was built from, which the use-case filter compares against the
        /// selected industry, together with the use case whose RawValue is submitted.
        /// </summary>
        public class UseCaseOptionViewModel : BaseOptionViewModel
        {
            private readonly IIndustry _industry;
            private readonly IUseCase _useCase;

            public UseCaseOptionViewModel(IIndustry industry, IUseCase useCase)
            {
                _industry = industry;
                _useCase = useCase;
                Id = Guid.NewGuid().ToString();
            }

            public override string Id { get; }

            public override string Text => _useCase.DisplayName;

            internal IIndustry Industry => _industry;

            internal IUseCase UseCase => _useCase;
        }

        /// <summary>
        /// CountryCode goes to the request and to phone validation, DisplayName to the Country
        /// property, and PhoneNumberPrefix to the text and the phone prefill.
        /// </summary>
        public interface ICountry
        {
            string CountryCode { get; }

            string DisplayName { get; }

            string PhoneNumberPrefix { get; }
        }

        /// <summary>
        /// RawValue is what gets submitted, and DisplayName is what the picker shows.
        /// </summary>
        public interface IIndustry
        {
            string RawValue { get; }

            string DisplayName { get; }
        }

        public interface IUseCase
        {
            string RawValue { get; }

            string DisplayName { get; }
        }

        /// <summary>
        /// Called with the service result after a demo request succeeds.
        /// </summary>
        public interface IRequestForDemoDelegate
        {
            Task HandleDemoAccountAssync(IDemoRequestResult result);
        }
    }
}
