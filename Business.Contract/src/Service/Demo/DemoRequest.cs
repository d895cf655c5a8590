using System.Collections.Generic;
using JetBrains.Annotations;

namespace Business.Contract.Service.Demo
{
	/// <summary>
	/// Data entered in a demo request form. Name, e-mail address, country code, industry and use
	/// cases are marked not null; phone number and company name are optional.
	/// </summary>
	public struct DemoRequest
	{
		/// <summary>
		/// The name of the person that filled in the demo request form.
		/// </summary>
		[NotNull]
		public string Name { get; set; }
		
		/// <summary>
		/// The e-mail address of the person that filled in the demo request form.
		/// </summary>
		[NotNull]
		public string EmailAddress { get; set; }
		
		/// <summary>
		/// The phone number of the person that filled in the demo request form.
		/// </summary>
		[CanBeNull]
		public string PhoneNumber { get; set; }
		
		/// <summary>
		/// The company name of the person that filled in the demo request form.
		/// </summary>
		[CanBeNull]
		public string CompanyName { get; set; }
		
		/// <summary>
		/// The country code (in ISO 3166-1 two-letter format) of the person that filled in the demo request form.
		/// </summary>
		[NotNull]
		public string CountryCode { get; set; }
		
		/// <summary>
		/// The industry of the person that filled in the demo request form.
		/// </summary>
		[NotNull]
		public string Industry { get; set; }
		
		/// <summary>
		/// The use cases of interest of the person that filled in the demo request form.
		/// </summary>
		[NotNull]
		public IEnumerable<string> UseCases { get; set; }
	}
}
