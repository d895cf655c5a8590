namespace Presentation.Resources.i18n {
    public partial class Strings {

        public static string ProjectSynchronizationCancellingMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationCancellingMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepDownloadSizeMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepDownloadSizeMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepDownloadSpeedMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepDownloadSpeedMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepProcessedChunkCountMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepProcessedChunkCountMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepProcessedChunkCountOverTotalMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepProcessedChunkCountOverTotalMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepProcessedRawDataSizeMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepProcessedRawDataSizeMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataDownloadStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataDownloadStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataUploadStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataUploadStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationDataUploadStepUploadSpeedMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationDataUploadStepUploadSpeedMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedCorrelationIdMessageComplement {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedCorrelationIdMessageComplement", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedDiskFullErrorMessageComplement {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedDiskFullErrorMessageComplement", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedDiskFullErrorTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedDiskFullErrorTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedFailedToProcessSyncRequestErrorMessageComplement {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedFailedToProcessSyncRequestErrorMessageComplement", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedNetworkingErrorMessageComplement {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedNetworkingErrorMessageComplement", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedNetworkingErrorTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedNetworkingErrorTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedNoInternetMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedNoInternetMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFailedServerFailedToProcessSyncRequestErrorTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFailedServerFailedToProcessSyncRequestErrorTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationFinalizationStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationFinalizationStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationInitializationStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationInitializationStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationInProgressMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationInProgressMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationModeOfflineModeOptionMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationModeOfflineModeOptionMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationModeOfflineModeOptionTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationModeOfflineModeOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationModeOnlineModeOptionMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationModeOnlineModeOptionMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationModeOnlineModeOptionTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationModeOnlineModeOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationModePickerTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationModePickerTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationOnlineModeOptionsPickerTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationOnlineModeOptionsPickerTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationResourceDownloadProcessedResourceCountMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationResourceDownloadProcessedResourceCountMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationResourceDownloadStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationResourceDownloadStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationResourceUploadStepTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationResourceUploadStepTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationStepCompletedInMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationStepCompletedInMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationStepElapsedTimeMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationStepElapsedTimeMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationSynchronizationProgressReportingTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationSynchronizationProgressReportingTitle", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationSynchronizationSuccessMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationSynchronizationSuccessMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationSynchronizationSuccessWithMinorErrorDialogMessage {
            get {
                return ResourceManager.GetString("ProjectSynchronizationSynchronizationSuccessWithMinorErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string ProjectSynchronizationSynchronizationSuccessWithMinorErrorDialogTitle {
            get {
                return ResourceManager.GetString("ProjectSynchronizationSynchronizationSuccessWithMinorErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string PushNotificationChannelName {
            get {
                return ResourceManager.GetString("PushNotificationChannelName", resourceCulture);
            }
        }
        
        public static string QRCodeSearchServiceDescriptionMessage {
            get {
                return ResourceManager.GetString("QRCodeSearchServiceDescriptionMessage", resourceCulture);
            }
        }
        
        public static string QRCodeSearchServiceNoItemFound {
            get {
                return ResourceManager.GetString("QRCodeSearchServiceNoItemFound", resourceCulture);
            }
        }
        
        public static string QRCodeSearchServiceSubcategoryPickerTitle {
            get {
                return ResourceManager.GetString("QRCodeSearchServiceSubcategoryPickerTitle", resourceCulture);
            }
        }
        
        public static string RecordDateLabelCreatedDateMessageFormat {
            get {
                return ResourceManager.GetString("RecordDateLabelCreatedDateMessageFormat", resourceCulture);
            }
        }
        
        public static string RecordDateLabelReceivedDateMessageFormat {
            get {
                return ResourceManager.GetString("RecordDateLabelReceivedDateMessageFormat", resourceCulture);
            }
        }
        
        public static string RemainingTimeFormat {
            get {
                return ResourceManager.GetString("RemainingTimeFormat", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustryHandoverUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustryHandoverUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustryHealthAndSafetyUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustryHealthAndSafetyUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustryQualityAssuranceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustryQualityAssuranceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustrySiteDiaryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustrySiteDiaryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustryTestAndCommissioningUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustryTestAndCommissioningUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoConstructionIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoConstructionIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoCountryPickerTitle {
            get {
                return ResourceManager.GetString("RequestForDemoCountryPickerTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFacilityManagementIndustryAssetManagementUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFacilityManagementIndustryAssetManagementUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFacilityManagementIndustryDocumentRegistryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFacilityManagementIndustryDocumentRegistryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFacilityManagementIndustryMaintenanceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFacilityManagementIndustryMaintenanceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFacilityManagementIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFacilityManagementIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputCompanyNamePlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputCompanyNamePlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputCompanyNameTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputCompanyNameTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputCountryPlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputCountryPlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputCountryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputCountryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputEmailAddressPlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputEmailAddressPlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputEmailAddressTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputEmailAddressTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputIndustryPlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputIndustryPlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputIndustryUseCasesHeaderTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputIndustryUseCasesHeaderTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputInvalidCompanyNameErrorMessage {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputInvalidCompanyNameErrorMessage", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputInvalidEmailAddressErrorMessage {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputInvalidEmailAddressErrorMessage", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputInvalidNameErrorMessage {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputInvalidNameErrorMessage", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputInvalidPhoneNumberErrorMessage {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputInvalidPhoneNumberErrorMessage", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputNamePlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputNamePlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputNameTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputNameTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputPhoneNumberPlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputPhoneNumberPlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputPhoneNumberTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputPhoneNumberTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputSubmitButtonTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputSubmitButtonTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputUseCasesPlaceHolder {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputUseCasesPlaceHolder", resourceCulture);
            }
        }
        
        public static string RequestForDemoFormInputUseCasesTitle {
            get {
                return ResourceManager.GetString("RequestForDemoFormInputUseCasesTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoIndustryPickerTitle {
            get {
                return ResourceManager.GetString("RequestForDemoIndustryPickerTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustryHandoverUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustryHandoverUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustryHealthAndSafetyUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustryHealthAndSafetyUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustryQualityAssuranceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustryQualityAssuranceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustrySiteDiaryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustrySiteDiaryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustryTestAndCommissioningUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustryTestAndCommissioningUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoInfrastructureIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoInfrastructureIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryDocumentRegistryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryDocumentRegistryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryEquipmentAndMaterialRegistryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryEquipmentAndMaterialRegistryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryGMPUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryGMPUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryHealthAndSafetyUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryHealthAndSafetyUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryMaintenanceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryMaintenanceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryQualityAssuranceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryQualityAssuranceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoManufacturingIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoManufacturingIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustryHandoverUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustryHandoverUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustryHealthAndSafetyUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustryHealthAndSafetyUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustryQualityAssuranceUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustryQualityAssuranceUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustrySiteDiaryUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustrySiteDiaryUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustryTestAndCommissioningUseCaseTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustryTestAndCommissioningUseCaseTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoShipbuildingIndustryTitle {
            get {
                return ResourceManager.GetString("RequestForDemoShipbuildingIndustryTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoUseCasesPickerTitle {
            get {
                return ResourceManager.GetString("RequestForDemoUseCasesPickerTitle", resourceCulture);
            }
        }
        
        public static string RequestForDemoViewTitle {
            get {
                return ResourceManager.GetString("RequestForDemoViewTitle", resourceCulture);
            }
        }
        
        public static string SearchBarPlaceHolder {
            get {
                return ResourceManager.GetString("SearchBarPlaceHolder", resourceCulture);
            }
        }
        
        public static string SettingsCameraSectionSavePhotoToAlbumLabelTitle {
            get {
                return ResourceManager.GetString("SettingsCameraSectionSavePhotoToAlbumLabelTitle", resourceCulture);
            }
        }
        
        public static string SettingsCameraSectionSaveVideoToAlbumLabelTitle {
            get {
                return ResourceManager.GetString("SettingsCameraSectionSaveVideoToAlbumLabelTitle", resourceCulture);
            }
        }
        
        public static string SettingsCameraSectionSectionTitle {
            get {
                return ResourceManager.GetString("SettingsCameraSectionSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsCameraSectionUseInAppCameraServiceLabelTitle {
            get {
                return ResourceManager.GetString("SettingsCameraSectionUseInAppCameraServiceLabelTitle", resourceCulture);
            }
        }
        
        public static string SettingsCompanyURLSectionTitle {
            get {
                return ResourceManager.GetString("SettingsCompanyURLSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageDownsamplingSectionTitle {
            get {
                return ResourceManager.GetString("SettingsDrawingImageDownsamplingSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageQualityCustomSizeFormatedMessage {
            get {
                return ResourceManager.GetString("SettingsDrawingImageQualityCustomSizeFormatedMessage", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageQualityCustomTitle {
            get {
                return ResourceManager.GetString("SettingsDrawingImageQualityCustomTitle", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageQualityHighTitle {
            get {
                return ResourceManager.GetString("SettingsDrawingImageQualityHighTitle", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageQualityLowTitle {
            get {
                return ResourceManager.GetString("SettingsDrawingImageQualityLowTitle", resourceCulture);
            }
        }
        
        public static string SettingsDrawingImageQualityMediumTitle {
            get {
                return ResourceManager.GetString("SettingsDrawingImageQualityMediumTitle", resourceCulture);
            }
        }
        
        public static string SettingsItemDetailSectionAutoLoadPlanViewerControlLabelTitle {
            get {
                return ResourceManager.GetString("SettingsItemDetailSectionAutoLoadPlanViewerControlLabelTitle", resourceCulture);
            }
        }
        
        public static string SettingsItemDetailSectionTitle {
            get {
                return ResourceManager.GetString("SettingsItemDetailSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsMiscellaneousSectionTitle {
            get {
                return ResourceManager.GetString("SettingsMiscellaneousSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsNFCRawTagSerializationMessage {
            get {
                return ResourceManager.GetString("SettingsNFCRawTagSerializationMessage", resourceCulture);
            }
        }
        
        public static string SettingsNFCSectionTitle {
            get {
                return ResourceManager.GetString("SettingsNFCSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsProjectSynchronizationOptionsProjectSynchronizationModeBaseOnlineModeMessage {
            get {
                return ResourceManager.GetString("SettingsProjectSynchronizationOptionsProjectSynchronizationModeBaseOnlineModeMessage", resourceCulture);
            }
        }
        
        public static string SettingsProjectSynchronizationOptionsProjectSynchronizationModeFullOnlineModeMessage {
            get {
                return ResourceManager.GetString("SettingsProjectSynchronizationOptionsProjectSynchronizationModeFullOnlineModeMessage", resourceCulture);
            }
        }
        
        public static string SettingsProjectSynchronizationOptionsProjectSynchronizationModeOfflineModeMessage {
            get {
                return ResourceManager.GetString("SettingsProjectSynchronizationOptionsProjectSynchronizationModeOfflineModeMessage", resourceCulture);
            }
        }
        
        public static string SettingsProjectSynchronizationOptionsSectionTitle {
            get {
                return ResourceManager.GetString("SettingsProjectSynchronizationOptionsSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsSavedToastMessage {
            get {
                return ResourceManager.GetString("SettingsSavedToastMessage", resourceCulture);
            }
        }
        
        public static string SettingsUseDrawingImageDownsamplingMessage {
            get {
                return ResourceManager.GetString("SettingsUseDrawingImageDownsamplingMessage", resourceCulture);
            }
        }
        
        public static string SettingsViewTitle {
            get {
                return ResourceManager.GetString("SettingsViewTitle", resourceCulture);
            }
        }
        
        public static string SizeFormatterInPixel {
            get {
                return ResourceManager.GetString("SizeFormatterInPixel", resourceCulture);
            }
        }
        
        public static string StatusLabelLoading {
            get {
                return ResourceManager.GetString("StatusLabelLoading", resourceCulture);
            }
        }
        
        public static string SynchronizationInterruptedProjectNeedRestoreDialogMessage {
            get {
                return ResourceManager.GetString("SynchronizationInterruptedProjectNeedRestoreDialogMessage", resourceCulture);
            }
        }
        
        public static string SynchronizationInterruptedProjectNeedRestoreDialogTitle {
            get {
                return ResourceManager.GetString("SynchronizationInterruptedProjectNeedRestoreDialogTitle", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobCommit {
            get {
                return ResourceManager.GetString("SynchronizationSubjobCommit", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobCreateBackup {
            get {
                return ResourceManager.GetString("SynchronizationSubjobCreateBackup", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobDownloadData {
            get {
                return ResourceManager.GetString("SynchronizationSubjobDownloadData", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobDownloadResource {
            get {
                return ResourceManager.GetString("SynchronizationSubjobDownloadResource", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobExtractResource {
            get {
                return ResourceManager.GetString("SynchronizationSubjobExtractResource", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobInitialization {
            get {
                return ResourceManager.GetString("SynchronizationSubjobInitialization", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobRestore {
            get {
                return ResourceManager.GetString("SynchronizationSubjobRestore", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobUpdateLocalDatabase {
            get {
                return ResourceManager.GetString("SynchronizationSubjobUpdateLocalDatabase", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobUploadData {
            get {
                return ResourceManager.GetString("SynchronizationSubjobUploadData", resourceCulture);
            }
        }
        
        public static string SynchronizationSubjobUploadResource {
            get {
                return ResourceManager.GetString("SynchronizationSubjobUploadResource", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectByTeamProfileOptionTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectByTeamProfileOptionTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectByTeamProfileTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectByTeamProfileTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectByUserOptionTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectByUserOptionTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectByUserTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectByUserTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectTeamOptionTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectTeamOptionTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerSelectionModeSelectTeamTitle {
            get {
                return ResourceManager.GetString("TeamPickerSelectionModeSelectTeamTitle", resourceCulture);
            }
        }
        
        public static string TeamPickerTitle {
            get {
                return ResourceManager.GetString("TeamPickerTitle", resourceCulture);
            }
        }
        
        public static string TimeUnitDay {
            get {
                return ResourceManager.GetString("TimeUnitDay", resourceCulture);
            }
        }
        
        public static string TimeUnitHour {
            get {
                return ResourceManager.GetString("TimeUnitHour", resourceCulture);
            }
        }
        
        public static string TimeUnitMinute {
            get {
                return ResourceManager.GetString("TimeUnitMinute", resourceCulture);
            }
        }
        
        public static string TimeUnitSecond {
            get {
                return ResourceManager.GetString("TimeUnitSecond", resourceCulture);
            }
        }
        
        public static string UIStylePickerDarkThemeOptionTitle {
            get {
                return ResourceManager.GetString("UIStylePickerDarkThemeOptionTitle", resourceCulture);
            }
        }
        
        public static string UIStylePickerLightThemeOptionTitle {
            get {
                return ResourceManager.GetString("UIStylePickerLightThemeOptionTitle", resourceCulture);
            }
        }
        
        public static string UIStylePickerSystemThemeOptionTitle {
            get {
                return ResourceManager.GetString("UIStylePickerSystemThemeOptionTitle", resourceCulture);
            }
        }
        
        public static string UIStylePickerTitle {
            get {
                return ResourceManager.GetString("UIStylePickerTitle", resourceCulture);
            }
        }
        
        public static string UnifiedSearchAddFitlerButtonTitle {
            get {
                return ResourceManager.GetString("UnifiedSearchAddFitlerButtonTitle", resourceCulture);
            }
        }
        
        public static string UnifiedSearchDateFilterFromMessageFormat {
            get {
                return ResourceManager.GetString("UnifiedSearchDateFilterFromMessageFormat", resourceCulture);
            }
        }
        
        public static string UnifiedSearchDateFilterFromTitle {
            get {
                return ResourceManager.GetString("UnifiedSearchDateFilterFromTitle", resourceCulture);
            }
        }
    }
}
