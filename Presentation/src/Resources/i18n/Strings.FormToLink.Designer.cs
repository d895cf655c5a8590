namespace Presentation.Resources.i18n {
    public partial class Strings {

        public static string FormViewerImageFieldPickImageFromLibraryTitle {
            get {
                return ResourceManager.GetString("FormViewerImageFieldPickImageFromLibraryTitle", resourceCulture);
            }
        }
        
        public static string FormViewerImageFieldViewInFullscreen {
            get {
                return ResourceManager.GetString("FormViewerImageFieldViewInFullscreen", resourceCulture);
            }
        }
        
        public static string FormViewerInlineEditorPageNumberingFormat {
            get {
                return ResourceManager.GetString("FormViewerInlineEditorPageNumberingFormat", resourceCulture);
            }
        }
        
        public static string FormViewerListFieldRequiredParentPropertyMessage {
            get {
                return ResourceManager.GetString("FormViewerListFieldRequiredParentPropertyMessage", resourceCulture);
            }
        }
        
        public static string FormViewerListFieldValueFinderPickerTitle {
            get {
                return ResourceManager.GetString("FormViewerListFieldValueFinderPickerTitle", resourceCulture);
            }
        }

        public static string FormViewerNFCTagScanningMappingPickerTitle {
            get {
                return ResourceManager.GetString("FormViewerNFCTagScanningMappingPickerTitle", resourceCulture);
            }
        }

        public static string FormViewerNFCTagScanningValueCouldNotBeSetWarningMessage {
            get {
                return ResourceManager.GetString("FormViewerNFCTagScanningValueCouldNotBeSetWarningMessage", resourceCulture);
            }
        }
        
        public static string FormViewerNFCTagScanningValueNoDataExtracted {
            get {
                return ResourceManager.GetString("FormViewerNFCTagScanningValueNoDataExtracted", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuAssignItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuAssignItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuAttachmentGroupTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuAttachmentGroupTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuAutofillItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuAutofillItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuCollaborationGroupTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuCollaborationGroupTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuCommentsItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuCommentsItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuDataGroupTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuDataGroupTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuHistoryItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuHistoryItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuLinksItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuLinksItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuMiscellaneousGroupTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuMiscellaneousGroupTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuNFCItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuNFCItemTitle", resourceCulture);
            }
        }

        public static string FormViewerOptionsMenuQRCodeItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuQRCodeItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuShareItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuShareItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuSubscribedItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuSubscribedItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuSubscribeItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuSubscribeItemTitle", resourceCulture);
            }
        }
        
        public static string FormViewerOptionsMenuSubscribeSelfItemTitle {
            get {
                return ResourceManager.GetString("FormViewerOptionsMenuSubscribeSelfItemTitle", resourceCulture);
            }
        }

        public static string FormViewerQRCodeScanningMappingPickerTitle {
            get {
                return ResourceManager.GetString("FormViewerQRCodeScanningMappingPickerTitle", resourceCulture);
            }
        }
        
        public static string FormViewerQRCodeScanningValueCouldNotBeSetWarningMessage {
            get {
                return ResourceManager.GetString("FormViewerQRCodeScanningValueCouldNotBeSetWarningMessage", resourceCulture);
            }
        }
        
        public static string FormViewerQRCodeScanningValueNoDataExtracted {
            get {
                return ResourceManager.GetString("FormViewerQRCodeScanningValueNoDataExtracted", resourceCulture);
            }
        }
        
        public static string FormViewerRenderingExceptionErrorMessage {
            get {
                return ResourceManager.GetString("FormViewerRenderingExceptionErrorMessage", resourceCulture);
            }
        }
        
        public static string FormViewerRenderingExceptionReloadActionTitle {
            get {
                return ResourceManager.GetString("FormViewerRenderingExceptionReloadActionTitle", resourceCulture);
            }
        }
        
        public static string FormViewerReopenFormButtonTitle {
            get {
                return ResourceManager.GetString("FormViewerReopenFormButtonTitle", resourceCulture);
            }
        }
        
        public static string FormViewerReplyFormCommentActionTitle {
            get {
                return ResourceManager.GetString("FormViewerReplyFormCommentActionTitle", resourceCulture);
            }
        }
        
        public static string FormViewerReplyFormCommentTitle {
            get {
                return ResourceManager.GetString("FormViewerReplyFormCommentTitle", resourceCulture);
            }
        }
        
        public static string FormViewerSubscribeFormConfirmationMessage {
            get {
                return ResourceManager.GetString("FormViewerSubscribeFormConfirmationMessage", resourceCulture);
            }
        }
        
        public static string FormViewerUserListFieldPickTeamTitle {
            get {
                return ResourceManager.GetString("FormViewerUserListFieldPickTeamTitle", resourceCulture);
            }
        }
        
        public static string FormViewerUserListFieldPickUserTitle {
            get {
                return ResourceManager.GetString("FormViewerUserListFieldPickUserTitle", resourceCulture);
            }
        }
        
        public static string GeneralErrorMessage {
            get {
                return ResourceManager.GetString("GeneralErrorMessage", resourceCulture);
            }
        }

        public static string GeolocationCaptureCaptureRequiredCompleteMessage {
            get {
                return ResourceManager.GetString("GeolocationCaptureCaptureRequiredCompleteMessage", resourceCulture);
            }
        }
        
        public static string GeolocationCaptureCaptureRequiredFeatureDisabledErrorMessage {
            get {
                return ResourceManager.GetString("GeolocationCaptureCaptureRequiredFeatureDisabledErrorMessage", resourceCulture);
            }
        }
        
        public static string GeolocationCaptureCaptureRequiredPermissionDeniedErrorMessage {
            get {
                return ResourceManager.GetString("GeolocationCaptureCaptureRequiredPermissionDeniedErrorMessage", resourceCulture);
            }
        }
        
        public static string GeolocationCaptureCaptureRequiredTimeoutErrorMessage {
            get {
                return ResourceManager.GetString("GeolocationCaptureCaptureRequiredTimeoutErrorMessage", resourceCulture);
            }
        }
        
        public static string GeolocationCaptureCaptureRequiredWaitingMessage {
            get {
                return ResourceManager.GetString("GeolocationCaptureCaptureRequiredWaitingMessage", resourceCulture);
            }
        }
        
        public static string ImageMarkupUnavailableAsResourceFailedToLoad {
            get {
                return ResourceManager.GetString("ImageMarkupUnavailableAsResourceFailedToLoad", resourceCulture);
            }
        }
        
        public static string ImagePaintingCancellationMessage {
            get {
                return ResourceManager.GetString("ImagePaintingCancellationMessage", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionBlueColorComponentTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionBlueColorComponentTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionGreenColorComponentTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionGreenColorComponentTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionPreviewHeaderTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionPreviewHeaderTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionRedColorComponentTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionRedColorComponentTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionSizeTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionSizeTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingColorSelectionTitle {
            get {
                return ResourceManager.GetString("ImagePaintingColorSelectionTitle", resourceCulture);
            }
        }
        
        public static string ImagePaintingImageDecodingErrorDialogMessage {
            get {
                return ResourceManager.GetString("ImagePaintingImageDecodingErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string ImagePaintingImageDecodingErrorDialogTitle {
            get {
                return ResourceManager.GetString("ImagePaintingImageDecodingErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string InformativeMessageDismissActionTitle {
            get {
                return ResourceManager.GetString("InformativeMessageDismissActionTitle", resourceCulture);
            }
        }
        
        public static string InvalidURLValidationErrorMessage {
            get {
                return ResourceManager.GetString("InvalidURLValidationErrorMessage", resourceCulture);
            }
        }
        
        public static string IssueAssignAssignButtonTitle {
            get {
                return ResourceManager.GetString("IssueAssignAssignButtonTitle", resourceCulture);
            }
        }
        
        public static string IssueAssignTeamSelectionLabelTitle {
            get {
                return ResourceManager.GetString("IssueAssignTeamSelectionLabelTitle", resourceCulture);
            }
        }
        
        public static string IssueAssignTeamSelectionTextFieldPlaceholder {
            get {
                return ResourceManager.GetString("IssueAssignTeamSelectionTextFieldPlaceholder", resourceCulture);
            }
        }
        
        public static string IssueAssignUserListLabelTitle {
            get {
                return ResourceManager.GetString("IssueAssignUserListLabelTitle", resourceCulture);
            }
        }
        
        public static string IssueAssignViewTitle {
            get {
                return ResourceManager.GetString("IssueAssignViewTitle", resourceCulture);
            }
        }

        public static string IssueAutoFillIssueEditorViewTitle {
            get {
                return ResourceManager.GetString("IssueAutoFillIssueEditorViewTitle", resourceCulture);
            }
        }
        
        public static string IssueAutoFillIssuePickerTitle {
            get {
                return ResourceManager.GetString("IssueAutoFillIssuePickerTitle", resourceCulture);
            }
        }
        
        public static string IssueChangeIssueStatusMandatoryFieldsCheckingMessage {
            get {
                return ResourceManager.GetString("IssueChangeIssueStatusMandatoryFieldsCheckingMessage", resourceCulture);
            }
        }
        
        public static string IssueChangeIssueStatusMandatoryFieldsErrorMessage {
            get {
                return ResourceManager.GetString("IssueChangeIssueStatusMandatoryFieldsErrorMessage", resourceCulture);
            }
        }
        
        public static string IssueChangeIssueStatusMandatoryFieldsFilledMessage {
            get {
                return ResourceManager.GetString("IssueChangeIssueStatusMandatoryFieldsFilledMessage", resourceCulture);
            }
        }
        
        public static string IssueChangeIssueStatusMandatoryFieldsWarningMessage {
            get {
                return ResourceManager.GetString("IssueChangeIssueStatusMandatoryFieldsWarningMessage", resourceCulture);
            }
        }
        
        public static string IssueCommentMentionedUserListCountPluralForm {
            get {
                return ResourceManager.GetString("IssueCommentMentionedUserListCountPluralForm", resourceCulture);
            }
        }
        
        public static string IssueCommentMentionedUserListCountSingularForm {
            get {
                return ResourceManager.GetString("IssueCommentMentionedUserListCountSingularForm", resourceCulture);
            }
        }
        
        public static string IssueCommentReplyingToTitle {
            get {
                return ResourceManager.GetString("IssueCommentReplyingToTitle", resourceCulture);
            }
        }
        
        public static string IssueCreationComputationInProgressMessage {
            get {
                return ResourceManager.GetString("IssueCreationComputationInProgressMessage", resourceCulture);
            }
        }
        
        public static string IssueCreationComputationTerminatedMessage {
            get {
                return ResourceManager.GetString("IssueCreationComputationTerminatedMessage", resourceCulture);
            }
        }
        
        public static string IssueDeleterIssueAlreadyLinkedCannotDeleteDialogMessage {
            get {
                return ResourceManager.GetString("IssueDeleterIssueAlreadyLinkedCannotDeleteDialogMessage", resourceCulture);
            }
        }
        
        public static string IssueDeleterIssueAlreadyLinkedCannotDeleteDialogTitle {
            get {
                return ResourceManager.GetString("IssueDeleterIssueAlreadyLinkedCannotDeleteDialogTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuActionGroupTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuActionGroupTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuAssignItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuAssignItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuAttachmentGroupTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuAttachmentGroupTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuChangeStatusItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuChangeStatusItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuCollaborationGroupTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuCollaborationGroupTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuControlItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuControlItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuDeleteItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuDeleteItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuEditItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuEditItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuHistoryItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuHistoryItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuLinksItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuLinksItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuShareItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuShareItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuSubscribedItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuSubscribedItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuSubscribeItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuSubscribeItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuSubscribeSelfItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuSubscribeSelfItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailOptionsMenuViewOnPlanViewerItemTitle {
            get {
                return ResourceManager.GetString("IssueDetailOptionsMenuViewOnPlanViewerItemTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailSubscribeIssueConfirmationMessage {
            get {
                return ResourceManager.GetString("IssueDetailSubscribeIssueConfirmationMessage", resourceCulture);
            }
        }
        
        public static string IssueDetailViewAddCommentActionTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewAddCommentActionTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewAddCommentMentionedUserCountPluralFormMessage {
            get {
                return ResourceManager.GetString("IssueDetailViewAddCommentMentionedUserCountPluralFormMessage", resourceCulture);
            }
        }
        
        public static string IssueDetailViewAdditionalDescriptionTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewAdditionalDescriptionTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewCommentsTabTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewCommentsTabTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewCreatedByUserTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewCreatedByUserTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewDeleteCommentDialogMessage {
            get {
                return ResourceManager.GetString("IssueDetailViewDeleteCommentDialogMessage", resourceCulture);
            }
        }
        
        public static string IssueDetailViewDeleteCommentDialogTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewDeleteCommentDialogTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewDeleteCommentTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewDeleteCommentTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewDueByTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewDueByTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewEditCommentActionTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewEditCommentActionTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewEditCommentTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewEditCommentTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewMainTabTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewMainTabTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewMentionedUserCountPluralFormMessage {
            get {
                return ResourceManager.GetString("IssueDetailViewMentionedUserCountPluralFormMessage", resourceCulture);
            }
        }
        
        public static string IssueDetailViewNoCommentTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewNoCommentTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewNoHistoryTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewNoHistoryTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewReplyCommentActionTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewReplyCommentActionTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewReplyCommentTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewReplyCommentTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewStatusHistoryTabTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewStatusHistoryTabTitle", resourceCulture);
            }
        }
        
        public static string IssueDetailViewTitle {
            get {
                return ResourceManager.GetString("IssueDetailViewTitle", resourceCulture);
            }
        }
        
        public static string IssueEditAddIssueMultiInstancesViewTitle {
            get {
                return ResourceManager.GetString("IssueEditAddIssueMultiInstancesViewTitle", resourceCulture);
            }
        }
        
        public static string IssueEditAddIssueViewTitle {
            get {
                return ResourceManager.GetString("IssueEditAddIssueViewTitle", resourceCulture);
            }
        }
        
        public static string IssueEditAutoFillWithPreviousIssueInstanceInformativeMessage {
            get {
                return ResourceManager.GetString("IssueEditAutoFillWithPreviousIssueInstanceInformativeMessage", resourceCulture);
            }
        }
        
        public static string IssueEditAutoFillWithPreviousIssueInstanceInformativeMessageNegativeButtonTitle {
            get {
                return ResourceManager.GetString("IssueEditAutoFillWithPreviousIssueInstanceInformativeMessageNegativeButtonTitle", resourceCulture);
            }
        }
        
        public static string IssueEditAutoFillWithPreviousIssueInstanceInformativeMessagePositiveButtonTitle {
            get {
                return ResourceManager.GetString("IssueEditAutoFillWithPreviousIssueInstanceInformativeMessagePositiveButtonTitle", resourceCulture);
            }
        }
        
        public static string IssueEditEditIssueViewTitle {
            get {
                return ResourceManager.GetString("IssueEditEditIssueViewTitle", resourceCulture);
            }
        }
        
        public static string IssueEditImageFieldImageMarkupDialogItemTitle {
            get {
                return ResourceManager.GetString("IssueEditImageFieldImageMarkupDialogItemTitle", resourceCulture);
            }
        }
        
        public static string IssueEditImageFieldPickFromLibraryDialogItemTitle {
            get {
                return ResourceManager.GetString("IssueEditImageFieldPickFromLibraryDialogItemTitle", resourceCulture);
            }
        }
        
        public static string IssueEditImageFieldTakePictureDialogItemTitle {
            get {
                return ResourceManager.GetString("IssueEditImageFieldTakePictureDialogItemTitle", resourceCulture);
            }
        }
        
        public static string IssueEditListFieldValueFinderPickerTitle {
            get {
                return ResourceManager.GetString("IssueEditListFieldValueFinderPickerTitle", resourceCulture);
            }
        }

        public static string IssueEditNFCTagScanningMappingPickerTitle {
            get {
                return ResourceManager.GetString("IssueEditNFCTagScanningMappingPickerTitle", resourceCulture);
            }
        }

        public static string IssueEditNFCTagScanningValueCouldNotBeSetWarningMessage {
            get {
                return ResourceManager.GetString("IssueEditNFCTagScanningValueCouldNotBeSetWarningMessage", resourceCulture);
            }
        }
        
        public static string IssueEditNFCTagScanningValueNoDataExtracted {
            get {
                return ResourceManager.GetString("IssueEditNFCTagScanningValueNoDataExtracted", resourceCulture);
            }
        }
        
        public static string IssueEditQRCodeScanningMappingPickerTitle {
            get {
                return ResourceManager.GetString("IssueEditQRCodeScanningMappingPickerTitle", resourceCulture);
            }
        }
        
        public static string IssueEditQRCodeScanningValueCouldNotBeSetWarningMessage {
            get {
                return ResourceManager.GetString("IssueEditQRCodeScanningValueCouldNotBeSetWarningMessage", resourceCulture);
            }
        }
        
        public static string IssueEditQRCodeScanningValueNoDataExtracted {
            get {
                return ResourceManager.GetString("IssueEditQRCodeScanningValueNoDataExtracted", resourceCulture);
            }
        }
        
        public static string IssueFinderIssueCountPluralFormMessage {
            get {
                return ResourceManager.GetString("IssueFinderIssueCountPluralFormMessage", resourceCulture);
            }
        }
        
        public static string IssueFinderIssueCountSingularFormMessage {
            get {
                return ResourceManager.GetString("IssueFinderIssueCountSingularFormMessage", resourceCulture);
            }
        }
        
        public static string IssueFinderNoSubcategoryViewTitle {
            get {
                return ResourceManager.GetString("IssueFinderNoSubcategoryViewTitle", resourceCulture);
            }
        }
        
        public static string IssueFinderShowIssueInPlanViewerTitle {
            get {
                return ResourceManager.GetString("IssueFinderShowIssueInPlanViewerTitle", resourceCulture);
            }
        }
        
        public static string IssueFinderWithSubcategoryResultCountMessage {
            get {
                return ResourceManager.GetString("IssueFinderWithSubcategoryResultCountMessage", resourceCulture);
            }
        }
        
        public static string IssueFinderWithSubcategoryViewTitle {
            get {
                return ResourceManager.GetString("IssueFinderWithSubcategoryViewTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryAggregatedHistorySnapshotTypeEditedTitle {
            get {
                return ResourceManager.GetString("IssueHistoryAggregatedHistorySnapshotTypeEditedTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryAggregatedHistorySnapshotTypeStatusChangedTitle {
            get {
                return ResourceManager.GetString("IssueHistoryAggregatedHistorySnapshotTypeStatusChangedTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryAggregatedHistoryViewTitle {
            get {
                return ResourceManager.GetString("IssueHistoryAggregatedHistoryViewTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryChronologicalHistoryFieldChangeStateChangeTitle {
            get {
                return ResourceManager.GetString("IssueHistoryChronologicalHistoryFieldChangeStateChangeTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryChronologicalHistoryViewTitle {
            get {
                return ResourceManager.GetString("IssueHistoryChronologicalHistoryViewTitle", resourceCulture);
            }
        }
        
        public static string IssueHistoryViewTitle {
            get {
                return ResourceManager.GetString("IssueHistoryViewTitle", resourceCulture);
            }
        }
        
        public static string IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage {
            get {
                return ResourceManager.GetString("IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage", resourceCulture);
            }
        }
        
        public static string IssuePickerResultPluralCountTitle {
            get {
                return ResourceManager.GetString("IssuePickerResultPluralCountTitle", resourceCulture);
            }
        }
        
        public static string IssuePickerResultSingularCountTitle {
            get {
                return ResourceManager.GetString("IssuePickerResultSingularCountTitle", resourceCulture);
            }
        }
        
        public static string ItemAssignChangeAssigneeTeamSelectionPlaceHolder {
            get {
                return ResourceManager.GetString("ItemAssignChangeAssigneeTeamSelectionPlaceHolder", resourceCulture);
            }
        }
        
        public static string ItemAssignChangeAssigneeViewTitle {
            get {
                return ResourceManager.GetString("ItemAssignChangeAssigneeViewTitle", resourceCulture);
            }
        }
        
        public static string ItemAssignHistoryChangeAssigneeButtonTitle {
            get {
                return ResourceManager.GetString("ItemAssignHistoryChangeAssigneeButtonTitle", resourceCulture);
            }
        }
        
        public static string ItemAssignHistoryDescriptionMessage {
            get {
                return ResourceManager.GetString("ItemAssignHistoryDescriptionMessage", resourceCulture);
            }
        }
        
        public static string ItemAssignHistoryViewTitle {
            get {
                return ResourceManager.GetString("ItemAssignHistoryViewTitle", resourceCulture);
            }
        }
        
        public static string ItemControllerChangeControllerTeamSelectionPlaceHolder {
            get {
                return ResourceManager.GetString("ItemControllerChangeControllerTeamSelectionPlaceHolder", resourceCulture);
            }
        }
        
        public static string ItemControllerChangeControllerViewTitle {
            get {
                return ResourceManager.GetString("ItemControllerChangeControllerViewTitle", resourceCulture);
            }
        }
        
        public static string ItemControllerHistoryChangeControlButtonTitle {
            get {
                return ResourceManager.GetString("ItemControllerHistoryChangeControlButtonTitle", resourceCulture);
            }
        }
        
        public static string ItemControllerHistoryDescriptionMessage {
            get {
                return ResourceManager.GetString("ItemControllerHistoryDescriptionMessage", resourceCulture);
            }
        }
        
        public static string ItemControllerHistoryViewTitle {
            get {
                return ResourceManager.GetString("ItemControllerHistoryViewTitle", resourceCulture);
            }
        }
        
        public static string ItemDetailLoadPlanViewerButtonTitle {
            get {
                return ResourceManager.GetString("ItemDetailLoadPlanViewerButtonTitle", resourceCulture);
            }
        }
        
        public static string ItemDetailLoadPlanViewerMessage {
            get {
                return ResourceManager.GetString("ItemDetailLoadPlanViewerMessage", resourceCulture);
            }
        }
        
        public static string ItemNotSynchronized {
            get {
                return ResourceManager.GetString("ItemNotSynchronized", resourceCulture);
            }
        }
        
        public static string ItemProfilePickerTitle {
            get {
                return ResourceManager.GetString("ItemProfilePickerTitle", resourceCulture);
            }
        }
        
        public static string ItemServiceItemCreatedMessage {
            get {
                return ResourceManager.GetString("ItemServiceItemCreatedMessage", resourceCulture);
            }
        }
        
        public static string ItemServiceItemCreationInProgressMessage {
            get {
                return ResourceManager.GetString("ItemServiceItemCreationInProgressMessage", resourceCulture);
            }
        }
        
        public static string ItemServiceMultiItemCreationInProgressMessage {
            get {
                return ResourceManager.GetString("ItemServiceMultiItemCreationInProgressMessage", resourceCulture);
            }
        }
        
        public static string ItemShareViewerListViewTitle {
            get {
                return ResourceManager.GetString("ItemShareViewerListViewTitle", resourceCulture);
            }
        }
        
        public static string ItemSubscribeSubscriberListViewTitle {
            get {
                return ResourceManager.GetString("ItemSubscribeSubscriberListViewTitle", resourceCulture);
            }
        }
        
        public static string LazyLoadingResourceLoadingFailedWarningMessage {
            get {
                return ResourceManager.GetString("LazyLoadingResourceLoadingFailedWarningMessage", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentDeleteFileDocumentActionName {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentDeleteFileDocumentActionName", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentFilePreviewDocumentActionName {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentFilePreviewDocumentActionName", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentFileTooBigDocumentValidatorMessage {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentFileTooBigDocumentValidatorMessage", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentForbiddenFileExtensionDocumentValidatorMessage {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentForbiddenFileExtensionDocumentValidatorMessage", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentImageCompressionDocumentActionName {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentImageCompressionDocumentActionName", resourceCulture);
            }
        }
        
        public static string LinkFieldAddDocumentImageMarkupDocumentActionName {
            get {
                return ResourceManager.GetString("LinkFieldAddDocumentImageMarkupDocumentActionName", resourceCulture);
            }
        }
    }
}
