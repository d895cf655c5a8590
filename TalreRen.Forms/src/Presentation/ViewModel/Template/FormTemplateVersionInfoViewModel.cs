/*
 * Wraps one form template version for display, copying its ID and version number from the version
 * info and keeping a link to the owning template's view model.
 */
using System;

namespace Presentation.ViewModel.Template {
    public class FormTemplateVersionInfoViewModel : BaseViewModel {
        public FormTemplateVersionInfoViewModel(FormTemplateInfoViewModel templateDetails, Struct.Form.FormTemplateVersionInfo templateVersionInfo) {
            TemplateDetails = templateDetails;
            // The properties are get-only, so they keep the values read here.
            ID = templateVersionInfo.ID;
            Version = templateVersionInfo.Version;
        }

        public FormTemplateInfoViewModel TemplateDetails {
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
