using System;

using Common.Contract.JsonConverter;

using Newtonsoft.Json.Linq;

namespace Common.Extension
{
	/// <summary>
	/// Defines extensions for <see cref="IJsonTypeConfigFactory{TValue}"/>
	/// </summary>
	public static class IJsonTypeConfigFactoryExtensions
	{
		/// <summary>
		/// Deserializes a <see cref="JToken"/> value to type <typeparamref name="TValue"/>
		/// </summary>
		/// <typeparam name="TValue">Type of the deserialized object</typeparam>
		/// <param name="factory">To be deserialized type</param>
		/// <param name="root">Full config</param>
		public static TValue From<TValue>(this IJsonTypeConfigFactory<TValue> factory, JToken root)
			=> factory.From(root["type"].ToString(), root["config"]);
	}
}
