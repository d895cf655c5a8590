namespace Common.Http.Contract.Auth
{
	/// <summary>
	/// Keeps the refresh token.
	/// </summary>
	public interface IRefreshTokenManager
	{
		string RefreshToken { get; set; }
	}
}
