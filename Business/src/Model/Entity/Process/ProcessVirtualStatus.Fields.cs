/*
 * Declares the form status field of the partial ProcessVirtualStatus class; being readonly, it is
 * set only during construction.
 */
using Business.Contract.Model.Form.FormStatus;

namespace Business.Model.Entity.Process
{
	internal partial class ProcessVirtualStatus
	{
		private readonly IFormStatus _formStatus;
	}
}
