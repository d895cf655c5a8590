namespace Data.RealmDatabase.Model.ExternalDataCapture
{
    /// <summary>
    /// How the data of an item template is captured from an outside source (a QR code, an NFC tag).
    /// </summary>
    public interface IRealmExternalDataCaptureTemplate : IRealmEntity
    {
        string Title { get; }

        string SourceType { get; }

        string ExtractionConfigurations { get; }
    }
}
