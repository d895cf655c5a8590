using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Compatibility
{
	/// <summary>
	/// The lowest app version the server accepts, by platform.
	/// </summary>
	public interface IAppCompatibility
	{
		IDictionary<string, string> MinimumAppVersions { get; }
	}
}
