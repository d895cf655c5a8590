using System;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Presentation.ViewModel;
using Presentation.Contract.ErrorTracking;

namespace Presentation.Extension
{
	/// <summary>
	/// Provides several extension methods for view model handling
	/// </summary>
	public static class ViewModelExtensions
	{
		/// <summary>
		/// Registers the ObservableAsPropertyHelper to the error tracking mechanism of the base view model
		/// </summary>
		/// <typeparam name="T">The expected result type of the ObservableAsPropertyHelper instance</typeparam>
		/// <param name="oaph">The ObservableAsPropertyHelper instance</param>
		/// <param name="viewModel">The view model where to register the error tracking mechanism</param>
		/// <param name="displayErrorMessage">Determines whether to show the error message to the user or not</param>
		/// <param name="errorMessageProvider">Callback to specify a custom error message</param>
		/// <returns>The ObservableAsPropertyHelper instance</returns>
		public static ReactiveUI.ObservableAsPropertyHelper<T> HandleException<T>(this ReactiveUI.ObservableAsPropertyHelper<T> oaph, BaseViewModel viewModel, bool displayErrorMessage = true, Func<Exception, string> errorMessageProvider = null)
		{
			// The handler is built once and shared, so every exception from this helper goes
			// through the same tracker and message provider.
			var handler = GetExceptionHandlingAction(viewModel.ErrorTracker, displayErrorMessage, errorMessageProvider);

			// The subscription is tied to the view model's disposables, so it ends when the view
			// model is disposed rather than living as long as the helper.
			oaph.ThrownExceptions.Subscribe(handler).DisposeWith(viewModel.Disposables);

			return oaph;
		}

		/// <summary>
		/// Registers the command's thrown exceptions to the error tracking mechanism of the base view model
		/// </summary>
		/// <returns>The command instance</returns>
		public static ReactiveUI.ReactiveCommand<TParam, TResult> HandleException<TParam, TResult>(this ReactiveUI.ReactiveCommand<TParam, TResult> command, BaseViewModel viewModel, bool displayErrorMessage = true, Func<Exception, string> errorMessageProvider = null)
		{
			var handler = GetExceptionHandlingAction(viewModel.ErrorTracker, displayErrorMessage, errorMessageProvider);

			command.ThrownExceptions.Subscribe(handler).DisposeWith(viewModel.Disposables);

			return command;
		}

		/// <summary>
		/// Registers the command's thrown exceptions to the given error tracker, for commands
		/// owned by something that is not a view model; the subscription lasts as long as the
		/// command.
		/// </summary>
		/// <returns>The command instance</returns>
		public static ReactiveUI.ReactiveCommand<TParam, TResult> HandleException<TParam, TResult>(this ReactiveUI.ReactiveCommand<TParam, TResult> command, IErrorTracker errorTracker, bool displayErrorMessage = true, Func<Exception, string> errorMessageProvider = null)
		{
			command.ThrownExceptions.Subscribe(GetExceptionHandlingAction(errorTracker, displayErrorMessage, errorMessageProvider));

			return command;
		}

		/// <summary>
		/// Subscribes to the observable and with registering the error tracking mechanism of the base view model
		/// </summary>
		/// <typeparam name="T">The result type of the observable instance</typeparam>
		/// <param name="observable">The observable which should be subscribed</param>
		/// <param name="viewModel">The view model where to register the error tracking mechanism</param>
		/// <param name="observer">Callback to retrieve the result value of the observable</param>
		/// <param name="displayErrorMessage">Determines whether to show the error message to the user or not</param>
		/// <param name="errorMessageProvider">Callback to specify a custom error message</param>
		/// <returns>The subscription</returns>
		public static IDisposable SubscribeWithExceptionHandling<T>(this IObservable<T> observable, BaseViewModel viewModel, Action<T> observer = null, bool displayErrorMessage = true, Func<Exception, string> errorMessageProvider = null)
		{
			// A no-op observer lets the single code path below run even when the caller only wants
			// errors handled.
			if (observer == null)
			{
				observer = (_) => { };
			}

			var handler = GetExceptionHandlingAction(viewModel.ErrorTracker, displayErrorMessage, errorMessageProvider);

			return observable.Subscribe(
				(o) =>
				{
					// Exceptions thrown by the observer are caught here and passed to the same
					// handler as stream errors; otherwise they would escape into the observable
					// pipeline.
					try
					{
						observer.Invoke(o);
					}
					catch (Exception ex)
					{
						handler.Invoke(ex);
					}
				},
				handler
			);
		}

		/// <summary>
		/// Subscribes to the observable with registering the error tracking mechanism of the base view model
		/// </summary>
		/// <param name="observable">The observable which should be subscribed</param>
		/// <param name="viewModel">The view model where to register the error tracking mechanism</param>
		/// <param name="observer">Callback</param>
		/// <param name="displayErrorMessage">Determines whether to show the error message to the user or not</param>
		/// <param name="errorMessageProvider">Callback to specify a custom error message</param>
		/// <returns>The subscription</returns>
		public static IDisposable SubscribeWithExceptionHandling(this IObservable<System.Reactive.Unit> observable, BaseViewModel viewModel, Action observer = null, bool displayErrorMessage = true, Func<Exception, string> errorMessageProvider = null)
		{
			// The parameterless callback is wrapped so the Unit value is dropped; a null observer
			// is allowed and does nothing.
			return SubscribeWithExceptionHandling(observable, viewModel, _ => observer?.Invoke(), displayErrorMessage, errorMessageProvider);
		}

		private static Action<Exception> GetExceptionHandlingAction(IErrorTracker errorTracker, bool displayErrorMessage, Func<Exception, string> errorMessageProvider)
		{
			return ex => HandleException(errorTracker, ex, displayErrorMessage, errorMessageProvider);
		}

		/// <summary>
		/// Reports one exception to the tracker, either showing it to the user or only recording
		/// it.
		/// </summary>
		private static void HandleException(IErrorTracker errorTracker, Exception ex, bool displayErrorMessage, Func<Exception, string> errorMessageProvider)
		{
			var tags = Array.Empty<IErrorTag>();

			var errorMessage = string.Empty;
			// A failing message provider must not stop the original exception from being reported,
			// so its own exception is swallowed.
			try
			{
				// With no provider this sets the message to null, not the empty string, and the
				// tracker receives null.
				errorMessage = errorMessageProvider?.Invoke(ex);
			}
			catch
			{
				// Ignore possible exceptions in error message provider
			}

			if (displayErrorMessage)
			{
				errorTracker.NotifyAndTrackError(ex, tags, null, errorMessage);
			}
			else
			{
				// When not displayed, the custom message is computed but not passed on; only the
				// exception and tags are tracked.
				errorTracker.TrackError(ex, tags);
			}
		}
	}
}
