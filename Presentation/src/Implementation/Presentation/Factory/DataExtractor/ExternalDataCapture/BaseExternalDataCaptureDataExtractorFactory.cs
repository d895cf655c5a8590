/*
 * Gives derived factories a helper that turns an output's key/value reference pairs into a lookup
 * from each key to all of that key's values.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.ExternalDataCapture.Output;

namespace Presentation.Implementation.Presentation.Factory.DataExtractor.ExternalDataCapture
{
    public abstract class BaseExternalDataCaptureDataExtractorFactory
    {
        protected IDictionary<TKey, string[]> ToFieldReferencesMapping<TKey>(
            IOutput<KeyValuePair<TKey, string>> keyBasedOutput)
        {
            // Grouping keeps the input order, so pairs (A,"x"), (B,"y"), (A,"z") become
            // A→["x","z"] and B→["y"].
            return keyBasedOutput.FieldVersionReferenceMapping.GroupBy(x => x.Key).ToDictionary(x => x.Key,
                x => x.Select(kvp => kvp.Value).ToArray());
        }
    }
}
