/*
 * Signature of the call that refreshes the access token for a resource.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Http.Auth
{
	public delegate Task RefreshAccessTokenTaskFactory(Uri resourceUri, CancellationToken? cancellationToken = null);
}
