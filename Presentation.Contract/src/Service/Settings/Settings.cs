/*
 * A flat settings snapshot combining the company URL with media, item detail, project
 * synchronization, drawing downsampling and NFC options. Its fields mirror the separate per-area
 * Settings structs.
 */
namespace Presentation.Contract.Service.Settings
{
    public struct Settings
    {
        public string CompanyURL { get; set; }
        public bool UseInAppCameraService { get; set; }
        public bool SavePhotoToAlbum { get; set; }
        public bool SaveVideoToAlbum { get; set; }
        public bool ItemDetailAutoLoadPlanViewerControl { get; set; }
        /// <summary>
        /// Nullable, so having no synchronization options can be told apart from having a set
        /// value.
        /// </summary>
        public global::Business.Contract.Service.Project.Synchronization.SynchronizationOptions? ProjectSynchronizationOptions { get; set; }
        public bool DownsampleDrawingImage { get; set; }
        public uint DrawingDownsampleImageTargetSize { get; set; }
        public bool IsNFCSupported { get; set; }
        public Media.NFC.Encoding NFCRawTagPayloadSerializationEncoding { get; set; }
    }
}
