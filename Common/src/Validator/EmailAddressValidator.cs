/*
 * Accepts a string only if MailAddress parses it and the parsed Address equals the input exactly,
 * so forms with a display name fail; parse errors give false.
 */
using Common.Contract.Validator;
using System.Net.Mail;

namespace Common.Validator
{
    public class EmailAddressValidator : IValidator<string>
    {
        public bool Validate(string value)
        {
            try
            {
                var email = new MailAddress(value);

                return email.Address == value;
            }
            catch
            {
                return false;
            }
        }
    }
}
