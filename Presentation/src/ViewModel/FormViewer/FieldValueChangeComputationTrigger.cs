/*
 * Trigger for a computation run caused by edited form fields, carrying those fields and a fresh
 * random execution id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.ViewModel.FormViewer
{
    public class FieldValueChangeComputationTrigger : IFieldValueChangeComputationTrigger
    {
        FieldValueChangeComputationTrigger()
        {
        }

        public IEnumerable<FormFieldWrapper> ModifiedFormFields
        {
            get;
            private set;
        }

        public Guid ExecutionId
        {
            get;
            private set;
        }

        /// <summary>
        /// Copies the fields with ToList, so later changes to the source collection or a lazy query
        /// cannot alter the trigger; a null argument yields an empty sequence.
        /// </summary>
        public static FieldValueChangeComputationTrigger Create(IEnumerable<FormFieldWrapper> modifiedFormFields)
        {
            return new FieldValueChangeComputationTrigger
            {
                ExecutionId = Guid.NewGuid(),
                ModifiedFormFields = modifiedFormFields?.ToList() ?? Enumerable.Empty<FormFieldWrapper>()
            };
        }
    }
}
