using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Autofac;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Category;
using Business.Contract.Model.Document;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Resource;
using Presentation.Contract.Context;
using Presentation.Contract.Service.Resource;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.Document;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Module {
    public partial class PresentationViewModelModule : Autofac.Module {
        public PresentationViewModelModule() {
        }

        protected override void Load(ContainerBuilder builder) {
            Load3(builder);
            Load5(builder);
            Load6(builder);
            Load7(builder);
            Load8(builder);
            Load9(builder);
            Load11(builder);
            Load12(builder);
        }

		/// <summary>
		/// Builds an Autofac parameter value: a factory that makes an issue search screen for a
		/// subcategory and delegate. Every screen gets a fresh filter provider, so the preset
		/// filters are applied anew each time.
		/// </summary>
		private Func<System.Reflection.ParameterInfo, IComponentContext, object> UnifiedSearchIssueFilterProviderDelegate(Action<IEnumerable<FilterViewModel>> filterInitializer) {
			return (p, c) => {
                        // Resolves the component context so the returned factory can keep using it
                        // after this resolve call has finished.
                        var componentContext = c.Resolve<IComponentContext>();
                        return new Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>((s, d) => {
                            var otherFilterProvider = c.Resolve<IssueFinderUnifiedSearchFilterProvider>();
                            // Wraps the issue filter provider so the preset filters can be set
                            // before the screen sees them. The filters are copied to a list first,
                            // so the initializer changes those same objects and they are the ones
                            // returned.
                            var filterProvider = new LambdaUnifiedSearchFilterProviderInterceptor(otherFilterProvider,filters => {
                                var list = filters.ToList();
                                filterInitializer(list);
                                return list;
                            });
                            // The wrapped provider is passed as IUnifiedSearchFilterProvider. It
                            // is used in place of any registered provider for this one screen.
                            return componentContext.Resolve<IssueUnifiedSearchViewModel>(TypedParameter.From<ISubcategory>(s), TypedParameter.From<IIssueUnifiedSearchViewModelDelegate>(d), TypedParameter.From<IUnifiedSearchFilterProvider>(filterProvider));
                        });	
                };
		}


        /// <summary>
        /// Same as the issue version, but for process search with the process filter provider. Keep
        /// the two in step when one changes.
        /// </summary>
        private Func<System.Reflection.ParameterInfo, IComponentContext, object> UnifiedSearchProcessFilterProviderDelegate(Action<IEnumerable<FilterViewModel>> filterInitializer) {
			return (p, c) => {
                        var componentContext = c.Resolve<IComponentContext>();
                        return new Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((s, d) => {
                            var otherFilterProvider = c.Resolve<ProcessFinderUnifiedSearchFilterProvider>();
                            var filterProvider = new LambdaUnifiedSearchFilterProviderInterceptor(otherFilterProvider,filters => {
                                var list = filters.ToList();
                                filterInitializer(list);
                                return list;
                            });
                            return componentContext.Resolve<ProcessUnifiedSearchViewModel>(TypedParameter.From<ISubcategory>(s), TypedParameter.From<IProcessUnifiedSearchViewModelDelegate>(d), TypedParameter.From<IUnifiedSearchFilterProvider>(filterProvider));
                        });	
                };
		}

        /// <summary>
        /// Each list built here gets the same document delegate, so a document opened from any tab
        /// reports to one place.
        /// </summary>
        private static Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel> DocumentRepositoryViewModelFactory(IComponentContext componentContext) {
                return new Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel>(dvmd => {
                    // The four tabs are stored, bundled, downloaded and search. Each makes its
                    // DocumentViewModel the same way, so a change to document construction must be
                    // made in all four lambdas.
                    return componentContext.Resolve<DocumentRepositoryViewModel>(
                        TypedParameter.From(componentContext.Resolve<DocumentListViewModel>(TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                            return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                        })))),
                        TypedParameter.From(componentContext.Resolve<BundleListViewModel>(TypedParameter.From(new Func<IBundle, BundleDocumentListViewModel>(b => {
                            return componentContext.Resolve<BundleDocumentListViewModel>(TypedParameter.From(b), TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                                return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                            })));
                        })))),
                        TypedParameter.From(componentContext.Resolve<DownloadedDocumentCategoryListViewModel>(TypedParameter.From(new Func<FileCategory, DownloadedDocumentListViewModel>(c => {
                            return componentContext.Resolve<DownloadedDocumentListViewModel>(TypedParameter.From(c), TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                                return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                            })));
                        })))),
                        TypedParameter.From(componentContext.Resolve<DocumentSearchViewModel>(TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                            return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                        }))))
                    );
                });
        }

        /// <summary>
        /// For documents shown outside the repository screens. The observer does nothing, so
        /// selection events from these documents are dropped, and no document delegate is passed.
        /// </summary>
        private static Func<IDocumentFromRepository, DocumentViewModel> DocumentViewModelFactory(IComponentContext componentContext) {
                return new Func<IDocumentFromRepository, DocumentViewModel>(d => {
                    return componentContext.Resolve<DocumentViewModel>(
                        TypedParameter.From(d),
                        TypedParameter.From(Observer.Create<DocumentViewModel>(_ => {}))
                    );
                });
        }

        /// <summary>
        /// Fixes the thumbnail options so callers only pass the resource. The options are captured
        /// once, so every resource from this factory uses the same value.
        /// </summary>
        private static Func<IResource, ResourceViewModel> ResourceViewModelFactory(Func<IResource, ThumbnailOptions?, ResourceViewModel> f, ThumbnailOptions options) {
                return new Func<IResource, ResourceViewModel>((r) => {
                    return f.Invoke(r, options);
                });
        }

        /// <summary>
        /// Picks the form editor by mode. Both editors take the same five parameters, so the caller
        /// does not need to know which one it gets.
        /// </summary>
        private static Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel> FormViewerControlViewModelFactory(IComponentContext componentContext) {
                return new Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel>((formContext, mode, isEditable, reloadControl, latestFormStatusHistory, computationTriggerObserver) => {
                    BaseFormViewerControlViewModel vm;
                    switch (mode) {
                        case FormViewerControlMode.InlineEditor:
                            vm = componentContext.Resolve<InlineEditorFormViewerControlViewModel>(
                                TypedParameter.From(formContext),
                                TypedParameter.From(isEditable),
                                TypedParameter.From(reloadControl),
                                TypedParameter.From(latestFormStatusHistory),
                                TypedParameter.From(computationTriggerObserver)
                            );
                            break;
                        // Any mode other than InlineEditor, including a new one, gets the external
                        // editor.
                        default:
                            vm = componentContext.Resolve<ExternalEditorFormViewerControlViewModel>(
                                TypedParameter.From(formContext),
                                TypedParameter.From(isEditable),
                                TypedParameter.From(reloadControl),
                                TypedParameter.From(latestFormStatusHistory),
                                TypedParameter.From(computationTriggerObserver)
                            );
                            break;
                    }
                    return vm;
                });
        }
    }
}
