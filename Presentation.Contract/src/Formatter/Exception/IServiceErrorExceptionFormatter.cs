namespace Presentation.Contract.Formatter.Exception
{
    public interface IServiceErrorExceptionFormatter
    {
        /// <summary>
        /// Gives the text shown to the user for a failed server call.
        /// </summary>
        string Format(System.ServiceErrorException serviceErrorException);
    }
}
