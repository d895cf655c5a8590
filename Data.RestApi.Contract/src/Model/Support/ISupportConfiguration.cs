using System;
using System.Collections.Generic;

namespace Data.RestApi.Contract.Model.Support
{
	/// <summary>
	/// A support provider's settings stored for the current user.
	/// </summary>
	public interface ISupportConfiguration
	{
		string Id { get; }

		DateTime CreatedDate { get; }

		string Provider { get; }

		IDictionary<string, object> Configuration { get; }
	}
}
