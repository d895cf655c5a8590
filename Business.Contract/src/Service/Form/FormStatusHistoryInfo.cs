using Business.Contract.Model.Form.FormStatus;
using JetBrains.Annotations;

namespace Business.Contract.Service.Form
{
	/// <summary>
	/// Information used when changing the state of a form.
	/// </summary>
	public struct FormStatusHistoryInfo
	{
		/// <summary>
		/// A note describing the reason for status change.
		/// </summary>
		public string Note { get; set; }

		/// <summary>
		/// The new status to assigne to the form.
		/// </summary>
		public IFormStatus FormStatus { get; set; }
	}
}
