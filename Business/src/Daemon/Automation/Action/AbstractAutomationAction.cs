/*
 * Base for automation actions that runs each invocation under a semaphore, so the synchronous
 * Invoke and the asynchronous InvokeAsync both wait on the same lock before calling the subclass's
 * InvokeAsyncInternal. Subclasses can throw the nested exceptions to report a denied permission,
 * an unhandled argument type or a bad action option.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.AutomationRule;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Daemon.Automation.Action
{
	internal abstract class AbstractAutomationAction : IAutomationAction
	{
		private readonly SemaphoreSlim _semaphore;
		protected readonly AutomationRuleAction AutomationRuleAction;
		protected readonly ILogger Logger;

		public AbstractAutomationAction(ILogger logger, AutomationRuleAction automationRuleAction, SemaphoreSlim semaphore)
		{
			logger.AssertNotNull(nameof(logger));

			Logger = logger;
			AutomationRuleAction = automationRuleAction;
			// Without a supplied semaphore each instance gets its own one-slot lock, so its calls
			// never overlap; passing one shared semaphore serializes several actions together.
			_semaphore = semaphore ?? new SemaphoreSlim(1, 1);
		}

		public void Invoke(AutomationEventArgument eventArg, IAutomationRule rule)
		{
			_semaphore.Wait();
			try
			{
				// Blocks the caller until the work finishes on a thread-pool thread; a failure
				// surfaces from Wait wrapped in an AggregateException.
				Task.Run(async () => { await InvokeAsyncInternal(eventArg, rule); }).Wait();
			}
			finally
			{
				_semaphore.Release();
			}
		}

		public async Task InvokeAsync(AutomationEventArgument eventArg, IAutomationRule rule)
		{
			await _semaphore.WaitAsync();
			try
			{
				await InvokeAsyncInternal(eventArg, rule);
			}
			finally
			{
				_semaphore.Release();
			}
		}

		protected abstract Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule);

		
		#region Exceptions

		internal class PermissionDeniedException : Exception
		{
			public PermissionDeniedException()
			{
			}
		}

		internal class UnsupportedEventArgumentException : Exception
		{
			public UnsupportedEventArgumentException()
			{
			}
		}

		internal class UnsupportedActionOptionException : Exception
		{
			public UnsupportedActionOptionException()
			{
			}
		}

		internal class InvalidActionOptionException : Exception
		{
			public InvalidActionOptionException(string message) : base(message)
			{
			}
		}

		#endregion
	}
}
