namespace Common.Contract.Validator
{
    public interface IPhoneNumberValidator : IValidator<string>
    {
        /// <summary>
        /// Validates the number for the region given by <paramref name="countryCode"/>.
        /// </summary>
        bool Validate(string number, string countryCode);
    }
}
