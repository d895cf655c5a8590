/*
 * Calls to ResolveAsync go through a one-slot semaphore, so they run one at a time. The first
 * successful call runs ResolvingTaskFactory on the thread pool. After that, calls return the
 * Object property.
 */
using Business.Contract.Model.Project;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Model
{
	class UnresolvedObject<B> : IUnresolvedObject<B>
	{
		private bool _resolved;
		private SemaphoreSlim _semaphoreSlim;
		public UnresolvedObject()
		{
			_semaphoreSlim = new SemaphoreSlim(1);
		}
		public B Object { get; set; }

		public Func<Task<B>> ResolvingTaskFactory { get; set; }

		public async Task<B> ResolveAsync()
		{
			try
			{
				await _semaphoreSlim.WaitAsync().ConfigureAwait(false);

				if (_resolved)
				{
					return Object;
				}

				var result = await DoResolution().ConfigureAwait(false);
				// Reached only if resolution did not throw, so a failed attempt leaves the flag
				// false and the next call tries again.
				_resolved = true;

				return result;
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}

		protected virtual Task<B> DoResolution()
		{
			// ResolvingTaskFactory must be set before the first resolve. Task.Run waits for the
			// task that the factory returns.
			return Task.Run(ResolvingTaskFactory);
		}
	}
}
