using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Service enabling interaction with form fields.
    /// </summary>
    public interface IFormFieldService
    {
        /// <summary>
        ///     Asynchronously retrieves the form field templates for a form template.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="formTemplate" /> is <c>null</c>.</exception>
        Task<IEnumerable<Model.Form.Field.IFormFieldTemplate>> GetFormFieldTemplatesAsync(IFormTemplate formTemplate);

        /// <summary>
        ///     Observe all the form field latest histories.
        ///     To prevent mass network subscriptions in a single session, throttling is enabled by default.
        /// </summary>
        /// <returns>
        ///     A <see cref="IObservable{T}" /> emitting every time a field value is updated based on
        ///     <see cref="Model.Form.IForm" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="form" /> is null.</exception>
        IObservable<IReadOnlyDictionary<string, IFormFieldHistory>> ObserveFormFieldLatestHistoryAllTemplates(
            IForm form,
            TimeSpan? throttling = null);

        /// <summary>
        ///     Observe the specified form field value.
        /// </summary>
        /// <param name="form">Form in which the value should be retrieved.</param>
        /// <param name="formFieldTemplate">Form field template for the value to retrieve.</param>
        /// <returns>
        ///     An observable that emits every time the field value is updated.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="formFieldTemplate" /> is null.</exception>
        /// <exception cref="ArgumentException">If <paramref name="formFieldTemplate" /> does not belong to this forms project.</exception>
        IObservable<IFormFieldHistory> ObserveFormFieldLatestHistory(
            IForm form,
            Model.Form.Field.IFormFieldTemplate formFieldTemplate);

        /// <summary>
        ///     Asynchronously create and add a new form field value history
        /// </summary>
        /// <remarks>
        ///     To prevent mass network operations in a single session, throttling is disable by default.
        /// </remarks>
        /// <param name="form">Form in which the form field value should be updated/added.</param>
        /// <param name="historyInfo">History information to add.</param>
        /// <param name="throttling">Should throttling entry addition to prevent excessive network operation done in bulk.</param>
        /// <returns>Newly added form field value.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="historyInfo" /> is null.</exception>
        Task<IFormFieldHistory> AddFormFieldHistoryAsync(IForm form, IFormFieldHistoryInfo historyInfo, bool throttling = false);

        /// <summary>
        ///     Asynchronously create and add a batch of new form field value histories
        /// </summary>
        /// <param name="form">Form  in which the form field values should be updated/added.</param>
        /// <param name="fieldsInfo">Field histories to add.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="fieldsInfo" /> is null.</exception>
        Task AddFormFieldHistoriesAsync(IForm form, IEnumerable<IFormFieldHistoryInfo> fieldsInfo);
    }
}
