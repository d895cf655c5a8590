/*
 * Shows a document preview by choosing a viewer control from the view model's file format and a
 * panorama flag the user can toggle for images. A reactive subscription set up in InitUi rebuilds
 * the viewer whenever the flag or the view model changes. Each new viewer replaces the last, which
 * is disposed if it is IDisposable, and leaving the navigation stack disposes the current one.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract;
using Common.Extension;
using Presentation.ViewModel.DocumentPreview;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.DocumentPreview
{
	public partial class DocumentPreviewContentPage : BaseWithBannerContentPage<DocumentPreviewViewModel>
	{
		/// <summary>
		/// OneWayToSource means bindings push this page's flag outward rather than set it.
		/// </summary>
		public static readonly BindableProperty IsDocumentDisplayedAsPanoramaProperty = BindableProperty.Create(nameof(IsDocumentDisplayedAsPanorama), typeof(bool), typeof(DocumentPreviewContentPage), false, BindingMode.OneWayToSource);
		private Xamarin.Forms.View _viewerControlView;

		public Func<GenericDocumentPreviewContentView> GenericDocumentPreviewContentViewFactory { get; set; }

		public Func<PanoramaImagePreviewContentView> PanoramaImagePreviewContentViewViewFactory { get; set; }

		public Func<SyncFusionPdfDocumentPreviewContentView>
			PdfDocumentPreviewContentViewFactory { get; set; }

		public DocumentPreviewContentPage()
		{
			// The command can execute only while the view model's file format counts as an image;
			// flipping the flag triggers the viewer rebuild.
			TogglePanoramaViewCommand = ReactiveCommand.Create(() => { IsDocumentDisplayedAsPanorama = !IsDocumentDisplayedAsPanorama; }, this.WhenAnyValue(x => x.ViewModel.FileFormat).Select(f => f.IsImage()));
			InitializeComponent();
		}

		public bool IsDocumentDisplayedAsPanorama
		{
			get => (bool)GetValue(IsDocumentDisplayedAsPanoramaProperty);
			private set => SetValue(IsDocumentDisplayedAsPanoramaProperty, value);
		}

		public ReactiveCommand<Unit, Unit> TogglePanoramaViewCommand { get; }

		public override void OnRemovedFromNavigationStack()
		{
			base.OnRemovedFromNavigationStack();

			// Passing null disposes the current viewer and keeps no reference.
			SwapViewerControlReference(null);
		}

		protected override void InitUi(CompositeDisposable disposables)
		{
			base.InitUi(disposables);

			// Fires on either value; when the flag is true the panorama viewer wins regardless of
			// format.
			this.WhenAnyValue(x => x.IsDocumentDisplayedAsPanorama, x => x.ViewModel).Subscribe(x =>
			{
				var _ = x.Item2;
				// Nothing is built until a view model exists; the factories are called without
				// null checks, so they must be set by then.
				if (_ == null) return;

				Xamarin.Forms.View control = null;
				if (x.Item1)
					control = PanoramaImagePreviewContentViewViewFactory();
				else if (_.FileFormat == FileFormatType.Pdf)
					control = PdfDocumentPreviewContentViewFactory();
				else
					control = GenericDocumentPreviewContentViewFactory();

				SwapViewerControlReference(control);
				PageContent = control;
				control.BindingContext = _;
			}).DisposeWith(disposables);
		}

		private void SwapViewerControlReference(Xamarin.Forms.View control)
		{
			if (_viewerControlView is IDisposable disposable) disposable.Dispose();
			_viewerControlView = control;
		}
	}
}
