namespace Presentation.UI.Generic.ImageViewer
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using System.Threading.Tasks;
	using Common.Contract.Logger;
	using Common.EnumConverter;
	using Common.Extension;
	using Common.Reactive;
	using Contract.ImageViewer;
	using Contract.WebView;
	using Presentation.ViewModel.DocumentPreview;
	using ReactiveUI;
	using ReactiveUI.Fody.Helpers;
	using Unit = System.Reactive.Unit;

	public class PanoramaImageViewerWebViewWrapper : DisposableReactiveObject
	{
		public PanoramaImageViewerWebViewWrapper(
			ILogger logger,
			DocumentPreviewViewModel documentPreviewViewModel,
			IPanoramaImageViewerWebViewDelegate webViewDelegate)
		{
			logger.AssertNotNull(nameof(logger));
			documentPreviewViewModel.AssertNotNull(nameof(documentPreviewViewModel));
			webViewDelegate.AssertNotNull(nameof(webViewDelegate));

			this._logger = logger;
			this._documentPreviewViewModel = documentPreviewViewModel;
			this._webViewDelegate = webViewDelegate;
		}

		#region Enums

		public enum ControlMode
		{
			Sensor = 0,
			Touch = 1,
		}

		#endregion

		#region Private Fields

		private readonly ILogger _logger;
		private readonly IPanoramaImageViewerWebViewDelegate _webViewDelegate;
		private readonly DocumentPreviewViewModel _documentPreviewViewModel;

		#endregion

		#region Private Properties

		private DocumentPreviewViewModel ViewModel => this._documentPreviewViewModel;

		#endregion

		#region public Properties

		[Reactive]
		public ControlMode Mode { get; private set; } = ControlMode.Sensor;

		#endregion

		#region Public Methods

		public async Task InitAsync()
		{
			this._logger.Debug("Initialization...");

			await this._webViewDelegate.InitPanoramaImageViewerWebViewAsync();

			Task.Run(() => this.SetImageAsync());

			// Set default mode.
			this.SetControlModeAsync(ControlMode.Touch);
		}

		#endregion

		#region Private Methods

		private async Task SetImageAsync()
		{
			this._logger.Debug("Setting image...");

			using (var imageContent = await this.ViewModel.AsyncDocumentLoader?.Invoke())
			{
				var fileExt = this.ViewModel.FileFormat.ToExtension();
				var tempFile = await this._webViewDelegate.CreateLocalTempFileFromStreamAsync(
					imageContent, () => $"{Guid.NewGuid()}.{fileExt}");
				this.Disposables.Add(tempFile);

				this._logger.Debug($"Creating temp image at: {tempFile.LocalFilePath}...");
				await this._webViewDelegate.EvaluateJavaScriptAsync(
					$"window.panoramaHelper.setImage({{uri : \"{tempFile.Url}\"}})");
			}
		}

		public async Task SetControlModeAsync(ControlMode controlMode)
		{
			var mode = controlMode == ControlMode.Sensor ? "sensor" : "orbit";
			this._logger.Debug($"Changing mode to : {mode}...");

			await this._webViewDelegate.EvaluateJavaScriptAsync(
				$"window.panoramaHelper.setOrbitControl({{controlMode : \"{mode}\"}})");

			this.Mode = controlMode;
		}

		#endregion
	}
}
