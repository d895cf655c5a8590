/*
 * Renders a document preview on Android. It copies the view model's document stream into a
 * temporary file and shows it natively: audio and video in a VideoView with media controls, images
 * in a zoomable view, anything else as an error card that offers another app. The pipeline is
 * built when the view attaches to a window and torn down when it detaches. One CompositeDisposable
 * owns it, along with the current temp file and video playback. The static file and snackbar
 * services must be set before use.
 */
using Android.Content;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Message;
using Common.Contract;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using FFImageLoading;
using FFImageLoading.Svg.Platform;
using Java.IO;
using Presentation.Contract.Factory.ToastMessage;
using ReactiveUI;
using TalreRen.Forms.Droid.Helper;
using TalreRen.Forms.View.DocumentPreview;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Strings = Presentation.Resources.i18n.Strings;
using ZoomageView = Com.Jsibbold.Zoomage.ZoomageView;

namespace TalreRen.Forms.Droid.Renderers.DocumentPreview
{
	/// <summary>
	/// Also serves as the VideoView's error listener, so playback failures come back through
	/// OnError.
	/// </summary>
	public class AndroidGenericDocumentPreviewContentViewRenderer :
		ViewRenderer,
		MediaPlayer.IOnErrorListener
	{
		//---------------------------------------------------
		// Type declarations
		//---------------------------------------------------

		struct DocumentInfo
		{
			public string Title { get; set; }
			public string Path { get; set; }
			public FileFormatType FileFormat { get; set; }
		}

		//---------------------------------------------------
		// Attributes
		//---------------------------------------------------

		ViewGroup _containerView;
		/// <summary>
		/// Non-null only while attached. OnAttachedToWindow checks it so the pipeline is not built
		/// twice.
		/// </summary>
		CompositeDisposable _disposables;
		/// <summary>
		/// Written on a pool thread in the pipeline's Do step and read by OnError on the UI thread.
		/// It stays default until the first successful load.
		/// </summary>
		DocumentInfo _currentDocumentInfo;

		//---------------------------------------------------
		// Properties
		//---------------------------------------------------

		public static IFileService FileService { get; set; }
		/// <summary>
		/// Both snackbar members are used only when no installed app can open the shared file.
		/// </summary>
		public static ISnackbarMessageService SnackbarMessageService { get; set; }
		public static ISnackbarMessageConfigurationFactory SnackbarMessageConfigurationFactory { get; set; }

		//---------------------------------------------------
		// Initialization
		//---------------------------------------------------

		public AndroidGenericDocumentPreviewContentViewRenderer(Context context) : base(context)
		{

		}

		//---------------------------------------------------
		// Accessors
		//---------------------------------------------------

		GenericDocumentPreviewContentView DocumentPreviewContentView => Element as GenericDocumentPreviewContentView;

		Application CurrentApplication => Application.Current;

		//---------------------------------------------------
		// Xamarin lifecycle
		//---------------------------------------------------

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
		{
			base.OnElementChanged(e);

			// Builds the UI only the first time an element is attached. A renderer that receives a
			// replacement element keeps its existing container.
			if (e.OldElement is not null || Element is null)
			{
				return;
			}

			// Any exception while building or adding the container is swallowed, and the renderer
			// is left without that child.
			try
			{
				SetupUserInterface();
				AddView((global::Android.Views.View)_containerView);
			}
			catch (Exception)
			{

			}
		}

		void SetupUserInterface()
		{
			// Container view
			_containerView = new global::Android.Widget.RelativeLayout(Context);
		}

		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();

			// A second attach without a detach in between returns here, so no duplicate
			// subscription is created.
			if (_disposables is not null)
			{
				return;
			}

			// Initialize the disposables
			_disposables = new CompositeDisposable();

			// Holds the current temp file. Assigning a new one disposes the previous one, and
			// disposing _disposables disposes the last one.
			var tempFileSerialDisposable = new SerialDisposable().DisposeWith(_disposables);

			// Subscribe to the stream updates
			DocumentPreviewContentView
				.WhenAnyValue(x => x.ViewModel.Title, x => x.ViewModel.AsyncDocumentLoader, x => x.ViewModel.FileFormat, (title, stream, fileFormat) => (title, stream, fileFormat))
				.ObserveOn(RxApp.TaskpoolScheduler)
				.Select(x =>
				{
					// Written by the copy task and read only after the semaphore wait below.
					ITempFile tempFile = null;
					// Blocks this pool thread until the async copy finishes or fails.
					var fileLoadedSemaphore = new Semaphore(0, 1);

					// Create temp file from stream
					Task.Run(async () =>
					{
						try
						{
							// A null loader makes the awaited value null, which throws inside the task;
							// the semaphore is still released and no temp file is produced.
							using (var resultStream = await x.stream?.Invoke())
							{
								tempFile = await FileService
									.CreateTempFileFromStreamAsync(resultStream, () => $"{Guid.NewGuid()}.{x.fileFormat}", true);
							}
						}
						finally
						{
							fileLoadedSemaphore.Release();
						}
					});

					// Exceptions from the copy task are not observed here. The only sign of
					// failure is that tempFile is still null.
					fileLoadedSemaphore.WaitOne();

					if (tempFile is null)
					{
						// A failed copy returns a default DocumentInfo with a null Path. The Where
						// step below filters it out, so the screen keeps what it showed before.
						return default(DocumentInfo);
					}

					// Set only after a successful copy, so a failed load leaves the previous temp
					// file alive.
					tempFileSerialDisposable.Disposable = tempFile;

					return new DocumentInfo
					{
						Title = x.title,
						Path = tempFile.FilePath,
						FileFormat = x.fileFormat
					};
				})
				.Where(x => x.Path is not null)
				.Do(x =>
				{
					// Recorded before the switch to the main thread, so OnError can rebuild the
					// error card for the document currently shown.
					_currentDocumentInfo = x;
				})
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(documentInfo =>
				{
					// Videos and audios
					if (documentInfo.FileFormat.IsAudioVisual())
					{
						// Gets the attach-lifetime disposables so that playback stops on detach.
						ShowDocumentAsAnAudioVisualFile(documentInfo, _disposables);
					}
					// Images
					else if (documentInfo.FileFormat.IsImage())
					{
						ShowDocumentAsAnImage(documentInfo);
					}
					// Other documents
					else
					{
						ShowDocumentCannotBeOpened(documentInfo);
					}
				})
				.DisposeWith(_disposables);
		}

		protected override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();

			// Dispose all pending subscription
			_disposables?.Dispose();
			// Nulling the field lets the next attach rebuild the pipeline, subscription and
			// temp-file holder from scratch.
			_disposables = null;
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);

			// For example, a layout from l=10 to r=310 measures the container at exactly 300
			// pixels and places it at 0..300 in the renderer's own coordinates.
			var width = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
			var height = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

			_containerView.Measure(width, height);
			_containerView.Layout(0, 0, r - l, b - t);
		}

		public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
		{
			ShowDocumentCannotBeOpened(_currentDocumentInfo);
			// Returning true marks the error as handled, so MediaPlayer does not also call a
			// completion listener.
			return true;
		}

		//---------------------------------------------------
		// Helpers
		//---------------------------------------------------

		void ShowDocumentAsAnImage(DocumentInfo documentInfo)
		{
			var imageView = new ZoomageView(Context);
			// The error callback may run off the UI thread, so the error card is posted back to
			// it.
			var imageTask = ImageService.Instance.LoadFile(documentInfo.Path).Error(ex =>
			{
				Context.RunOnUiThread(() => ShowDocumentCannotBeOpened(documentInfo));
			});

			if (documentInfo.FileFormat == FileFormatType.SVG)
			{
				// SVG files are decoded through an SVG data resolver. Every other format uses the
				// loader's default decoding.
				imageTask = imageTask.WithCustomDataResolver(new SvgDataResolver(200,0,true));
			}

			imageTask.Into(imageView);

			ShowDocumentPreview(imageView);
		}

		void ShowDocumentAsAnAudioVisualFile(DocumentInfo documentInfo, CompositeDisposable disposables)
		{
			// Video view
			var videoView = new VideoView(Context);
			videoView.SetVideoPath(documentInfo.Path);

			// Video controller
			var mediaController = new MediaController(Context);
			mediaController.SetMediaPlayer(videoView);
			videoView.SetMediaController(mediaController);

			// Listen to error events
			videoView.SetOnErrorListener(this);
			
			// Display and play
			ShowDocumentPreview(videoView);

			videoView.RequestFocus();
			videoView.Start();

			// Stops playback on detach. Each video shown adds another entry, and all of them stay
			// until the disposables are disposed.
			Disposable
				.Create(() => videoView.StopPlayback())
				.DisposeWith(disposables);
		}

		void ShowDocumentPreview(global::Android.Views.View contentView)
		{
			// Restores the native container if the error card replaced it.
			if (_containerView.Parent is null)
			{
				// Clears the Forms content so the error card goes away before the native container
				// is added back.
				DocumentPreviewContentView.Content = null;
				AddView(_containerView);
			}

			// Clears any earlier image or video, so the container holds only one preview child.
			_containerView.RemoveAllViews();
			_containerView.AddView(contentView, new ViewGroup.LayoutParams(
				WindowManagerLayoutParams.MatchParent,
				WindowManagerLayoutParams.MatchParent));
		}

		void ShowDocumentCannotBeOpened(DocumentInfo documentInfo)
		{
			// Takes the native container out. That is how ShowDocumentPreview later sees a null
			// Parent and knows to re-add it.
			RemoveAllViews();

			DocumentPreviewContentView.BackgroundColor = CurrentApplication.FromResources<Xamarin.Forms.Color>("MDPrimaryColor");

			var containerFrame = new MaterialFrame
			{
				Style = CurrentApplication.FromResources<Style>("CardViewMaterialFrameStyle"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};

			var messageStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical
			};
			messageStackLayout.Children.Add(new Label
			{
				Text = Strings.DocumentPreviewImpossibleToPreviewDocumentErrorMessage
			});

			// The command captures this document's info, so the button opens the document that
			// failed even if _currentDocumentInfo changes later.
			var openWithAnotherAppButton = new Xamarin.Forms.Button
			{
				Style = CurrentApplication.FromResources<Style>("TextButtonStyle"),
				Text = Strings.DocumentPreviewTryToOpenWithAnotherAppButtonTitle,
				Command = new Command(() => OpenFileWithOtherApp(documentInfo))
			};

			messageStackLayout.Children.Add(openWithAnotherAppButton);

			containerFrame.Content = messageStackLayout;

			DocumentPreviewContentView.Content = containerFrame;
		}

		/// <summary>
		/// Copies the temp file into the app's shared folder and asks the system to open it. A
		/// format with no known MIME type is sent as application/octet-stream.
		/// </summary>
		void OpenFileWithOtherApp(DocumentInfo documentInfo)
		{
			// Create shared file
			Java.IO.File sharedFile = CreateSharedFile(Context, documentInfo);

			// Exceute intent
			var fileMimeType = documentInfo.FileFormat.ToMimeType("application/octet-stream");
			OpenSharedFile(Context, sharedFile, mimeType: fileMimeType);
		}

		Java.IO.File CreateSharedFile(Context context, DocumentInfo documentInfo)
		{
			// Get shared folder
			var sharedFolder = FileProviderHelper.Instance.GetInternalSharedFileFolder(context);
			var sharedFileExtension = documentInfo.FileFormat.ToExtension();
			var sharedFile = Java.IO.File.CreateTempFile(Guid.NewGuid().ToString(), sharedFileExtension, sharedFolder);
			sharedFile.CreateNewFile();

			// Copy file
			CopyToFile(documentInfo, sharedFile);

			// Return the shared file
			return sharedFile;
		}

		void CopyToFile(DocumentInfo documentInfo, Java.IO.File file)
		{
			// Copies in 8192-byte chunks. Read returns -1 at end of stream, which ends the loop,
			// and only the bytes actually read are written.
			byte[] pageBuffer = new byte[8192];
			int bytesRead;
			using (var inputStream = new Java.IO.FileInputStream(new Java.IO.File(documentInfo.Path)))
			using (var outputStream = new Java.IO.FileOutputStream(file))
			{
				while ((bytesRead = inputStream.Read(pageBuffer, 0, pageBuffer.Length)) > 0)
				{
					outputStream.Write(pageBuffer, 0, bytesRead);
				}
			}
		}

		void OpenSharedFile(Context context, Java.IO.File sharedFile, string mimeType)
		{
			try
			{
				// The URI comes from the file provider helper. The read-permission flag lets the
				// receiving app read that URI.
				var shareFileUri = FileProviderHelper.Instance.GetUriForFile(context, sharedFile);

				var intent = new Intent(Intent.ActionView);
				intent.SetDataAndType(shareFileUri, mimeType);
				intent.SetFlags(ActivityFlags.GrantReadUriPermission);

				context.StartActivity(intent);
			}
			catch (ActivityNotFoundException)
			{
				// Reached only when no installed app handles the view intent for this MIME type.
				// Other exceptions propagate.
				SnackbarMessageService.Show(SnackbarMessageConfigurationFactory
					.CreateErrorSnackbarMessage(Strings.DocumentPreviewImpossibleToPreviewDocumentErrorMessage));
			}
		}
	}
}
