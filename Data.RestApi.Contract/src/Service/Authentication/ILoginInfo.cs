using System;

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// The user the server signed in.
	/// </summary>
	public interface ILoginInfo
	{
		string Id { get; }

		string DisplayName { get; }

		string Email { get; }

		DateTimeOffset CreatedDate { get; }

		string Locale { get; }

		string AvatarUrl { get; }
	}
}
