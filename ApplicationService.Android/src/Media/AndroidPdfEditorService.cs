/*
 * Hands a PDF to an external editor app and returns the edited copy as a temp file. The source PDF
 * is copied into an internal shared folder and exposed through a content URI in an ACTION_EDIT
 * intent. CanEditAsync only checks whether any installed activity resolves that intent. EditAsync
 * launches the nested PdfResultActivity, which starts the editor for a result and then completes
 * the pending task by comparing the copy's modification time with the launch time. Service and
 * activity talk through static fields, so the activity always completes whichever task the most
 * recent EditAsync call stored.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using ApplicationService.Contract.File;
using ApplicationService.Android.Extension;

using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;

using Java.IO;

namespace ApplicationService.Android.Media
{
	public class AndroidPdfEditorService : Contract.Media.IPdfEditorService
	{
		#region Fields

		private readonly Func<global::Android.Content.Context> _contextProvider;

		#endregion

		#region Static Fields

		/// <summary>
		/// Static so the nested activity, which Android instantiates on its own, can reach them;
		/// each constructor call overwrites them.
		/// </summary>
		private static IFileService _fileService;
		private static IFileProviderHelper _fileProviderHelper;
		/// <summary>
		/// Pending edit result; replaced on every EditAsync call and completed only by
		/// PdfResultActivity.HandleResult or by a launch failure.
		/// </summary>
		private static TaskCompletionSource<ITempFile> _editTaskCompletionSource;

		#endregion

		#region Constructors

		public AndroidPdfEditorService(Func<global::Android.Content.Context> contextProvider, IFileService fileService, IFileProviderHelper fileProviderHelper)
		{
			Common.Extension.ArgumentHelperExtensions.AssertNotNull(contextProvider, nameof(contextProvider));
			Common.Extension.ArgumentHelperExtensions.AssertNotNull(fileService, nameof(fileService));
			Common.Extension.ArgumentHelperExtensions.AssertNotNull(fileProviderHelper, nameof(fileProviderHelper));

			_contextProvider = contextProvider;
			_fileService = fileService;
			_fileProviderHelper = fileProviderHelper;
		}

		#endregion


		#region Methods

		#region IPdfEditorService Implementation

		public Task<bool> CanEditAsync(string pdfFilePath)
		{
			var tcs = new TaskCompletionSource<bool>();

			var ctx = _contextProvider();
			ctx.RunOnUiThread(() =>
			{
				try
				{
					var pm = ctx.PackageManager;
					// Builds the same intent EditAsync would use, which means copying the PDF into
					// the shared folder; the copy is deleted once the query is answered.
					var intent = PdfResultActivity.CreateIntent(ctx, pdfFilePath, out var sharedFile, out var uri);

					IList<global::Android.Content.PM.ResolveInfo> list;

					// From API level 33 the flags-typed overload is used; below that, the int
					// overload with no flags.
					if ((int)Build.VERSION.SdkInt < 33)
					{
						list = pm.QueryIntentActivities(intent, 0);
					}
					else
					{
						list = pm.QueryIntentActivities(intent, global::Android.Content.PM.PackageInfoFlags.MetaData);
					}

					// True when at least one installed activity can edit a PDF content URI.
					tcs.TrySetResult(list.Count > 0);
					sharedFile.Delete();
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
				}
			});

			return tcs.Task;
		}

		public Task<ITempFile> EditAsync(Contract.Media.PdfDocumentEditingConfiguration configuration)
		{
			_editTaskCompletionSource = new TaskCompletionSource<ITempFile>();

			var ctx = _contextProvider();
			global::Java.IO.File sharedFile = null;
			// Captured locally so the UI-thread callback faults the task created by this call even
			// if a later call replaces the static field.
			var editTcs = _editTaskCompletionSource;

			ctx.RunOnUiThread(() =>
			{
				try
				{
					var pm = ctx.PackageManager;
					var intent = PdfResultActivity.CreateIntent(ctx, configuration.FilePath, out sharedFile, out var uri);

					var pdfResultActivityIntent = new Intent(ctx, typeof(PdfResultActivity));
					pdfResultActivityIntent.PutExtra(PdfResultActivity.ExtraIntentKey, intent);
					pdfResultActivityIntent.PutExtra(PdfResultActivity.ExtraFilePathKey, sharedFile.Path);
					// NewTask lets the activity be started from a context that is not itself an
					// activity.
					pdfResultActivityIntent.SetFlags(ActivityFlags.NewTask);
					ctx.StartActivity(pdfResultActivityIntent);
				}
				catch (Exception e)
				{
					editTcs.TrySetException(e);
				}
			});

			// Runs whether the task completes, faults or is canceled: it tries to delete the
			// shared copy, ignoring failures, then rethrows a fault's AggregateException; for a
			// canceled task, reading Result throws instead.
			return _editTaskCompletionSource.Task.ContinueWith(t =>
			{
				// clean the file shared
				try
				{
					sharedFile.Delete();
				}
				catch { }

				if (t.Exception != null)
				{
					throw t.Exception;
				}

				return t.Result;
			});
		}

		#endregion

		#endregion

		#region Nested Types

		/// <summary>
		/// Not exported, so only this app can start it.
		/// </summary>
		[global::Android.App.ActivityAttribute(Exported = false)]
		public class PdfResultActivity : global::Android.App.Activity
		{
			public const string ExtraIntentKey = "IntentKey";

			/// <summary>
			/// Path of the shared copy whose modification time decides the edit's outcome.
			/// </summary>
			public const string ExtraFilePathKey = "fileUriKey";

			private const int _requestCode = 291;
			/// <summary>
			/// Launch time in Unix milliseconds, the same unit LastModified returns.
			/// </summary>
			private long _activityStartedTimeFromEpoch;

			protected override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);

				// get the original intent
				if (Intent.GetParcelableExtra(ExtraIntentKey) is Intent pdfEditIntent)
				{
					_activityStartedTimeFromEpoch = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					StartActivityForResult(pdfEditIntent, _requestCode);
				}
				else
				{
					// Without an editor intent nothing is launched and the activity closes at
					// once.
					Finish();
				}
			}

			protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
			{
				base.OnActivityResult(requestCode, resultCode, data);

				// The editor's resultCode and data are not consulted; success is judged from the
				// file's modification time.
				if (requestCode == _requestCode)
				{
					HandleResult();
				}

				Finish();
			}

			protected override void OnDestroy()
			{
				// Also runs after OnActivityResult. If a file was already delivered, the copy has
				// been moved away, so LastModified returns 0, the start time is not earlier, and
				// TrySetCanceled has no effect on the completed task. If nothing changed, the task
				// is canceled.
				HandleResult(true);

				base.OnDestroy();
			}

			#region Methods

			private void HandleResult(bool setCancelIfNoChange = false)
			{
				var fileUri = new global::Java.IO.File(Intent.GetStringExtra(ExtraFilePathKey));
				var tcs = _editTaskCompletionSource;

				var lastModified = fileUri.LastModified();
				// Example: launch at 1000 ms and the editor saves at 1500 ms, so 1000 < 1500 and
				// the copy is moved into a new temp file that becomes the result; a copy untouched
				// since before launch produces no result here.
				if (_activityStartedTimeFromEpoch < lastModified)
				{
					var file = _fileService.CreateTempFile(null, true);

					fileUri.RenameTo(new Java.IO.File(file.FilePath));

					tcs.TrySetResult(file);
				}
				else if (setCancelIfNoChange)
				{
					tcs.TrySetCanceled();
				}
			}

			public static global::Android.Content.Intent CreateIntent(Context context, string pdfFilePath, out Java.IO.File sharedFile, out global::Android.Net.Uri uri)
			{
				var dir = _fileProviderHelper.GetInternalSharedFileFolder(context);
				// The GUID prefix keeps copies distinct; the .pdf suffix matches the MIME type set
				// on the intent.
				sharedFile = global::Java.IO.File.CreateTempFile(Guid.NewGuid().ToString(), ".pdf", dir);
				sharedFile.CreateNewFile();
				sharedFile.DeleteOnExit();

				var buffer = new byte[8192];
				int bytesRead;

				using (var original = new global::Java.IO.FileInputStream(pdfFilePath))
				using (var copy = new FileOutputStream(sharedFile))
				{
					// Copies the source in 8192-byte chunks until Read returns no positive count.
					while ((bytesRead = original.Read(buffer, 0, buffer.Length)) > 0)
					{
						copy.Write(buffer, 0, bytesRead);
					}
				}

				// The editor receives this content URI plus grant flags instead of a file path.
				uri = _fileProviderHelper.GetUriForFile(context, sharedFile);
				
				return CreateIntent(uri);
			}

			public static Intent CreateIntent(global::Android.Net.Uri uri)
			{

				var intent = new Intent(Intent.ActionEdit);
				intent.SetDataAndType(uri, "application/pdf");
				// Read and write grants let the editor open and overwrite the copy through the
				// URI; NoHistory keeps the editor off the back stack once left.
				intent.SetFlags(ActivityFlags.NoHistory | ActivityFlags.GrantWriteUriPermission | ActivityFlags.GrantReadUriPermission);
				intent.AddCategory(Intent.CategoryDefault);

				return intent;
			}

			#endregion

		}
		#endregion

	}
}
