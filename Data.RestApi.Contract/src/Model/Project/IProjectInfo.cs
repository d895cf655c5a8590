using System;
using System.Collections.Generic;

namespace Data.RestApi.Contract.Model.Project
{
	/// <summary>
	/// A project the user takes part in, as the server lists it.
	/// </summary>
	public interface IProjectInfo
	{
		string Id { get; }

		string Code { get; }

		string DisplayName { get; }

		string Language { get; }

		string TimeZone { get; }

		DateTimeOffset? SyncedDate { get; }

		DateTimeOffset CreatedDate { get; }

		bool Current { get; }

		string LogoUrl { get; }

		IEnumerable<string> Tags { get; }
	}
}
