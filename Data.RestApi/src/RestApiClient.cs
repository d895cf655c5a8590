using System;
using Common.Http.Contract;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Refit;

namespace Data.RestApi
{
	/// <summary>
	/// Builds the Refit clients of the REST API services over the authenticated HttpClient. A new
	/// client is built for each call, so it always targets the server address set at that time.
	/// Only requests marked "Authorization: Bearer" get the access token.
	/// </summary>
	internal static class RestApiClient
	{
		/// <summary>
		/// camelCase JSON with enums by name; dictionary keys are sent as they are.
		/// </summary>
		private static readonly RefitSettings _refitSettings = new RefitSettings(new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
			Converters = { new StringEnumConverter() }
		}));

		/// <summary>
		/// A base address given replaces the server address set.
		/// </summary>
		public static TApi For<TApi>(IAuthenticatedHttpClientFactory httpClientFactory, string baseAddress = null)
		{
			var httpClient = httpClientFactory.Create();
			if (!string.IsNullOrEmpty(baseAddress))
				httpClient.BaseAddress = new Uri(baseAddress);
			return RestService.For<TApi>(httpClient, _refitSettings);
		}
	}
}
