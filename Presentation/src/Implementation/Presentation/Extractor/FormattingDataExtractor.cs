/*
 * Adapts a formatter into an extractor. Every input counts as extractable and as a perfect match,
 * and Extract returns the formatter's output. In a first-match composite, this extractor is
 * therefore selected as soon as it is reached.
 */
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Extractor
{
    public class FormattingDataExtractor<TInput> : IDataExtractor<TInput, string>
    {
        private readonly IFormatter<TInput> _formatter;

        public FormattingDataExtractor(IFormatter<TInput> formatter)
        {
            formatter.AssertNotNull(nameof(formatter));

            _formatter = formatter;
        }

        public bool CanExtract(TInput rawData)
        {
            return true;
        }

        public string Extract(TInput rawData)
        {
            return _formatter.Format(rawData);
        }

        public bool IsPerfectMatch(TInput rawData)
        {
            return true;
        }
    }
}
