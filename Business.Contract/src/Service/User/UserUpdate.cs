/*
 * Mutable user update that holds only a locale, as a CultureInfo.
 */
using System.Globalization;

namespace Business.Contract.Service.User
{
	public sealed class UserUpdate
	{
		public CultureInfo Locale { get; set; }
	}
}
