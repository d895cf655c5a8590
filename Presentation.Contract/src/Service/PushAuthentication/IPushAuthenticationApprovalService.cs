using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.PushAuthentication
{
	/// <summary>
	/// This interface declares methods for push authentication request approval.
	/// </summary>
	public interface IPushAuthenticationApprovalService
    {
        /// <summary>
        /// Approves the push authentication request.
		/// </summary>
        /// <param name="authenticationAttemptId">Authentication attempt id</param>
        Task Approve(string authenticationAttemptId);

        /// <summary>
        /// Gets the approval request.
        /// <remarks>
        /// Depending on the authentication type the keys may differ(eg. PIN, Username, etc.)
        /// </remarks>
        /// </summary>
        /// <param name="authenticationAttemptId">Authentication attempt id</param>
        /// <returns>Approval request details.</returns>
        Dictionary<string, string> GetApprovalRequest(string authenticationAttemptId);
    }
}
