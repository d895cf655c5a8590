/*
 * Wraps a version summary for display, copying its ID and version number once at construction and
 * keeping a reference to the version info view model it belongs to.
 */
using System;

namespace Presentation.ViewModel.Template {
    public class FormTemplateVersionViewModel : BaseViewModel {
        public FormTemplateVersionViewModel(FormTemplateVersionInfoViewModel templateVersionDetails, Struct.Form.FormTemplateVersionSummaryInfo templateVersionInfo) {
            TemplateVersionDetails = templateVersionDetails;
            ID = templateVersionInfo.ID;
            Version = templateVersionInfo.Version;
        }

        /// <summary>
        /// Null is not rejected here.
        /// </summary>
        public FormTemplateVersionInfoViewModel TemplateVersionDetails {
            get;
        }

        public long ID {
            get;
        }

        public int Version {
            get;
        }
    }
}
