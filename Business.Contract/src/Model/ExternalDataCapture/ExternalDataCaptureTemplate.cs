/*
 * Template for capturing data from QR codes or NFC tags. ExtractionConfigurations is typed by the
 * non-generic marker interface, so consumers test for the generic variant before reading its
 * attributes.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture
{
    public interface IExternalDataCaptureTemplate : IEntity
    {
        global::Business.Contract.Model.ExternalDataCapture.SourceType SourceType { get; }
        String Title { get; }
        global::System.Collections.Generic.IEnumerable<IExtractionConfiguration> ExtractionConfigurations { get; }
    }

    public enum SourceType
    {
        Unknown,

        QRCode,

        NFCTag
    }
}
