/*
 * Builds a URL by putting the input in place of {0} in a fixed format string.
 */
using Common.Extension;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor
{
    public class FormattingUrlProcessor : IUrlProcessor
    {
        private readonly string _format;

        public FormattingUrlProcessor(string format)
        {
            format.AssertNotNull(nameof(format));
            
            _format = format;
        }
        
        public string Process(string url)
        {
            // Literal braces must be doubled, and a placeholder such as {1} throws
            // FormatException.
            return string.Format(_format, url);
        }
    }
}
