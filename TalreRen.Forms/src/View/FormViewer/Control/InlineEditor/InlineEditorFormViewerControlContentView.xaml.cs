/*
 * Builds the inline form editor view. Form pages are shown as groups with their fields as items,
 * in a ListView on iOS and a CollectionView on Android, using one template per field view model
 * type. Once a view model arrives, the code watches the platform list's ItemsSource for two
 * things. The first non-empty page list sets ControlIsLoaded. Each field focus request scrolls the
 * list to the matching field. User-driven scrolls raise IsInteractedWith.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Reactive.Extensions;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using ScrolledEventArgs = TalreRen.Toolkit.XF.Effects.ScrolledEventArgs;


namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor {
	public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView {
		/// <summary>
		/// Id of the field last scrolled to. It is null before any scroll, and after a request
		/// whose field was not found.
		/// </summary>
		private String? _lastFieldFocusId = null;

		/// <summary>
		/// Raised only from ScrollListenerEffectOnScrolled, for scrolls whose source is user
		/// interaction.
		/// </summary>
		public event EventHandler IsInteractedWith;

		public InlineEditorFormViewerControlContentView() {
			// Must run before the templates are built, because ListView, CollectionView and the
			// DateTimeFieldDataTemplate and UserListFieldDataTemplate resources come from the
			// XAML.
			InitializeComponent();

			// Pages are the groups and their fields the items; each field gets the template of its view model type.
			var fieldTemplateSelector = CreateFieldTemplateSelector();
			// ListView templates must produce cells while CollectionView takes views, so only the
			// ListView templates are wrapped in the decorator. CreateFormPageTemplate is called
			// twice, so each control gets its own header template.
			ListView.GroupHeaderTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = CreateFormPageTemplate() };
			ListView.ItemTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = fieldTemplateSelector };
			CollectionView.GroupHeaderTemplate = CreateFormPageTemplate();
			CollectionView.ItemTemplate = fieldTemplateSelector;
		}

		private DataTemplateSelector CreateFieldTemplateSelector() {
			// Each entry pairs a field view model type with the template used for items of that
			// type.
			var selector = new TypedDataTemplateSelector();
			void Add(Type fieldType, DataTemplate template) => selector.TypedDataTemplates.Add(new DictionaryEntry(fieldType, template));

			Add(typeof(FormViewerInlineCheckboxFieldViewModel), CreateCheckboxFieldTemplate());
			Add(typeof(FormViewerInlineCreatedByTeamFieldViewModel), CreateCreatedByTeamFieldTemplate());
			Add(typeof(FormViewerInlineCreatedByUserFieldViewModel), CreateCreatedByUserFieldTemplate());
			Add(typeof(FormViewerInlineCreatedDateFieldViewModel), CreateCreatedDateFieldTemplate());
			Add(typeof(FormViewerInlineDateFieldViewModel), CreateDateFieldTemplate());
			// The resource indexer throws if the key is missing from Resources, so the selector
			// cannot be built without these two XAML templates.
			Add(typeof(FormViewerInlineDateTimeFieldViewModel), (DataTemplate)Resources["DateTimeFieldDataTemplate"]);
			Add(typeof(FormViewerInlineDecimalFieldViewModel), CreateFormViewerInlineDecimalFieldTemplate());
			// A DataTemplate built from a method group calls that method each time content is
			// created, so every item gets a new view.
			Add(typeof(FormViewerInlineDrawingFieldViewModel), new DataTemplate(LoadDrawingFieldTemplate));
			Add(typeof(FormViewerInlineExternalReferenceFieldViewModel), new DataTemplate(LoadExternalReferenceFieldTemplate));
			Add(typeof(FormViewerInlineImageFieldViewModel), new DataTemplate(new ImageFieldTemplate().LoadDataTemplate));
			Add(typeof(FormViewerInlineIntegerFieldViewModel), new DataTemplate(new IntegerFieldTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
			Add(typeof(FormViewerInlineLinkedCheckboxesFieldViewModel), CreateLinkedCheckboxesFieldTemplate());
			Add(typeof(FormViewerInlineLinkFieldViewModel), CreateInlineLinkFieldTemplate());
			// For list, read-only text and text fields, the type maps to a nested selector that
			// picks its single-line or multi-line template per item.
			Add(typeof(FormViewerInlineListFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
				SingleLineTextFieldDataTemplate = CreateInlineListFieldTemplate(),
				MultiLineTextFieldDataTemplate = CreateMultiLineListFieldTemplate()
			});
			Add(typeof(FormViewerInlineLocationFieldViewModel), CreateLocationFieldTemplate());
			Add(typeof(FormViewerInlinePassFailNaFieldViewModel), CreatePassFailNaFieldTemplate());
			Add(typeof(FormViewerInlineProcessIdFieldViewModel), new DataTemplate(LoadProcessIdFieldTemplate));
			Add(typeof(FormViewerInlineReadOnlyDateFieldViewModel), new DataTemplate(LoadReadOnlyDateFieldTemplate));
			Add(typeof(FormViewerInlineReadOnlyDateTimeFieldViewModel), CreateReadOnlyDateTimeFieldTemplate());
			Add(typeof(FormViewerInlineReadOnlyDecimalFieldViewModel), CreateReadOnlyDecimalFieldTemplate());
			Add(typeof(FormViewerInlineReadOnlyImageFieldViewModel), new DataTemplate(CreateReadOnlyImageFieldView));
			Add(typeof(FormViewerInlineReadOnlyIntegerFieldViewModel), CreateReadOnlyIntegerFieldTemplate());
			Add(typeof(FormViewerInlineReadOnlyTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
				SingleLineTextFieldDataTemplate = CreateReadOnlyTextFieldDataTemplate(),
				MultiLineTextFieldDataTemplate = CreateReadOnlyNotesFieldDataTemplate()
			});
			Add(typeof(FormViewerInlineReadOnlyTimeFieldViewModel), CreateReadOnlyTimeFieldTemplate());
			Add(typeof(FormViewerInlineSignatureFieldViewModel), new DataTemplate(LoadSignatureFieldTemplate));
			// This reads the cached property, so the selector holds the same DataTemplate instance
			// that the property returns.
			Add(typeof(FormViewerInlineTeamListFieldViewModel), TeamListFieldTemplate);
			Add(typeof(FormViewerInlineTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
				SingleLineTextFieldDataTemplate = new DataTemplate(LoadInlineTextFieldDataTemplate),
				MultiLineTextFieldDataTemplate = CreateInlineTextFieldDataTemplate()
			});
			Add(typeof(FormViewerInlineTimeFieldViewModel), CreateTimeFieldDataTemplate());
			Add(typeof(FormViewerInlineUserListFieldViewModel), (DataTemplate)Resources["UserListFieldDataTemplate"]);
			return selector;
		}

		protected override void InitUi(CompositeDisposable disposables) {
			// Base set-up runs first. Every subscription below is tied to the same disposables.
			base.InitUi(disposables);

			// This runs again for each new non-null view model, building the source and scroll
			// action anew each time.
			this.WhenAnyValue(x => x.ViewModel)
				.WhereNotNull()
				.Subscribe(_ => {
					
					IObservable<IEnumerable<FormPageViewModel>?>? source = null;
					Action<BaseFormViewerInlineFieldViewModel>? scrollingAction = null;
					// iOS uses the ListView and Android the CollectionView; on any other platform
					// source and scrollingAction stay null.
					if (Device.RuntimePlatform == Device.iOS) {
						// An ItemsSource that is not an IEnumerable<FormPageViewModel> becomes
						// null here.
						source = ListView.WhenAnyValue(x => x.ItemsSource)
							.Select(src => src as IEnumerable<FormPageViewModel>);
						scrollingAction = elt => {
							ListView.ScrollTo(elt, ScrollToPosition.Start, true);
						};
					}
					else if (Device.RuntimePlatform == Device.Android) {
						source = CollectionView.WhenAnyValue(x => x.ItemsSource)
							.Select(src => src as IEnumerable<FormPageViewModel>);
						scrollingAction = elt => {
							CollectionView.ScrollTo(elt, position: ScrollToPosition.Start, animate: true);
						};
					}

					// Counts come from the current page source only; Switch drops counting of a
					// replaced source, and a null source never emits.
					source.Select(src => {
							// Worked case: a ReadOnlyObservableCollection whose count goes 0 then
							// 3 passes only the 3. Take(1) then sets ControlIsLoaded once and ends
							// the subscription. Any other enumerable is counted once.
							if (src == null) { return Observable.Never<int>(); }

							if (src is ReadOnlyObservableCollection<FormPageViewModel> observableCollection) {
								return observableCollection.ObserveCount();
							}

							return Observable.Return(src.Count());
						})
						.Switch()
						.Where(c => c > 0)
						.Take(1)
						.Subscribe(c => {
							ViewModel!.ControlIsLoaded = true;
						})
						.DisposeWith(disposables);

					// CombineLatest waits until both a focus request and a page source have
					// arrived, then re-runs on either one changing.
					this.WhenAnyObservable(x => x.ViewModel.FieldToFocusOnObservable)
						.CombineLatest(source, (field, source) => (Field: field, ItemsSource: source))
						.Subscribe(x => {
							// Skips a repeat request for the field already scrolled to, so later
							// page-list emissions do not scroll the user back to it.
							if (x.Field.Id == this._lastFieldFocusId) { return; }
							// Cleared before searching so a field that cannot be found now will be
							// tried again when the pages change.
							this._lastFieldFocusId = null;
							if (x.ItemsSource != null) {
								// Pages are flattened into their fields, and the first field whose
								// Id equals the requested Id is chosen.
								var elt = x.ItemsSource
									.SelectMany(p => p)
									.FirstOrDefault(e => e.Id == x.Field.Id);
								if (elt != null) {
									scrollingAction(elt);
									// The Id is recorded only after a successful scroll, so the
									// skip above applies only to fields actually reached.
									this._lastFieldFocusId = x.Field.Id;
								}
							}
						})
						.DisposeWith(disposables);
				})
				.DisposeWith(disposables);
		}

		private void ScrollListenerEffectOnScrolled(Object sender, ScrolledEventArgs e) {
			// Only the end of a user drag counts as interaction, not every scroll step.
			if (e.ScrollSource == ScrollSource.UserInteraction) {
				// The null-conditional call makes a scroll with no subscribers do nothing.
				IsInteractedWith?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
