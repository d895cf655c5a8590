/*
 * Turns an external data capture template for an NFC tag source into one composite extractor that
 * maps a tag to a string dictionary. Each NFC extraction configuration in the template is routed
 * by extraction type, and for content extraction by method, to one of four injected factory
 * delegates. Those delegates receive the output's field mappings plus any method-specific
 * attributes. Configurations of other kinds are skipped, but an NFC configuration whose output or
 * attribute types don't fit its case aborts the whole build with an exception. The resulting
 * extractors are combined in template order.
 */
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Business.Contract.Model.ExternalDataCapture.Output;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Implementation.Presentation.Factory.DataExtractor.ExternalDataCapture
{
    public class NFCTagExternalDataCaptureDataExtractorFactory : BaseExternalDataCaptureDataExtractorFactory
    {
        /// <summary>
        /// The four injected delegates are the only means this class has of building concrete
        /// extractors, one for each supported extraction case.
        /// </summary>
        private readonly Func<IDictionary<string, string[]>, NFCTagPropertyDataExtractor> _nfcTagPropertyDataExtractorFactory;
        private readonly Func<IDictionary<int, string[]>, NFCTagRecordIndexContentDataExtractor> _nfcTagRecordIndexContentDataExtractor;
        private readonly Func<IEnumerable<string>, string, NFCTagRecordConcatenateContentDataExtractor> _nfcTagRecordConcatenateContentDataExtractor;
        private readonly Func<IEnumerable<string>, MemoryDumpSerializationMethod, NFCTagMemoryDumpContentDataExtractor> _nfcTagMemoryDumpContentDataExtractor;

        public NFCTagExternalDataCaptureDataExtractorFactory(Func<IDictionary<string, string[]>, NFCTagPropertyDataExtractor> nfcTagPropertyDataExtractorFactory,
            Func<IDictionary<int, string[]>, NFCTagRecordIndexContentDataExtractor> nfcTagRecordIndexContentDataExtractor,
            Func<IEnumerable<string>, string, NFCTagRecordConcatenateContentDataExtractor> nfcTagRecordConcatenateContentDataExtractor,
            Func<IEnumerable<string>, MemoryDumpSerializationMethod, NFCTagMemoryDumpContentDataExtractor> nfcTagMemoryDumpContentDataExtractor)
        {
            nfcTagPropertyDataExtractorFactory.AssertNotNull(nameof(nfcTagPropertyDataExtractorFactory));
            nfcTagRecordIndexContentDataExtractor.AssertNotNull(nameof(nfcTagRecordIndexContentDataExtractor));
            nfcTagRecordConcatenateContentDataExtractor.AssertNotNull(nameof(nfcTagRecordConcatenateContentDataExtractor));
            nfcTagMemoryDumpContentDataExtractor.AssertNotNull(nameof(nfcTagMemoryDumpContentDataExtractor));

            _nfcTagPropertyDataExtractorFactory = nfcTagPropertyDataExtractorFactory;
            _nfcTagRecordIndexContentDataExtractor = nfcTagRecordIndexContentDataExtractor;
            _nfcTagRecordConcatenateContentDataExtractor = nfcTagRecordConcatenateContentDataExtractor;
            _nfcTagMemoryDumpContentDataExtractor = nfcTagMemoryDumpContentDataExtractor;
        }

        public IDataExtractor<global::ApplicationService.Contract.Media.NFC.INFCTag, IDictionary<string, string>> CreateDataExtractorFromNFCTagExternalDataCapture(IExternalDataCaptureTemplate template)
        {
            template.AssertNotNull(nameof(template));

            // Only templates whose source is an NFC tag are accepted; any other source type throws
            // before any extractor is built.
            if (template.SourceType != SourceType.NFCTag)
            {
                throw new Exception("The provided data capture template isn't compatible for NFC tag source");
            }

            var dataExtractors = new List<IDataExtractor<global::ApplicationService.Contract.Media.NFC.INFCTag, IDictionary<string, string>>>();
            // Configurations that don't implement the NFC configuration interface are ignored
            // without error, and the filtered list is materialized before the loop starts.
            foreach (var extractionConfiguration in template
                .ExtractionConfigurations
                .Where(c => c is INFCTagExtractionConfiguration)
                .Cast<INFCTagExtractionConfiguration>()
                .ToList())
            {
                // Stays null when no case applies, for example an unknown extraction type or a
                // Property configuration whose output isn't key based, which leads to the
                // exception after the branches.
                IDataExtractor<global::ApplicationService.Contract.Media.NFC.INFCTag, IDictionary<string, string>> extractor = null;

                if (extractionConfiguration.ExtractionType == NFCTagExtractionType.Property)
                {
                    var keyBasedOutput = extractionConfiguration.Output as IKeyBasedOutput;
                    if (keyBasedOutput != null)
                    {
                        // Property extraction requires key-based output, converted here into a map
                        // from string keys to string arrays for the property extractor.
                        var fieldVersionReferenceToNFCTagPropertyNamesMap = ToFieldReferencesMapping(keyBasedOutput);
                        extractor = _nfcTagPropertyDataExtractorFactory(fieldVersionReferenceToNFCTagPropertyNamesMap);
                    }
                }
                else if (extractionConfiguration.ExtractionType == NFCTagExtractionType.Content)
                {
                    // Content extraction requires NFC content attributes; without them no method
                    // is checked and the extractor stays null.
                    var nfcTagContentConfigurationAttributes = extractionConfiguration.Attributes as INFCTagContentConfigurationAttributes;
                    if (nfcTagContentConfigurationAttributes != null)
                    {
                        if (nfcTagContentConfigurationAttributes.ContentExtractionMethod == NFCTagContentExtractionMethod.RecordIndex)
                        {
                            // Record-index extraction requires index-based output, whose mapping
                            // is keyed by integer record index.
                            if (extractionConfiguration.Output is IIndexBasedOutput indexBasedOutput)
                            {
                                var nfcTagRecordIndexToNFCTagFieldVersionReferenceMap = ToFieldReferencesMapping(indexBasedOutput);
                                extractor = _nfcTagRecordIndexContentDataExtractor(nfcTagRecordIndexToNFCTagFieldVersionReferenceMap);
                            }
                        }
                        else if (nfcTagContentConfigurationAttributes.ContentExtractionMethod == NFCTagContentExtractionMethod.RecordConcatenate)
                        {
                            // Record concatenation needs both direct output and the
                            // concatenate-specific attributes; the latter supply the separator
                            // passed with the field mappings.
                            if (extractionConfiguration.Output is IDirectOutput ouput
                                && nfcTagContentConfigurationAttributes is INFCTagRecordConcatenateConfigurationAttributes recordConcatenateRrributes)
                            {
                                extractor = _nfcTagRecordConcatenateContentDataExtractor(ouput.FieldVersionReferenceMapping, recordConcatenateRrributes.Separator);
                            }
                        }
                        else if (nfcTagContentConfigurationAttributes.ContentExtractionMethod == NFCTagContentExtractionMethod.MemoryDump)
                        {
                            // A memory dump needs direct output plus memory-dump attributes, whose
                            // serialization method is passed along with the field mappings.
                            if (extractionConfiguration.Output is IDirectOutput ouput
                                && nfcTagContentConfigurationAttributes is INFCTagMemoryDumpConfigurationAttributes memoryDumpConfigurationAttributes)
                            {
                                extractor = _nfcTagMemoryDumpContentDataExtractor(ouput.FieldVersionReferenceMapping, memoryDumpConfigurationAttributes.SerializationMethod);
                            }
                        }
                    }
                }

                // One failing configuration aborts the build. For example, a Content configuration
                // using RecordIndex with direct output reaches this point and throws, even when
                // every other configuration is valid.
                if (extractor == null)
                {
                    throw new Exception($"Cannot create a data extractor for template [Id, {template?.Id}, ExtractionType: {extractionConfiguration.ExtractionType}]");
                }

                dataExtractors.Add(extractor);
            }

            // Passes Any and then All as the composite's two matching strategies. A template with
            // no NFC configurations still yields a composite, just with an empty extractor list.
            return new ExternalDataCaptureAggregatorCompositeDataExtractor<global::ApplicationService.Contract.Media.NFC.INFCTag>(dataExtractors, MatchingStrategy.Any, MatchingStrategy.All);
        }
    }
}
