/*
 * Stores and reads a per-request timeout in the request's Properties bag under one fixed key,
 * where TimeoutHandler looks it up.
 */
using System;
using System.Net.Http;

namespace Common.Http.Extension
{
	public static class HttpRequestExtensions
	{
		internal static readonly string TimeoutPropertyKey = $"RequestTimeout";

		public static void SetTimeout(this HttpRequestMessage request, TimeSpan? timeout)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			request.Properties[TimeoutPropertyKey] = timeout;
		}

		public static TimeSpan? GetTimeout(this HttpRequestMessage request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// A missing key and a stored null both give null, so the caller falls back to its own
			// default.
			if (request.Properties.TryGetValue(TimeoutPropertyKey, out object value) && value is TimeSpan)
				return (TimeSpan)value;

			return null;
		}
	}
}
