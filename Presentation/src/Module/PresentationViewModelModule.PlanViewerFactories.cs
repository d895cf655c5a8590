/*
 * Registers with Autofac the factory delegates that build plan viewer and unified search view
 * models, the ordered lists that fill the project launch pad, and several
 * interface-to-implementation mappings. Most factories capture an IComponentContext and pass
 * caller values into deep constructors through TypedParameter and ResolvedParameter. In the plan
 * viewer chain, PlanViewerViewModel gets a Func that builds its PlanViewerControlViewModel, and
 * that control gets a Func that builds its control delegate, so one navigation service instance
 * reaches every level. Each registration here only takes effect once the builder is built into a
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using ApplicationService.Contract.Media.NFC;
using Business.Contract.Model.Category;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Presentation.Contract.Extractor;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Implementation.Business;
using Presentation.Implementation.Presentation.Extractor.NFC;
using Presentation.Implementation.Presentation.Provider;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Document;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Presentation.ViewModel.UnifiedSearch;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Adds this part's registrations to the builder and resolves nothing itself. Every lambda
        /// runs later, when a consumer resolves the registered type from the built container.
        /// </summary>
        private void LoadPlanViewerFactories(ContainerBuilder builder)
        {
            // SingleInstance makes the Func registered below bind its Create method to this one
            // shared factory instance, however many times the Func is resolved.
            builder.RegisterType<Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.DocumentActionViewModelFactory>().AsSelf().SingleInstance();
            // when a Func<IDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, BaseDocumentActionViewModel> is resolved,
            // the .Create method of the registered DocumentActionViewModelFactory is used.
            builder.Register<Func<IDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, BaseDocumentActionViewModel>>(c =>
            c.Resolve<Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.DocumentActionViewModelFactory>().Create);

            #region UnifiedSearch

            // Consumers asking for this Func get a builder of issue search view models. The outer
            // lambda runs once per resolution of the Func, and the inner lambda runs once per view
            // model created.
            builder.Register<Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>>((c, p) =>
            {
                // The c passed to a registration lambda is only valid during that resolution, so a
                // lasting IComponentContext is resolved here for the returned delegate to capture
                // and use later.
                var context = c.Resolve<IComponentContext>();

                return (subcategory, @delegate) =>
                {
                    // Resolved on every call of the delegate rather than once when the factory is
                    // built, so each view model gets whatever instance the container hands out at
                    // that moment.
                    IssueFinderUnifiedSearchFilterProvider unifiedSearchFilterProvider = context.Resolve<IssueFinderUnifiedSearchFilterProvider>();

                    // Typing the provider as IUnifiedSearchFilterProvider lets it fill a
                    // constructor parameter of the interface type, so the issue-specific provider
                    // is used instead of the container's default for that interface.
                    return context.Resolve<IssueUnifiedSearchViewModel>(new TypedParameter(typeof(ISubcategory), subcategory), new TypedParameter(typeof(IIssueUnifiedSearchViewModelDelegate), @delegate), new TypedParameter(typeof(IUnifiedSearchFilterProvider), unifiedSearchFilterProvider));
                };
            });

            // Same shape as the issue factory above, but for processes, with the process delegate
            // type and the process filter provider.
            builder.Register<Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>>((c, p) =>
            {
                // Captured for the same reason as in the issue factory: c cannot be used after
                // this registration lambda returns.
                var context = c.Resolve<IComponentContext>();

                return (subcategory, @delegate) =>
                {
                    // Also resolved per call; it is the process counterpart of the issue filter
                    // provider.
                    ProcessFinderUnifiedSearchFilterProvider unifiedSearchFilterProvider = context.Resolve<ProcessFinderUnifiedSearchFilterProvider>();

                    // The provider goes in as IUnifiedSearchFilterProvider so that it overrides
                    // the constructor parameter declared with that interface type.
                    return context.Resolve<ProcessUnifiedSearchViewModel>(new TypedParameter(typeof(ISubcategory), subcategory), new TypedParameter(typeof(IProcessUnifiedSearchViewModelDelegate), @delegate), new TypedParameter(typeof(IUnifiedSearchFilterProvider), unifiedSearchFilterProvider));
                };
            });

            #endregion UnifiedSearch

            // Builds a plan viewer embedded in a link field. The caller supplies the event
            // listener, the link field wrapper, the navigation service, the subcategory that
            // decides feature filtering, and the local navigation component for the control.
            builder.Register<Func<ILinkItemPlanViewerEventListener, LinkFieldWrapper, IPlanViewerNavigationService, ISubcategory, ILocalNavigationComponentWithNavigationService, PlanViewerViewModel>>((c, p) =>
            {
                // Captured so the nested delegates can resolve later, after this registration
                // lambda has returned.
                var context = c.Resolve<IComponentContext>();

                // ns goes to the viewer and to its navigation and search view models. The
                // ResolvedParameter matches the viewer's constructor parameter of type
                // Func<PlanViewerFilterViewModel, PlanViewerControlViewModel> and supplies a
                // delegate. That delegate builds the control with the same ns and localNs. The
                // control in turn gets its own matched Func, which builds the control delegate
                // from the local navigation component and controller the control passes in.
                return (listener, wrapper, ns, subcategory, localNs) => context.Resolve<PlanViewerViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new TypedParameter(typeof(PlanViewerNavigationViewModel), context.Resolve<PlanViewerNavigationViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns))),
                    new TypedParameter(typeof(PlanViewerSearchViewModel), context.Resolve<PlanViewerSearchViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns))), new ResolvedParameter((g,h) => g.ParameterType == typeof(Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>), (i,k) => new Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>(filterVM => context.Resolve<PlanViewerControlViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new TypedParameter(typeof(ILocalNavigationComponentWithNavigationService), localNs), new ResolvedParameter((a,b) => a.ParameterType == typeof(Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>), (d,e) => new Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>((lc, pvc)=>
            {
                // Resolved each time the control asks for a delegate; the switch below only wraps
                // its IsFeatureEnabled answer.
                IPlanViewerFeatureManager innerFeatureManager = context.Resolve<IPlanViewerFeatureManager>();
                // A null subcategory, like any type other than Issue or Process, falls to the
                // default arm and passes every feature the inner manager enables. Issue hides
                // features whose entity type is IIssue, and Process hides those whose entity
                // type is IProcess.
                IPlanViewerFeatureManager featureManager = subcategory?.SubcategoryType switch 
                {
                    SubcategoryType.Issue => new LambdaPlanViewerFeatureManager(f => innerFeatureManager.IsFeatureEnabled(f) && f.EntityType != typeof(IIssue)),
                    SubcategoryType.Process => new LambdaPlanViewerFeatureManager(f => innerFeatureManager.IsFeatureEnabled(f) && f.EntityType != typeof(IProcess)),
                    _ => new LambdaPlanViewerFeatureManager(f => innerFeatureManager.IsFeatureEnabled(f))
                };

                // Builds three layers from the inside out. First an IPlanViewerControlDelegate is
                // built with ns, the control's lc and pvc, and the filtered feature manager. The
                // registered Func then wraps it together with filterVM. Finally
                // LinkItemPlanViewerControlDelegateDecorator takes that result as its inner
                // delegate and adds the listener, wrapper and subcategory captured from the outer
                // call.
                return context.Resolve<LinkItemPlanViewerControlDelegateDecorator>(new TypedParameter(typeof(IPlanViewerControlDelegate), context.Resolve<Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate>>()(context.Resolve<IPlanViewerControlDelegate>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new TypedParameter(typeof(ILocalNavigationComponentWithNavigationService), lc), new TypedParameter(typeof(IPlanViewerController), pvc), new TypedParameter(typeof(IPlanViewerFeatureManager), featureManager)), filterVM)), new TypedParameter(typeof(IPlanViewerController), pvc), new TypedParameter(typeof(ILinkItemPlanViewerEventListener), listener), new TypedParameter(typeof(ILocalNavigationComponentWithNavigationService), lc), new TypedParameter(typeof(LinkFieldWrapper), wrapper), new TypedParameter(typeof(ISubcategory), subcategory));
            } ))))));
            });

            // This standalone plan viewer's control gets a local navigation component of its own, as
            // the viewer does (the page shows both). Its control delegate uses the unfiltered feature
            // manager and gets no link-item decorator.
            builder.Register<Func<PlanViewerViewModel>>(c =>
            {
                // Captured so the returned factory can resolve on each later call.
                var context = c.Resolve<IComponentContext>();
                // Each call builds a new viewer graph, and every part of it shares the ns resolved
                // at the start of that call.
                return () =>
            {
                // PlanViewerNavigationService is registered SingleInstance, so every viewer built
                // here, and anyone resolving IPlanViewerNavigationService, gets the same instance.
                PlanViewerNavigationService ns = context.Resolve<PlanViewerNavigationService>();
                // The navigation and search view models are built before the viewer, so the same
                // objects can be passed into its constructor.
                PlanViewerNavigationViewModel nvm = context.Resolve<PlanViewerNavigationViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns));
                // Gets the same ns as the navigation view model, so both act on one navigation
                // service.
                PlanViewerSearchViewModel svm = context.Resolve<PlanViewerSearchViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns));
                // No ILocalNavigationComponentWithNavigationService parameter is passed to the
                // control here, so the control gets whatever the container supplies for that type.
                // Its delegate is a plain PlanViewerControlDelegate with the container's feature
                // manager, wrapped only by the filter Func.
                PlanViewerViewModel planViewerVM = context.Resolve<PlanViewerViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new TypedParameter(typeof(PlanViewerNavigationViewModel), nvm), new TypedParameter(typeof(PlanViewerSearchViewModel), svm), new ResolvedParameter((g,h) => g.ParameterType == typeof(Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>), (i,k) => new Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>(filterVM => context.Resolve<PlanViewerControlViewModel>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new ResolvedParameter((a,b) => a.ParameterType == typeof(Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>), (d,e) => new Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>((lc, pvc) =>
                {
                    // Closed items show on the plan as its filter says.
                    return context.Resolve<Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate>>()(context.Resolve<PlanViewerControlDelegate>(new TypedParameter(typeof(IPlanViewerNavigationService), ns), new TypedParameter(typeof(ILocalNavigationComponentWithNavigationService), lc), new TypedParameter(typeof(IPlanViewerController), pvc), new TypedParameter(typeof(IPlanViewerFeatureManager), context.Resolve<IPlanViewerFeatureManager>())), filterVM);
                }))))));

                // Only the viewer is returned; the navigation and search view models are reached
                // through it.
                return planViewerVM;
            };
            });

            // Maps the interface onto the concrete singleton registered below. Both lambdas
            // resolve lazily, so the order of these two registrations does not matter.
            builder.Register<IPlanViewerNavigationService>(c => c.Resolve<PlanViewerNavigationService>());
            // SingleInstance here is what makes the navigation service shared across all
            // resolutions of either type.
            builder.RegisterType<Presentation.Implementation.Presentation.ViewModel.PlanViewer.PlanViewerNavigationService>().AsSelf().SingleInstance();

            // Consumers of the ILinkedDocument document delegate interface get the
            // LinkedDocumentDocumentViewModelDelegate implementation.
            builder.Register<IDocumentViewModelDelegate<ILinkedDocument>>(c => c.Resolve<Presentation.Implementation.Presentation.ViewModel.LinkField.ViewEdit.LinkedDocumentDocumentViewModelDelegate>());

            // order of results matters!
            builder.Register<IEnumerable<IDataExtractor<string, string>>>(c => new IDataExtractor<string, string>[]
            {
                c.Resolve<Presentation.Implementation.Presentation.ViewModel.Authentication.EmailAddressQueryStringDataExtractor>(),
                c.Resolve<Presentation.Implementation.Presentation.ViewModel.Authentication.EmailAddressJsonObjectDataExtractor>(),
                c.Resolve<Presentation.Implementation.Presentation.ViewModel.Authentication.EmailAddressStringDataExtractor>()
            });

            // The Func is bound to the GetHumanReadableAppVersion method of the AppVersionProvider
            // resolved at that time. Every component taking a Func<string> receives this delegate,
            // whatever else it expects the string to be.
            builder.Register<Func<string>>(c => c.Resolve<AppVersionProvider>().GetHumanReadableAppVersion);


            // Combines typed text input and barcode scanning into a single IInputMethod<string>.
            // The barcode input gets the error tracker, the scanning service and the username
            // extractor from the container.
            builder.Register<IInputMethod<string>>(c => new CompositeInputMethodManager<string>(
                new IInputMethod<string>[]
                {
                    new TextInputMethod(),
                    new BarcodeScannerInputMethod<string>(c.Resolve<Presentation.Contract.ErrorTracking.IErrorTracker>(),  c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), c.Resolve<IUsernameDataExtractor>())
                },
                new NonPersistentInputMethodManagerDelegate<string>((IEnumerable<IInputMethod<string>> inputs) =>
                {
                    // Picks the first entry that is not an ITextInputMethod. With the array above,
                    // that means skipping the TextInputMethod and taking the barcode entry, unless
                    // it also implements ITextInputMethod. If every entry does, FirstOrDefault
                    // yields null.
                    return inputs.FirstOrDefault(x => !(x is ITextInputMethod));
                })
            ));

            // Every component that takes a Func<Task> gets this delegate. Each invocation starts
            // one access token refresh.
            builder.Register<Func<System.Threading.Tasks.Task>>(c =>
            {
                // Captured so that each later invocation can resolve RefreshAccessToken.
                var context = c.Resolve<IComponentContext>();

                // Each call passes the same fixed Uri and a null second argument. Because
                // RefreshAccessToken is SingleInstance, every call goes through one shared object.
                return () => context.Resolve<RefreshAccessToken>().RefreshAccessTokenTaskFactory(new Uri("file://dummy-rui"), null);
            });

            // SingleInstance means every refresh made through the Func<Task> above goes through
            // this one object.
            builder.RegisterType<RefreshAccessToken>().AsSelf().SingleInstance();


            // The launch pad's feature groups, in array order. Each Lazy wraps a Func that the
            // container supplies for the factory type, so a group factory is only resolved the
            // first time its decorator reads the Lazy's Value.
            builder.Register<IEnumerable<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>>(c =>
                new IItemFactory<FeatureGroupViewModel>[]
                {
                        new LazyItemFactoryDecorator<FeatureGroupViewModel>(new Lazy<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>(c.Resolve<Func<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature.DashboardProjectLaunchPadFeatureGroupFactory>>())),
                        new LazyItemFactoryDecorator<FeatureGroupViewModel>(new Lazy<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>(c.Resolve<Func<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature.PlanViewerProjectLaunchPadFeatureGroupFactory>>())),
                        new LazyItemFactoryDecorator<FeatureGroupViewModel>(new Lazy<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>(c.Resolve<Func<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature.AssignedItemsProjectLaunchPadFeatureGroupFactory>>())),
                        new LazyItemFactoryDecorator<FeatureGroupViewModel>(new Lazy<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>(c.Resolve<Func<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature.CategoryProjectLaunchPadFeatureGroupFactory>>())),
                        new LazyItemFactoryDecorator<FeatureGroupViewModel>(new Lazy<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.IItemFactory<FeatureGroupViewModel>>(c.Resolve<Func<Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature.ExtraFeatureProjectLaunchPadFeatureGroupFactory>>()))
                }
            );

            // The two informative message factories, in the order given. As with the feature
            // groups, each factory is resolved only when its decorator first reads its Lazy.
            builder.Register<IEnumerable<IItemFactory<InformativeMessage>>>(c =>
                new IItemFactory<InformativeMessage>[]
                {
                        new LazyItemFactoryDecorator<InformativeMessage>(new Lazy<IItemFactory<InformativeMessage>>(c.Resolve<Func<UserHasNoTeamProjectLaunchPadInformativeMessageFactory>>())),
                        new LazyItemFactoryDecorator<InformativeMessage>(new Lazy<IItemFactory<InformativeMessage>>(c.Resolve<Func<ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory>>()))
                }
            );

            // Consumers needing to turn an NFC tag into a string get the NFCTagUriDataExtractor.
            builder.Register<IDataExtractor<INFCTag, string>>(c => c.Resolve<NFCTagUriDataExtractor>());

            // Each shortcut factory sits behind a Lazy, so a factory is only resolved when the
            // launch pad first uses it. The array order is the order of the launch pad's shortcuts.
            builder.Register<IEnumerable<IItemFactory<ShortcutItemViewModel>>>(c =>
                new IItemFactory<ShortcutItemViewModel>[]
                {
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<DocumentRepositoryProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<HelpAndSupportProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<QRCodeSearchProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<NFCTagSearchProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<ProjectSettingsProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<DebugProjectLaunchPadShortcutFactory>>())),
                    new LazyItemFactoryDecorator<ShortcutItemViewModel>(new Lazy<IItemFactory<ShortcutItemViewModel>>(c.Resolve<Func<ExternalCameraProjectLaunchPadShortcutFactory>>()))
                }
            );
        }
    }
}
