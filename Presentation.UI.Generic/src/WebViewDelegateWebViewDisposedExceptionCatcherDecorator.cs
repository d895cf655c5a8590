/*
 * Wraps another web view delegate and forwards every call to it, turning errors that signal a
 * torn-down web view into a reported event plus a harmless fallback result. Each public member
 * routes through one of four protected helpers that run the inner call, classify any exception,
 * and rethrow everything not recognised as disposal. Recognised errors are wrapped as
 * WebViewDisposedException and pushed to the optional observer. No state changes after
 * construction.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.UI.Generic.Contract.WebView;

namespace Presentation.UI.Generic
{
	/// <summary>
	///     Catches exceptions when a webview throws ObjectDisposedException, which can be triggered by
	///     external factors (e.g. WkWebView in iOS).
	/// </summary>
	public partial class WebViewDelegateWebViewDisposedExceptionCatcherDecorator<TWebViewDelegate>
		: IWebViewDelegate, IDisposable
		where TWebViewDelegate : class, IWebViewDelegate
	{
		/// <summary>
		/// The observer is optional; when it is null, recognised disposal errors are swallowed
		/// without any report.
		/// </summary>
		public WebViewDelegateWebViewDisposedExceptionCatcherDecorator(
			TWebViewDelegate innerWebViewDelegate,
			IObserver<WebViewDisposedException> webviewDisposedExceptionObserver = null
		)
		{
			innerWebViewDelegate.AssertNotNull(nameof(innerWebViewDelegate));

			_innerWebViewDelegate = innerWebViewDelegate;
			_webViewDisposedExceptionObserver = webviewDisposedExceptionObserver;
		}

		/// <summary>
		/// Gives derived classes direct access to the wrapped delegate, outside the catching
		/// helpers.
		/// </summary>
		protected TWebViewDelegate WebViewDelegate => _innerWebViewDelegate;

		/// <summary>
		/// Evaluated on every read. Only obtaining the inner observable is guarded, so a disposal
		/// error there yields a stream that never emits or completes, while errors raised later
		/// through the returned stream pass through untouched.
		/// </summary>
		public IObservable<Exception> Exceptions =>
			ExecuteAndReturnCatchingObjectDisposedException(
				() => _innerWebViewDelegate.Exceptions,
				Observable.Never<Exception>()
			);

		public void EvaluateJavaScript(string jsScript, Action<object, ICallbackError> callback = null)
		{
			ExecuteCatchingObjectDisposedException(() => _innerWebViewDelegate.EvaluateJavaScript(jsScript, callback));
		}

		public Task<object> EvaluateJavaScriptAsync(string jsScript)
		{
			// On a recognised disposal the returned task completes with null instead of faulting.
			return ExecuteAndReturnCatchingObjectDisposedExceptionAsync(
				() => _innerWebViewDelegate.EvaluateJavaScriptAsync(jsScript),
				(object) null
			);
		}

		public IObservable<IJsMessage> JsMessages(string eventName)
		{
			return ExecuteAndReturnCatchingObjectDisposedException(
				() => _innerWebViewDelegate.JsMessages(eventName),
				Observable.Never<IJsMessage>()
			);
		}

		public Task NavigateToAsync(Uri uri)
		{
			// After a disposal the task completes normally, so a skipped navigation looks like a
			// finished one unless the observer is watched.
			return ExecuteAndReturnCatchingObjectDisposedExceptionAsync(
				() => _innerWebViewDelegate.NavigateToAsync(uri)
			);
		}

		public Task<ILocalTempFile> CreateLocalTempFileFromStreamAsync(
			System.IO.Stream stream,
			Func<string> fileNameFactory = null
		)
		{
			// Uses the generic helper with its default value, so a disposal yields a null file.
			return ExecuteAndReturnCatchingObjectDisposedExceptionAsync(
				() => _innerWebViewDelegate.CreateLocalTempFileFromStreamAsync(stream, fileNameFactory)
			);
		}

		public void Dispose()
		{
			// Lets teardown call Dispose on an already invalidated web view without throwing.
			ExecuteCatchingObjectDisposedException(() => _innerWebViewDelegate.Dispose());
		}

		protected void ExecuteCatchingObjectDisposedException(Action action)
		{
			try
			{
				action();
			}
			catch (Exception exception)
			{
				if (IsWebViewDisposedException(exception, out var webviewDisposedException))
				{
					_webViewDisposedExceptionObserver?.OnNext(webviewDisposedException);
				}
				else
				{
					// A bare throw rethrows the original exception with its stack trace intact.
					throw;
				}
			}
		}

		protected T ExecuteAndReturnCatchingObjectDisposedException<T>(Func<T> func, T defaultValue = default)
		{
			try
			{
				return func();
			}
			catch (Exception exception)
			{
				if (IsWebViewDisposedException(exception, out var webviewDisposedException))
				{
					_webViewDisposedExceptionObserver?.OnNext(webviewDisposedException);
					return defaultValue;
				}

				throw;
			}
		}

		protected async Task<T> ExecuteAndReturnCatchingObjectDisposedExceptionAsync<T>(Func<Task<T>> taskFactory,
			T defaultValue = default)
		{
			try
			{
				// The factory runs inside the try of an async method, so both a synchronous throw
				// from the factory and a faulted task are caught here.
				return await taskFactory();
			}
			catch (Exception exception)
			{
				if (IsWebViewDisposedException(exception, out var webviewDisposedException))
				{
					_webViewDisposedExceptionObserver?.OnNext(webviewDisposedException);
					return defaultValue;
				}

				throw;
			}
		}

		protected async Task ExecuteAndReturnCatchingObjectDisposedExceptionAsync(Func<Task> taskFactory)
		{
			try
			{
				await taskFactory();
			}
			catch (Exception exception)
			{
				if (IsWebViewDisposedException(exception, out var webviewDisposedException))
				{
					_webViewDisposedExceptionObserver?.OnNext(webviewDisposedException);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Checks the exception type first, then the message text. For example, an exception whose
		/// message contains "WKWebView was invalidated" becomes a WebViewDisposedException with the
		/// original as its inner exception. A null message matches neither text test.
		/// </summary>
		private bool IsWebViewDisposedException(Exception ex, out WebViewDisposedException webviewDisposedException)
		{
			if (ex is ObjectDisposedException objectDisposedException)
			{
				webviewDisposedException = new WebViewDisposedException(objectDisposedException.Message, objectDisposedException);
				return true;
			}

			// Covers disposal errors that arrive as another exception type whose message names it.
			if (ex.Message?.Contains("ObjectDisposedException") ?? false)
			{
				webviewDisposedException = new WebViewDisposedException(ex.Message, ex);
				return true;
			}

			if (ex.Message?.Contains("WKWebView was invalidated") ?? false)
			{
				webviewDisposedException = new WebViewDisposedException(ex.Message, ex);
				return true;
			}

			webviewDisposedException = null;
			return false;
		}

		private readonly TWebViewDelegate _innerWebViewDelegate;
		private readonly IObserver<WebViewDisposedException> _webViewDisposedExceptionObserver;
	}

	/// <summary>
	/// Because it derives from ObjectDisposedException, handlers for that base type also catch it.
	/// </summary>
	public class WebViewDisposedException : ObjectDisposedException
	{
		public WebViewDisposedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
