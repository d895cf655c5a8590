namespace Presentation.Resources.i18n {
    public partial class Strings {
        
        public static string NFCTagSerializationEncodingUTF8 {
            get {
                return ResourceManager.GetString("NFCTagSerializationEncodingUTF8", resourceCulture);
            }
        }
        
        public static string OnboardingDemoButtonTitle {
            get {
                return ResourceManager.GetString("OnboardingDemoButtonTitle", resourceCulture);
            }
        }
        
        public static string OnboardingDocumentManagementFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingDocumentManagementFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingDocumentManagementFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingDocumentManagementFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingFormDigitisationFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingFormDigitisationFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingFormDigitisationFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingFormDigitisationFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingIssuePlottingFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingIssuePlottingFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingIssuePlottingFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingIssuePlottingFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingLoginButtonTitle {
            get {
                return ResourceManager.GetString("OnboardingLoginButtonTitle", resourceCulture);
            }
        }
        
        public static string OnboardingProgressMonitoringFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingProgressMonitoringFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingProgressMonitoringFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingProgressMonitoringFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingProjectSelectionFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingProjectSelectionFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingProjectSelectionFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingProjectSelectionFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingReportingFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingReportingFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingReportingFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingReportingFeatureTitle", resourceCulture);
            }
        }
        
        public static string OnboardingTeamConnectionFeatureDescription {
            get {
                return ResourceManager.GetString("OnboardingTeamConnectionFeatureDescription", resourceCulture);
            }
        }
        
        public static string OnboardingTeamConnectionFeatureTitle {
            get {
                return ResourceManager.GetString("OnboardingTeamConnectionFeatureTitle", resourceCulture);
            }
        }
        
        public static string PageIsLoading {
            get {
                return ResourceManager.GetString("PageIsLoading", resourceCulture);
            }
        }
        
        public static string ParticipatedProjectCannotOperateRevokedProjectDialogMessage {
            get {
                return ResourceManager.GetString("ParticipatedProjectCannotOperateRevokedProjectDialogMessage", resourceCulture);
            }
        }
        
        public static string ParticipatedProjectCannotOperateRevokedProjectDialogTitle {
            get {
                return ResourceManager.GetString("ParticipatedProjectCannotOperateRevokedProjectDialogTitle", resourceCulture);
            }
        }
        
        public static string ParticipatedProjectRevokedIndicationMessage {
            get {
                return ResourceManager.GetString("ParticipatedProjectRevokedIndicationMessage", resourceCulture);
            }
        }
        
        public static string ParticipatedProjectSynchronizationInterruptedIndicationMessage {
            get {
                return ResourceManager.GetString("ParticipatedProjectSynchronizationInterruptedIndicationMessage", resourceCulture);
            }
        }
        
        public static string PasscodeGeneratorPageTitle {
            get {
                return ResourceManager.GetString("PasscodeGeneratorPageTitle", resourceCulture);
            }
        }
        
        public static string PassFailNaFieldFail {
            get {
                return ResourceManager.GetString("PassFailNaFieldFail", resourceCulture);
            }
        }
        
        public static string PassFailNaFieldNa {
            get {
                return ResourceManager.GetString("PassFailNaFieldNa", resourceCulture);
            }
        }
        
        public static string PassFailNaFieldPass {
            get {
                return ResourceManager.GetString("PassFailNaFieldPass", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarAnnotationToolInkCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarAnnotationToolInkCategoryTitle", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarAnnotationToolMiscellaneousCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarAnnotationToolMiscellaneousCategoryTitle", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarAnnotationToolShapeCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarAnnotationToolShapeCategoryTitle", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarAnnotationToolTextCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarAnnotationToolTextCategoryTitle", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarLastUsedToolsCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarLastUsedToolsCategoryTitle", resourceCulture);
            }
        }
        
        public static string PdfEditorToolbarSuggestedToolsCategoryTitle {
            get {
                return ResourceManager.GetString("PdfEditorToolbarSuggestedToolsCategoryTitle", resourceCulture);
            }
        }
        
        public static string PermissionRequiredDialogTitle {
            get {
                return ResourceManager.GetString("PermissionRequiredDialogTitle", resourceCulture);
            }
        }
        
        public static string PermissionRequiredRedirectToAppSettingsDialogMessage {
            get {
                return ResourceManager.GetString("PermissionRequiredRedirectToAppSettingsDialogMessage", resourceCulture);
            }
        }
        
        public static string PickerClearButtonTitle {
            get {
                return ResourceManager.GetString("PickerClearButtonTitle", resourceCulture);
            }
        }
        
        public static string PickerCloseButtonTitle {
            get {
                return ResourceManager.GetString("PickerCloseButtonTitle", resourceCulture);
            }
        }
        
        public static string PickerSetButtonTitle {
            get {
                return ResourceManager.GetString("PickerSetButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationCreateActionTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationCreateActionTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationEditActionTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationEditActionTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationLocationExternalReferenceLabelTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationLocationExternalReferenceLabelTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationLocationExternalReferenceTextFieldPlaceHolder {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationLocationExternalReferenceTextFieldPlaceHolder", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationLocationTagsTextFieldPlaceHolder {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationLocationTagsTextFieldPlaceHolder", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationLocationTitleLabelTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationLocationTitleLabelTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddEditLocationLocationTitleTextFieldPlaceHolder {
            get {
                return ResourceManager.GetString("PlanViewerAddEditLocationLocationTitleTextFieldPlaceHolder", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemCancelButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddItemCancelButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemNoConfiguredSubcategoryInformativeMessage {
            get {
                return ResourceManager.GetString("PlanViewerAddItemNoConfiguredSubcategoryInformativeMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemNoLocationAvailableInformativeMessage {
            get {
                return ResourceManager.GetString("PlanViewerAddItemNoLocationAvailableInformativeMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemPermissionNotGrantedInformativeMessage {
            get {
                return ResourceManager.GetString("PlanViewerAddItemPermissionNotGrantedInformativeMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemPlaceButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddItemPlaceButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddItemSelectSubcategoryViewTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddItemSelectSubcategoryViewTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddLocationCancelButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddLocationCancelButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddLocationMenuItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddLocationMenuItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerAddLocationPlaceButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerAddLocationPlaceButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerControlIsLoadingMessage {
            get {
                return ResourceManager.GetString("PlanViewerControlIsLoadingMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerDeleteItemDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerDeleteItemDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerDeleteLocationDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerDeleteLocationDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerDeleteProcessDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerDeleteProcessDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerDrawingUnavailableErrorMessage {
            get {
                return ResourceManager.GetString("PlanViewerDrawingUnavailableErrorMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerEditIssueDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerEditIssueDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerEditLocationDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerEditLocationDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerEditProcessDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerEditProcessDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerFilterShowClosedItemMessage {
            get {
                return ResourceManager.GetString("PlanViewerFilterShowClosedItemMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerIssueFilteringCreatedByTabTitle {
            get {
                return ResourceManager.GetString("PlanViewerIssueFilteringCreatedByTabTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerIssueFilteringCreatedByTitle {
            get {
                return ResourceManager.GetString("PlanViewerIssueFilteringCreatedByTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerIssueFilteringTeamTabTitle {
            get {
                return ResourceManager.GetString("PlanViewerIssueFilteringTeamTabTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerIssueFilteringTeamTitle {
            get {
                return ResourceManager.GetString("PlanViewerIssueFilteringTeamTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendItemDrilldownTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendItemDrilldownTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendItemLocationTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendItemLocationTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendItemsMultipleCustomPositionedItemsTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendItemsMultipleCustomPositionedItemsTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendItemsMultipleLocationBasedPositionedItemsTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendItemsMultipleLocationBasedPositionedItemsTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendMultipleItemsSectionTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendMultipleItemsSectionTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendOtherSectionTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendOtherSectionTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLegendTitle {
            get {
                return ResourceManager.GetString("PlanViewerLegendTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLocationDetailMenuDeleteTitle {
            get {
                return ResourceManager.GetString("PlanViewerLocationDetailMenuDeleteTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLocationDetailMenuEditTitle {
            get {
                return ResourceManager.GetString("PlanViewerLocationDetailMenuEditTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLocationDetailViewTitle {
            get {
                return ResourceManager.GetString("PlanViewerLocationDetailViewTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerLocationFromInputMethodLocationNotFoundErrorMessage {
            get {
                return ResourceManager.GetString("PlanViewerLocationFromInputMethodLocationNotFoundErrorMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveItemCancelButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveItemCancelButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveItemDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveItemDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveItemPlaceButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveItemPlaceButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveLocationCancelButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveLocationCancelButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveLocationDialogItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveLocationDialogItemTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerMoveLocationPlaceButtonTitle {
            get {
                return ResourceManager.GetString("PlanViewerMoveLocationPlaceButtonTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerQuickAddItemDialogTitle {
            get {
                return ResourceManager.GetString("PlanViewerQuickAddItemDialogTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerQuickAddItemLocationFieldLabelTitle {
            get {
                return ResourceManager.GetString("PlanViewerQuickAddItemLocationFieldLabelTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerQuickAddItemProfileFieldLabelTitle {
            get {
                return ResourceManager.GetString("PlanViewerQuickAddItemProfileFieldLabelTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerRenderingExceptionErrorMessage {
            get {
                return ResourceManager.GetString("PlanViewerRenderingExceptionErrorMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerRenderingExceptionReloadActionTitle {
            get {
                return ResourceManager.GetString("PlanViewerRenderingExceptionReloadActionTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerSearchModeDrawingTitle {
            get {
                return ResourceManager.GetString("PlanViewerSearchModeDrawingTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerSearchModeLocationTitle {
            get {
                return ResourceManager.GetString("PlanViewerSearchModeLocationTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerSearchModeSearchDrawingPlaceholder {
            get {
                return ResourceManager.GetString("PlanViewerSearchModeSearchDrawingPlaceholder", resourceCulture);
            }
        }
        
        public static string PlanViewerSearchModeSearchLocationPlaceholder {
            get {
                return ResourceManager.GetString("PlanViewerSearchModeSearchLocationPlaceholder", resourceCulture);
            }
        }
        
        public static string PlanViewerSearchModeSelectModeTitle {
            get {
                return ResourceManager.GetString("PlanViewerSearchModeSelectModeTitle", resourceCulture);
            }
        }
        
        public static string PlanViewerSelectLocationMessage {
            get {
                return ResourceManager.GetString("PlanViewerSelectLocationMessage", resourceCulture);
            }
        }
        
        public static string PlanViewerShowLegendMenuItemTitle {
            get {
                return ResourceManager.GetString("PlanViewerShowLegendMenuItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogMessage {
            get {
                return ResourceManager.GetString("ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogMessage", resourceCulture);
            }
        }
        
        public static string ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogTitle {
            get {
                return ResourceManager.GetString("ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailOptionsMenuControlItemTitle {
            get {
                return ResourceManager.GetString("ProcessDetailOptionsMenuControlItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailOptionsMenuDeleteItemTitle {
            get {
                return ResourceManager.GetString("ProcessDetailOptionsMenuDeleteItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailOptionsMenuEditItemTitle {
            get {
                return ResourceManager.GetString("ProcessDetailOptionsMenuEditItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailOptionsMenuShareItemTitle {
            get {
                return ResourceManager.GetString("ProcessDetailOptionsMenuShareItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailOptionsMenuViewOnPlanViewerItemTitle {
            get {
                return ResourceManager.GetString("ProcessDetailOptionsMenuViewOnPlanViewerItemTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailViewCreatedByUserTitle {
            get {
                return ResourceManager.GetString("ProcessDetailViewCreatedByUserTitle", resourceCulture);
            }
        }
        
        public static string ProcessDetailViewInaccessibleFormsMessage {
            get {
                return ResourceManager.GetString("ProcessDetailViewInaccessibleFormsMessage", resourceCulture);
            }
        }
        
        public static string ProcessFinderIssueCountPluralFormMessage {
            get {
                return ResourceManager.GetString("ProcessFinderIssueCountPluralFormMessage", resourceCulture);
            }
        }
        
        public static string ProcessFinderIssueCountSingularFormMessage {
            get {
                return ResourceManager.GetString("ProcessFinderIssueCountSingularFormMessage", resourceCulture);
            }
        }
        
        public static string ProcessFinderNoSubcategoryViewTitle {
            get {
                return ResourceManager.GetString("ProcessFinderNoSubcategoryViewTitle", resourceCulture);
            }
        }
        
        public static string ProcessFinderShowProcessInPlanViewerTitle {
            get {
                return ResourceManager.GetString("ProcessFinderShowProcessInPlanViewerTitle", resourceCulture);
            }
        }
        
        public static string ProcessFinderWithSubcategoryResultCountMessage {
            get {
                return ResourceManager.GetString("ProcessFinderWithSubcategoryResultCountMessage", resourceCulture);
            }
        }
        
        public static string ProcessFinderWithSubcategoryViewTitle {
            get {
                return ResourceManager.GetString("ProcessFinderWithSubcategoryViewTitle", resourceCulture);
            }
        }
        
        public static string ProcessPickerPickAProcessTitle {
            get {
                return ResourceManager.GetString("ProcessPickerPickAProcessTitle", resourceCulture);
            }
        }
        
        public static string ProcessPickerResultPluralCountTitle {
            get {
                return ResourceManager.GetString("ProcessPickerResultPluralCountTitle", resourceCulture);
            }
        }
        
        public static string ProcessPickerResultSingularCountTitle {
            get {
                return ResourceManager.GetString("ProcessPickerResultSingularCountTitle", resourceCulture);
            }
        }
        
        public static string ProjectAdvancedSynchronizationActionTitle {
            get {
                return ResourceManager.GetString("ProjectAdvancedSynchronizationActionTitle", resourceCulture);
            }
        }
        
        public static string ProjectArchiverCannotOpenThisFileErrorMessage {
            get {
                return ResourceManager.GetString("ProjectArchiverCannotOpenThisFileErrorMessage", resourceCulture);
            }
        }
        
        public static string ProjectArchiverConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ProjectArchiverConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ProjectArchiverLoadingMessage {
            get {
                return ResourceManager.GetString("ProjectArchiverLoadingMessage", resourceCulture);
            }
        }
        
        public static string ProjectArchiverSuccessDialogMessage {
            get {
                return ResourceManager.GetString("ProjectArchiverSuccessDialogMessage", resourceCulture);
            }
        }
        
        public static string ProjectArchiverSuccessDialogShowFileButtonTitle {
            get {
                return ResourceManager.GetString("ProjectArchiverSuccessDialogShowFileButtonTitle", resourceCulture);
            }
        }
        
        public static string ProjectArchiverSuccessDialogTitle {
            get {
                return ResourceManager.GetString("ProjectArchiverSuccessDialogTitle", resourceCulture);
            }
        }
        
        public static string ProjectConsistencyCheckInconsistenciesDetectedMessage {
            get {
                return ResourceManager.GetString("ProjectConsistencyCheckInconsistenciesDetectedMessage", resourceCulture);
            }
        }
        
        public static string ProjectConsistencyCheckNoInconsistencyDetectedMessage {
            get {
                return ResourceManager.GetString("ProjectConsistencyCheckNoInconsistencyDetectedMessage", resourceCulture);
            }
        }
        
        public static string ProjectExportActionTitle {
            get {
                return ResourceManager.GetString("ProjectExportActionTitle", resourceCulture);
            }
        }
        
        public static string ProjectLastSynchronizationDateMessage {
            get {
                return ResourceManager.GetString("ProjectLastSynchronizationDateMessage", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureAssignedToMePickerTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureAssignedToMePickerTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureAssignedToMeTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureAssignedToMeTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureAssignedToMyTeamPickerTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureAssignedToMyTeamPickerTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureAssignedToMyTeamTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureAssignedToMyTeamTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureCheckProjectInconsistenciesTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureCheckProjectInconsistenciesTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureDashboardsTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureDashboardsTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureGroupAssignedItemsTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureGroupAssignedItemsTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureGroupDashboardsTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureGroupDashboardsTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureGroupExtrasTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureGroupExtrasTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureGroupItemsTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureGroupItemsTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureGroupPlansTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureGroupPlansTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeaturePollPermissionRulesTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeaturePollPermissionRulesTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureUpdateAutomationRulesTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureUpdateAutomationRulesTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadFeatureViewPlansTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadFeatureViewPlansTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadLastSynchronizationDateMessage {
            get {
                return ResourceManager.GetString("ProjectLaunchPadLastSynchronizationDateMessage", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemDebugTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemDebugTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemDocumentRepositoryTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemDocumentRepositoryTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemExternalCameraDisconnectTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemExternalCameraDisconnectTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemExternalCameraDiscoveryTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemExternalCameraDiscoveryTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemHeaderTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemHeaderTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemLocationAndItemSearchDialogTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemLocationAndItemSearchDialogTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemLocationAndItemSearchLocationDialogOptionTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemLocationAndItemSearchLocationDialogOptionTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemNFCTagSearchTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemNFCTagSearchTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemQRCodeSearchTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemQRCodeSearchTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemSettingsTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemSettingsTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadShortcutItemSupportTitle {
            get {
                return ResourceManager.GetString("ProjectLaunchPadShortcutItemSupportTitle", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadUserDoNotBelongToATeamWarningMessage {
            get {
                return ResourceManager.GetString("ProjectLaunchPadUserDoNotBelongToATeamWarningMessage", resourceCulture);
            }
        }
        
        public static string ProjectLaunchPadUserDoNotHaveAccessToADrawingWarningMessage {
            get {
                return ResourceManager.GetString("ProjectLaunchPadUserDoNotHaveAccessToADrawingWarningMessage", resourceCulture);
            }
        }
        
        public static string ProjectListPageTitle {
            get {
                return ResourceManager.GetString("ProjectListPageTitle", resourceCulture);
            }
        }
        
        public static string ProjectListUserNotPartOfAnyProjectWarningMessage {
            get {
                return ResourceManager.GetString("ProjectListUserNotPartOfAnyProjectWarningMessage", resourceCulture);
            }
        }
        
        public static string ProjectLocalDeleteConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ProjectLocalDeleteConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ProjectProjectionFailureMessage {
            get {
                return ResourceManager.GetString("ProjectProjectionFailureMessage", resourceCulture);
            }
        }
        
        public static string ProjectProjectionInProgressMessage {
            get {
                return ResourceManager.GetString("ProjectProjectionInProgressMessage", resourceCulture);
            }
        }
        
        public static string ProjectProjectionSuccessMessage {
            get {
                return ResourceManager.GetString("ProjectProjectionSuccessMessage", resourceCulture);
            }
        }
        
        public static string ProjectSelectionPickDefaultTeamDialogMessage {
            get {
                return ResourceManager.GetString("ProjectSelectionPickDefaultTeamDialogMessage", resourceCulture);
            }
        }
        
        public static string ProjectSelectionPickDefaultTeamDialogTitle {
            get {
                return ResourceManager.GetString("ProjectSelectionPickDefaultTeamDialogTitle", resourceCulture);
            }
        }
    }
}
