/*
 * Tests that the email validator accepts only a bare address, and that the phone validator accepts
 * a number in international form, or in national form when a region is given.
 */
using Common.Validator;
using Xunit;

namespace Program.Tests.Common.Validator
{
    public class ValidatorTests
    {
        [Theory]
        [InlineData("jane@example.com", true)]
        [InlineData("Jane <jane@example.com>", false)]
        [InlineData("jane.example.com", false)]
        [InlineData("", false)]
        public void AnEmailAddressMustBeABareAddress(string value, bool valid)
            => Assert.Equal(valid, new EmailAddressValidator().Validate(value));

        /// <summary>
        /// An empty region means none. A leading 00 counts as an international prefix, and
        /// surrounding spaces are tolerated. A national number needs a region. A number that is too
        /// short, or blank input, fails even with a region.
        /// </summary>
        [Theory]
        [InlineData("+49 30 12345678", "", true)]
        [InlineData(" 0049 30 12345678 ", "", true)]
        [InlineData("030 12345678", "", false)]
        [InlineData("030 12345678", "DE", true)]
        [InlineData("+49 30", "", false)]
        [InlineData(" ", "DE", false)]
        public void APhoneNumberIsValidInInternationalFormOrForTheGivenRegion(string number, string region, bool valid)
            => Assert.Equal(valid, new PhoneNumberValidator().Validate(number, region));
    }
}
