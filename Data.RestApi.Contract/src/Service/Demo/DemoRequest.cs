using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Demo
{
	/// <summary>
	/// A demo account request as the server takes it.
	/// </summary>
	public class DemoRequest
	{
		public string Name { get; set; }

		public string EmailAddress { get; set; }

		public string PhoneNumber { get; set; }

		public string CompanyName { get; set; }

		public string CountryCode { get; set; }

		public string Industry { get; set; }

		public IEnumerable<string> UseCases { get; set; }
	}
}
