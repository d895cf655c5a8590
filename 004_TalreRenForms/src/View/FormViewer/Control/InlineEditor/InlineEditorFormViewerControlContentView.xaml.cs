using System;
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
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using ScrolledEventArgs = TalreRen.Toolkit.XF.Effects.ScrolledEventArgs;


namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor {
	public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView {
		private String? _lastFieldFocusId = null;

		public event EventHandler IsInteractedWith;

		public InlineEditorFormViewerControlContentView() {
			InitializeComponent();
		}

		protected override void InitUi(CompositeDisposable disposables) {
			base.InitUi(disposables);

			this.WhenAnyValue(x => x.ViewModel)
				.WhereNotNull()
				.Subscribe(_ => {
					
					IObservable<IEnumerable<FormPageViewModel>?>? source = null;
					Action<BaseFormViewerInlineFieldViewModel>? scrollingAction = null;
					// iOS uses the ListView and Android the CollectionView; on any other platform
					// source and scrollingAction stay null.
					if (Device.RuntimePlatform == Device.iOS) {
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
								var elt = x.ItemsSource
									.SelectMany(p => p)
									.FirstOrDefault(e => e.Id == x.Field.Id);
								if (elt != null) {
									scrollingAction(elt);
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
			if (e.ScrollSource == ScrollSource.DragComplete) {
				IsInteractedWith?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
