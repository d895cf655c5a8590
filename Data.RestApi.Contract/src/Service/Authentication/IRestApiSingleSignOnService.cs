using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// Tells how a user signs in and gives the single sign-on page.
	/// </summary>
	public interface IRestApiSingleSignOnService
	{
		Task<AuthenticationMethod> GetUsersAuthenticationMethodAsync(string userName, CancellationToken? cancellationToken = null);

		Task<string> GenerateSingleSignOnWebAuthenticationUrlAsync(string userName, CancellationToken? cancellationToken = null);
	}
}
