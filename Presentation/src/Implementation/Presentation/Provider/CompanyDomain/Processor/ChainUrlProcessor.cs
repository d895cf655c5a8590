/*
 * Composes URL processors into a pipeline, feeding each one's output into the next in enumeration
 * order.
 */
using System.Collections.Generic;
using Common.Extension;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor
{
	public class ChainUrlProcessor : IUrlProcessor
    {
        private readonly IEnumerable<IUrlProcessor> _processors;

        public ChainUrlProcessor(IEnumerable<IUrlProcessor> processors)
        {
            processors.AssertNotNull(nameof(processors));
            _processors = processors;
        }

        public string Process(string url)
        {
            var urlToProcess = url;
            
            // An empty sequence returns the input unchanged. With formats "{0}/api" then "v1/{0}",
            // "abc" becomes "abc/api" and then "v1/abc/api".
            foreach (var processor in _processors)
            {
                urlToProcess = processor.Process(urlToProcess);
            }
            
            return urlToProcess;
        }
    }
}
