/*
 * Turns an external data capture template into one extractor that reads decoded QR code text into
 * a string dictionary. For each QR code extraction configuration, the attributes' content
 * extraction method and the shape of its output select one of three injected factory delegates.
 * Each delegate receives a field reference mapping built by the base class's
 * ToFieldReferencesMapping. The child extractors are collected in template order into an
 * aggregator composite. A configuration that fits no supported combination throws, so the caller
 * gets either an extractor for every configuration or an exception.
 */
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Business.Contract.Model.ExternalDataCapture.Output;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Implementation.Presentation.Factory.DataExtractor.ExternalDataCapture
{
    /// <summary>
    /// Builds one composite extractor for a QR code template, with one child extractor per QR code
    /// extraction configuration in template order. The raw input is the decoded QR text.
    /// </summary>
    public class QRCodeExternalDataCaptureDataExtractorFactory : BaseExternalDataCaptureDataExtractorFactory
    {
        /// <summary>
        /// The separator argument comes first and the index map second, matching how the Array
        /// branch below calls it.
        /// </summary>
        private readonly Func<string, IDictionary<int, string[]>, ArrayFieldVersionReferenceAndValueDataExtractor> _arrayFieldVersionReferenceAndValueDataExtractorFactory;
        /// <summary>
        /// JSON object and query string extractors both take a key-based map in which one source
        /// key can feed several field version references.
        /// </summary>
        private readonly Func<IDictionary<string, string[]>, JsonObjectFieldVersionReferenceAndValueDataExtractor> _jsonObjectFieldVersionReferenceAndValueDataExtractor;
        private readonly Func<IDictionary<string, string[]>, QueryStringFieldVersionReferenceAndValueDataExtractor> _queryStringFieldVersionReferenceAndValueDataExtractor;

        /// <summary>
        /// Each delegate is checked with AssertNotNull before any field is assigned.
        /// </summary>
        public QRCodeExternalDataCaptureDataExtractorFactory(Func<string, IDictionary<int, string[]>, ArrayFieldVersionReferenceAndValueDataExtractor> arrayFieldVersionReferenceAndValueDataExtractorFactory,
            Func<IDictionary<string, string[]>, JsonObjectFieldVersionReferenceAndValueDataExtractor> jsonObjectFieldVersionReferenceAndValueDataExtractor,
            Func<IDictionary<string, string[]>, QueryStringFieldVersionReferenceAndValueDataExtractor> queryStringFieldVersionReferenceAndValueDataExtractor)
        {
            arrayFieldVersionReferenceAndValueDataExtractorFactory.AssertNotNull(nameof(arrayFieldVersionReferenceAndValueDataExtractorFactory));
            jsonObjectFieldVersionReferenceAndValueDataExtractor.AssertNotNull(nameof(jsonObjectFieldVersionReferenceAndValueDataExtractor));
            queryStringFieldVersionReferenceAndValueDataExtractor.AssertNotNull(nameof(queryStringFieldVersionReferenceAndValueDataExtractor));

            _arrayFieldVersionReferenceAndValueDataExtractorFactory = arrayFieldVersionReferenceAndValueDataExtractorFactory;
            _jsonObjectFieldVersionReferenceAndValueDataExtractor = jsonObjectFieldVersionReferenceAndValueDataExtractor;
            _queryStringFieldVersionReferenceAndValueDataExtractor = queryStringFieldVersionReferenceAndValueDataExtractor;
        }

        /// <summary>
        /// Template is the only precondition; its SourceType is never read, so any template with QR
        /// code configurations is accepted.
        /// </summary>
        public IDataExtractor<string, IDictionary<string, string>> CreateDataExtractorFromQRCodeExternalDataCapture(IExternalDataCaptureTemplate template)
        {
            template.AssertNotNull(nameof(template));

            var dataExtractors = new List<IDataExtractor<string, IDictionary<string, string>>>();
            // Unlike the NFC factory, there is no source type check here; configurations of other
            // kinds are simply filtered out, and a template without any gives an empty composite.
            foreach (var extractionConfiguration in template
                .ExtractionConfigurations
                .Where(c => c is IQRCodeExtractionConfiguration)
                .Cast<IQRCodeExtractionConfiguration>()
                .ToList())
            {
                // Stays null for a non-Content extraction type, attributes that are not QR code
                // content attributes, an unrecognised extraction method, or an output of the wrong
                // shape.
                IDataExtractor<string, IDictionary<string, string>> extractor = null;

                // For QR Code, Only Content attributes is supported
                if (extractionConfiguration.ExtractionType == QRCodeExtractionType.Content)
                {
                    // The as cast yields null instead of throwing, so attributes of another kind
                    // fall through to the null check below and raise the template error there.
                    var qrCodeContentConfigurationAttributes = extractionConfiguration.Attributes as IQRCodeContentConfigurationAttributes;
                    if (qrCodeContentConfigurationAttributes != null)
                    {
                        // Index-based extraction needs both array attributes, which supply the
                        // separator, and index-based output. JSON object and query string
                        // extraction need key-based output.
                        if (qrCodeContentConfigurationAttributes.ContentExtractionMethod == QRCodeContentExtractionMethod.Array)
                        {
                            // Example: method Array with plain content attributes that lack
                            // IArrayQRCodeContentConfigurationAttributes fails this test even when
                            // the output is index-based, so the extractor stays null and the
                            // template is rejected.
                            if (qrCodeContentConfigurationAttributes is IArrayQRCodeContentConfigurationAttributes qrCodeContentArrayConfigurationAttributes
                                && extractionConfiguration.Output is IIndexBasedOutput indexBasedOutput)
                            {
                                // Gives a map from position in the separated text to the field
                                // version references that position fills, as an int to string[]
                                // dictionary.
                                var indexBasedFieldVersionReferenceMapping = ToFieldReferencesMapping(indexBasedOutput);
                                extractor = _arrayFieldVersionReferenceAndValueDataExtractorFactory(qrCodeContentArrayConfigurationAttributes.Separator, indexBasedFieldVersionReferenceMapping);
                            }
                        }
                        else if (qrCodeContentConfigurationAttributes.ContentExtractionMethod == QRCodeContentExtractionMethod.JsonObject)
                        {
                            if (extractionConfiguration.Output is IKeyBasedOutput keyBasedOutput)
                            {
                                // Same key-to-references mapping as the query string branch; only
                                // the delegate differs, so the extraction method alone decides how
                                // keys are read from the text.
                                var keyBasedFieldVersionReferenceMapping = ToFieldReferencesMapping(keyBasedOutput);
                                extractor = _jsonObjectFieldVersionReferenceAndValueDataExtractor(keyBasedFieldVersionReferenceMapping);
                            }
                        }
                        else if (qrCodeContentConfigurationAttributes.ContentExtractionMethod == QRCodeContentExtractionMethod.QueryString)
                        {
                            if (extractionConfiguration.Output is IKeyBasedOutput keyBasedOutput)
                            {
                                var keyBasedFieldVersionReferenceMapping = ToFieldReferencesMapping(keyBasedOutput);
                                // A JsonObject or QueryString method paired with index-based or
                                // direct output skips this call and leaves the extractor null.
                                extractor = _queryStringFieldVersionReferenceAndValueDataExtractor(keyBasedFieldVersionReferenceMapping);
                            }
                        }
                    }
                }

                // Any configuration that cannot be mapped to an extractor aborts the whole
                // template.
                if (extractor == null)
                {
                    // The message carries only the template Id and the extraction type, so a
                    // Content configuration that failed on its method or output shape reports the
                    // same text either way.
                    throw new Exception($"Cannot create a data extractor for template [Id, {template?.Id}, ExtractionType: {extractionConfiguration.ExtractionType}]");
                }

                // Added in the order the configurations appear in the template.
                dataExtractors.Add(extractor);
            }

            // The composite can extract when any child can, and is a perfect match only when all
            // children are.
            return new ExternalDataCaptureAggregatorCompositeDataExtractor<string>(dataExtractors, MatchingStrategy.Any, MatchingStrategy.All);
        }
    }
}
