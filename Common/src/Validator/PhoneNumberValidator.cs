/*
 * Validates phone numbers with the libphonenumber port. It trims the input, rewrites a leading 00
 * to +, parses against an optional region code and checks validity; any parse error gives false.
 */
using Common.Contract.Validator;
using PhoneNumbers;

namespace Common.Validator
{
    public class PhoneNumberValidator : IPhoneNumberValidator
    {
        public bool Validate(string value)
        {
            // With an empty region, only numbers written in international + form can parse.
            return Validate(value, "");
        }

        public bool Validate(string number, string countryCode)
        {
            if(string.IsNullOrWhiteSpace(number))
                return false;

            bool valid = false;

            number = number.Trim();

            if (number.StartsWith("00"))
            {
                // For example, "0049 30 123" becomes "+49 30 123".
                number = "+" + number.Remove(0, 2);
            }

            try
            {
                PhoneNumberUtil util = PhoneNumberUtil.GetInstance();
                PhoneNumber pn = util.Parse(number, countryCode);
                valid = util.IsValidNumber(pn);
            }
            catch
            {

            }

            return valid;
        }
    }
}
