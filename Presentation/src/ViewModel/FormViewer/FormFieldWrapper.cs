/*
 * Bundles the pieces a form viewer needs for one field: its template, the owning form, an
 * editability stream, and the latest history both as a snapshot and as a stream.
 */
using System;

namespace Presentation.ViewModel.FormViewer
{
    using Business.Contract.Model.Form;
    using Business.Contract.Model.Form.Field;

    /// <summary>
    /// Because this is a struct, assigning or passing it copies all five references, so setting a
    /// property on a copy leaves the original unchanged.
    /// </summary>
    public struct FormFieldWrapper
    {
        public IFormFieldTemplate FormFieldTemplate { get; set; }
        public IForm Form { get; set; }
        public IObservable<bool> IsEditable { get; set; }
        /// <summary>
        /// Nothing in this struct keeps this snapshot in step with the observable below, so whoever
        /// fills it must set both.
        /// </summary>
        public IFormFieldHistory LatestFormFieldHistory { get; set; }
        public IObservable<IFormFieldHistory> LatestFormFieldHistoryObservable { get; set; }
    }
}
