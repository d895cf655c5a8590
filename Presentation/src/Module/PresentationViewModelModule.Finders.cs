/*
 * Registers with Autofac the factories and services behind the issue and process finders, the
 * document repository screens, issue editing and the demo request form. Most registrations return
 * Func delegates that close over a resolved IComponentContext, so callers build view models later
 * and pass runtime arguments in as TypedParameters. Issue and process finders each follow one
 * chain: a field filter composer, a lazily built, project-cache-decorated filter provider stored
 * under a name, a search view model factory that pulls that named provider, and a finder factory
 * that swaps in a search factory which presets filters. File category converters are registered in
 * pairs under several names, so each view model that asks by name gets its own pair.
 */
using Autofac;
using Autofac.Core;
using Business.Contract.Model.Category;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Search;
using Common.Contract;
using Common.Contract.Validator;
using Common.Validator;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Item;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Extractor.NFC;
using Presentation.Implementation.Presentation.Formatter.NFC;
using Presentation.Implementation.Presentation.Service.Item;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.Demo;
using Presentation.Implementation.Presentation.ViewModel.DocumentRepository;
using Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData;
using Presentation.ViewModel.Common.InputMethod;
using static Presentation.ViewModel.Demo.RequestForDemoViewModel;
using Presentation.ViewModel.Document;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;

namespace Presentation.Module {
    public partial class PresentationViewModelModule : Autofac.Module {
        /// <summary>
        /// Only adds registrations: every Register lambda runs later, when its service is resolved.
        /// The one exception is the EmailAddressValidator, which is created here.
        /// </summary>
        private void LoadFinders(ContainerBuilder builder) {
            // Exposes the provider's CompanyDomains value as a service of its own type. There is
            // no lifetime setting, so it is read again from the provider on each resolve.
            builder.Register(c => c.Resolve<ICompanyDomainProvider>().CompanyDomains);
            // This manager offers typing, barcode scanning and NFC scanning for the company
            // address. Scanned barcode and NFC data go through URI extractors; a scanned barcode
            // that is no absolute address comes through as it reads. The persistent delegate
            // stores the chosen input method under "CompanyURL". The predicate returns false for
            // TextInputMethod, which leaves plain typing out of what the delegate accepts.
            builder.Register(c => new CompositeInputMethodManager<string>(new IInputMethod<string>[] {
                                      new TextInputMethod(),
                                      new BarcodeScannerInputMethod<string>(
                                          c.Resolve<IErrorTracker>(),
                                          c.Resolve<IBarcodeScanningService>(),
                                          new UriStringDataExtractor(),
                                          BarcodeFormat.OneDimension | BarcodeFormat.TwoDimensions | BarcodeFormat.OneDimension | BarcodeFormat.OneDimension | BarcodeFormat.TwoDimensions),
                                      new NFCTagScannerInputMethod<string>(
                                          c.Resolve<IErrorTracker>(),
                                          c.Resolve<INFCScanningService>(),
                                          c.Resolve<NFCTagUriDataExtractor>()) },
                                  new PersistentInputMethodManagerDelegate<string>(
                                      c.Resolve<Common.Contract.Storage.IStorageService<string, string>>(),
                                      "CompanyURL",
                                      m => !(m is TextInputMethod)))).Named<IInputMethod<string>>("CompanyURL");
            // The grouped use cases and the countries for the demo request come straight from
            // their providers' properties, again read on each resolve.
            builder.Register(c => c.Resolve<RequestForDemoUseCaseProvider>().GroupedUseCases);
            builder.Register(c => c.Resolve<RequestForDemoCountryProvider>().Countries);
            // A new PhoneNumberValidator is built for each consumer of IPhoneNumberValidator.
            builder.Register(c => new PhoneNumberValidator()).As<IPhoneNumberValidator>();
            // RegisterInstance keeps this one object for every request. It is registered both as
            // IValidator<string> and under the name "emailValidator", so an unnamed
            // IValidator<string> request gets it unless a later registration of that service takes
            // over as the default.
            builder.RegisterInstance(new EmailAddressValidator()).As<IValidator<string>>().Named<IValidator<string>>("emailValidator");

            // Publishes the issue filter composition as a Func that maps a field filter view model
            // and a builder to a new builder. The method group binds to the composer resolved
            // here, and SingleInstance keeps the delegate, so every caller shares that composer.
            builder.Register(c => {
                          Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IIssue>, ISearchWithFieldFilterBuilder<IIssue>> FieldDataFilterBuilder(IComponentContext c1) =>
                              c1.Resolve<FieldDataFilterBuilderComposer<IIssue>>().ComposeFilterBuilder;

                          return FieldDataFilterBuilder(c);
                      })
                .SingleInstance();

            // The resolved IComponentContext is captured, not the temporary c, because the Lazy
            // runs after this lambda has returned. SingleInstance keeps one
            // LazyUnifiedSearchFilterProviderDecorator under "IssueFinderCachedFilterProvider".
            // The issue provider and its cache decorator are built at most once, on first use.
            builder.Register(c => {
                          LazyUnifiedSearchFilterProviderDecorator UnifiedSearchFilterProvider(IComponentContext c1) => new LazyUnifiedSearchFilterProviderDecorator(
                                                                                                                           new Lazy<IUnifiedSearchFilterProvider>(() => {
                                                                                                                              var options = c1.Resolve<IssueFinderUnifiedSearchFilterProvider>();
                                                                                                                              // TypedParameter.From<IUnifiedSearchFilterProvider>
                                                                                                                              // fills the decorator's parameter of that type with
                                                                                                                              // the issue provider just built, so the decorator
                                                                                                                              // wraps it and does not resolve some other provider.
                                                                                                                              return c1.Resolve<ProjectCacheUnifiedSearchFilterProviderDecorator>(TypedParameter.From<IUnifiedSearchFilterProvider>(options));
                                                                                                                          }));

                          return UnifiedSearchFilterProvider(c.Resolve<IComponentContext>());
                      }).Named<IUnifiedSearchFilterProvider>("IssueFinderCachedFilterProvider")
                .SingleInstance();

            builder.Register(c => {
                          // Each call resolves an IssueUnifiedSearchViewModel from the subcategory
                          // and delegate it is given, plus the shared named provider from above.
                          // The cast makes the TypedParameter's type IUnifiedSearchFilterProvider,
                          // so it matches a constructor parameter declared with that interface.
                          Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel> unifiedSearchViewModel(IComponentContext c1) => (s, d) => c1.Resolve<IssueUnifiedSearchViewModel>(
                                                                                                                                                                         TypedParameter.From(s), TypedParameter.From(d),
                                                                                                                                                                         TypedParameter.From((IUnifiedSearchFilterProvider) c1.ResolveNamed<IUnifiedSearchFilterProvider>(
                                                                                                                                                                                                                "IssueFinderCachedFilterProvider")));

                          return unifiedSearchViewModel(c.Resolve<IComponentContext>());
                      }).AsSelf().SingleInstance();

            // The "IssueFinder" name holds the first object the decorator registration returns for
            // it, and SingleInstance keeps it for every later request of that name.
            builder.Register(c => c.Resolve<EditItemOnCreationItemServiceDecorator>()).Named<IItemService>("IssueFinder").SingleInstance();
            // WithParameter makes the finder's IItemService parameter take the "IssueFinder"
            // service instead of the default IItemService.
            builder.RegisterType<IssueFinderViewModel>().WithParameter(ResolvedParameter.ForNamed<IItemService>("IssueFinder"));
            builder.Register(c => {
                          // The finder view model needs a factory for its search view model that
                          // already holds the caller's filter initializer. The ResolvedParameter
                          // matches that factory's parameter type and gives a factory whose filter
                          // provider runs the initializer, so each finder gets its own preset
                          // filters.
                          Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> IssueFinderViewModel(IComponentContext c1) =>
                              (options, filterInitializer) => c1.Resolve<IssueFinderViewModel>(TypedParameter.From(options),
                                                                   new ResolvedParameter((p, b) => p.ParameterType == typeof(Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>),
                                                                                         UnifiedSearchIssueFilterProviderDelegate(filterInitializer)));

                          // The returned Func is a single shared instance, so every finder built
                          // through it resolves from this one captured context.
                          return IssueFinderViewModel(c.Resolve<IComponentContext>());
                      }).As<Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel>>()
                .SingleInstance();

            // The process counterpart of the issue filter composition. Only the type argument
            // differs, so the two Funcs are distinct service types and do not replace each other.
            builder.Register(c => {
                          Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IProcess>, ISearchWithFieldFilterBuilder<IProcess>> FieldDataFilterBuilder(IComponentContext c1) =>
                              c1.Resolve<FieldDataFilterBuilderComposer<IProcess>>().ComposeFilterBuilder;

                          return FieldDataFilterBuilder(c);
                      })
                .SingleInstance();

            // Built the same way as the issue provider: lazy, cached behind the project cache
            // decorator, and shared under "ProcessFinderCachedFilterProvider".
            builder.Register(c => {
                          LazyUnifiedSearchFilterProviderDecorator UnifiedSearchFilterProvider(IComponentContext c1) => new LazyUnifiedSearchFilterProviderDecorator(
                                                                                                                           new Lazy<IUnifiedSearchFilterProvider>(() => {
                                                                                                                              var options = c1.Resolve<ProcessFinderUnifiedSearchFilterProvider>();
                                                                                                                              return c1.Resolve<ProjectCacheUnifiedSearchFilterProviderDecorator>(TypedParameter.From<IUnifiedSearchFilterProvider>(options));
                                                                                                                          }));

                          return UnifiedSearchFilterProvider(c.Resolve<IComponentContext>());
                      }).Named<IUnifiedSearchFilterProvider>("ProcessFinderCachedFilterProvider")
                .SingleInstance();

            builder.Register(c => {
                          // Each call resolves a ProcessUnifiedSearchViewModel with the given
                          // subcategory and delegate and the named process filter provider.
                          Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel> unifiedSearchViewModel(IComponentContext c1) => (s, d) =>
                              c1.Resolve<ProcessUnifiedSearchViewModel>(TypedParameter.From(s), TypedParameter.From(d),
                                                                        TypedParameter.From((IUnifiedSearchFilterProvider) c1.ResolveNamed<IUnifiedSearchFilterProvider>("ProcessFinderCachedFilterProvider")));

                          return unifiedSearchViewModel(c.Resolve<IComponentContext>());
                      }).AsSelf().SingleInstance();

            // "ProcessFinder" is a separate named registration with its own shared object, even
            // though it resolves the same decorator type as "IssueFinder".
            builder.Register(c => c.Resolve<EditItemOnCreationItemServiceDecorator>()).Named<IItemService>("ProcessFinder").SingleInstance();
            // Injects the "ProcessFinder" item service into ProcessFinderViewModel's IItemService
            // parameter.
            builder.RegisterType<ProcessFinderViewModel>().WithParameter(ResolvedParameter.ForNamed<IItemService>("ProcessFinder"));
            builder.Register(c => {
                          // The local function named IssueFinderViewModel builds
                          // ProcessFinderViewModel instances. Its ResolvedParameter targets the
                          // process search factory type and supplies the filter-presetting factory
                          // from UnifiedSearchProcessFilterProviderDelegate.
                          Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> IssueFinderViewModel(IComponentContext c1) =>
                              (options, filterInitializer) => c1.Resolve<ProcessFinderViewModel>(TypedParameter.From(options),
                                                                    new ResolvedParameter((p, b) => p.ParameterType == typeof(Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>),
                                                                                          UnifiedSearchProcessFilterProviderDelegate(filterInitializer)));

                          return IssueFinderViewModel(c.Resolve<IComponentContext>());
                      }).As<Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel>>()
                .SingleInstance();

            // Each DocumentRepositoryViewModel built by this factory gives the caller's document
            // delegate to each tab's document rows; the launch pad's repository gives them the
            // repository document delegate, which opens a document's preview.
            builder.Register(c => {
                // Each call evaluates DocumentRepositoryViewModelFactory(c1) again and invokes the
                // result with the caller's delegate, so no inner factory is kept between calls.
                Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel>
                    DocumentRepositoryViewModel(IComponentContext c1) => (c2) => {
                        return DocumentRepositoryViewModelFactory(c1)(c2);
                    };

                return DocumentRepositoryViewModel(c.Resolve<IComponentContext>());
            }).AsSelf();
            // Registers a parameterless Func<DocumentRepositoryViewModel>. It resolves a
            // DocumentRepositoryDocumentViewModelDelegate on each call and hands it to the same
            // repository factory.
            builder.Register(c => {
                var c1 = c.Resolve<IComponentContext>();
                return new Func<DocumentRepositoryViewModel>(() => DocumentRepositoryViewModelFactory(c1)(c1.Resolve<DocumentRepositoryDocumentViewModelDelegate>()));
            });
            builder.Register(c => {
                          // Builds a DocumentViewModel for a repository document. Its
                          // IObserver<DocumentViewModel> parameter gets an observer whose OnNext
                          // ignores each value, so the view model needs no real listener.
                          Func<IDocumentFromRepository, DocumentViewModel> viewModel(IComponentContext c1) => d => c1.Resolve<DocumentViewModel>(TypedParameter.From(d),
                                                                                  TypedParameter.From(Observer.Create<DocumentViewModel>(_ => { })));

                          return viewModel(c.Resolve<IComponentContext>());
                      }).AsSelf();

            // Binds FileCategoryConverter's Convert and ConvertFileFormatType methods under
            // "Issue.ConversionFilesViewModel". Consumers that ask for these types by that name
            // get this pair; the same method pair is repeated under the other names below.
            builder.Register(c => new Func<FileCategory, string>(c.Resolve<FileCategoryConverter>().Convert)).Named<Func<FileCategory, string>>("Issue.ConversionFilesViewModel");
            builder.Register(c => new Func<FileCategory, IEnumerable<FileFormatType>>(c.Resolve<FileCategoryConverter>().ConvertFileFormatType))
                   .Named<Func<FileCategory, IEnumerable<FileFormatType>>>("Issue.ConversionFilesViewModel");

            // The demo request's certificate photo view model gets its category converters under
            // its own name.
            builder.Register(c => new Func<FileCategory, string>(c.Resolve<FileCategoryConverter>().Convert)).Named<Func<FileCategory, string>>("Demo.RequestForDemo.PhotoViewModel!Certificate");
            builder.Register(c => new Func<FileCategory, IEnumerable<FileFormatType>>(c.Resolve<FileCategoryConverter>().ConvertFileFormatType))
                   .Named<Func<FileCategory, IEnumerable<FileFormatType>>>("Demo.RequestForDemo.PhotoViewModel!Certificate");

            // The document repository's downloaded document categories and their document lists
            // take their own named converter pair too.
            builder.Register(c => new Func<FileCategory, string>(c.Resolve<FileCategoryConverter>().Convert)).Named<Func<FileCategory, string>>("DocumentRepository.DownloadedDocuments");
            builder.Register(c => new Func<FileCategory, IEnumerable<FileFormatType>>(c.Resolve<FileCategoryConverter>().ConvertFileFormatType))
                   .Named<Func<FileCategory, IEnumerable<FileFormatType>>>("DocumentRepository.DownloadedDocuments");
            // Registers both downloaded document view model types in one loop. The two
            // WithParameter calls fill their label and format Func parameters with the
            // "DocumentRepository.DownloadedDocuments" pair, and each resolve builds a new
            // instance.
            foreach (var viewModelType in new[] { typeof(DownloadedDocumentCategoryViewModel), typeof(DownloadedDocumentListViewModel) })
                builder.RegisterType(viewModelType)
                       .WithParameter(ResolvedParameter.ForNamed<Func<FileCategory, string>>("DocumentRepository.DownloadedDocuments"))
                       .WithParameter(ResolvedParameter.ForNamed<Func<FileCategory, IEnumerable<FileFormatType>>>("DocumentRepository.DownloadedDocuments"));

            // This manager has no name or As clause, so it is exposed as
            // CompositeInputMethodManager<string>. Barcode text comes through unchanged, and NFC
            // tags are turned into text by NFCTagPayloadFormatter. Repeated flags in an OR
            // collapse, so here and in the CompanyURL manager the barcode mask is OneDimension |
            // TwoDimensions. The non-persistent delegate's selector returns the first method in
            // array order that is not an ITextInputMethod, or null when every one is.
            builder.Register(c => new CompositeInputMethodManager<string>(new IInputMethod<string>[] { new TextInputMethod(),
                                                                          new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<IBarcodeScanningService>(),
                                                                                                                new PassThroughDataExtractor<string>(),
                                                                                                                BarcodeFormat.OneDimension | BarcodeFormat.TwoDimensions | BarcodeFormat.OneDimension | BarcodeFormat.OneDimension |
                                                                                                                BarcodeFormat.TwoDimensions),
                                                                          new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(),
                                                                                                               new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>())) },
                                                                          new NonPersistentInputMethodManagerDelegate<string>(inputs =>
                                                                          inputs.FirstOrDefault(x => !(x is ITextInputMethod)))));
            builder.Register(c => {
                          // For one issue context, the single-issue edit delegate is resolved
                          // first with that context. It is then passed, typed as
                          // IIssueEditViewModelDelegate, together with the options to the
                          // IssueEditViewModel it backs.
                          Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> viewModel(IComponentContext c1) => (issueContext, options) => {
                              var issueEditViewModelDelegate = c1.Resolve<SingleIssueIssueEditViewModelDelegate>(TypedParameter.From(issueContext));

                              return c1.Resolve<IssueEditViewModel>(TypedParameter.From((IIssueEditViewModelDelegate) issueEditViewModelDelegate), TypedParameter.From(options));
                          };

                          return viewModel(c.Resolve<IComponentContext>());
                      }).As<Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel>>();
            builder.Register(c => {
                          // For several issue contexts, the multi-issue edit delegate is resolved
                          // with the whole sequence before the edit view model is built around it.
                          Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> viewModel(IComponentContext c1) => (issueContexts, options) => {
                              var issueEditViewModelDelegate = c1.Resolve<MultiIssueIssueEditViewModelDelegate>(TypedParameter.From(issueContexts));

                              return c1.Resolve<IssueEditViewModel>(TypedParameter.From((IIssueEditViewModelDelegate) issueEditViewModelDelegate), TypedParameter.From(options));
                          };

                          return viewModel(c.Resolve<IComponentContext>());
                      })
                .As<Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel>>();
            // This registers the same multi-issue factory type a second time with the same body.
            // Autofac gives the later registration for a single resolve, and both are returned
            // when an IEnumerable of this Func is resolved.
            builder.Register(c => {
                          Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> viewModel(IComponentContext c1) => (issueContexts, options) => {
                              var issueEditViewModelDelegate = c1.Resolve<MultiIssueIssueEditViewModelDelegate>(TypedParameter.From(issueContexts));

                              return c1.Resolve<IssueEditViewModel>(TypedParameter.From((IIssueEditViewModelDelegate) issueEditViewModelDelegate), TypedParameter.From(options));
                          };

                          return viewModel(c.Resolve<IComponentContext>());
                      })
                .As<Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel>>();
        }
    }
}
