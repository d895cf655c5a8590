using Business.Contract.Model.Category;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Service enabling interaction with form statuses.
    /// </summary>
    public interface IFormStatusService
    {
        /// <summary>
        ///     Asynchronously retrieves the form statuses usable in a project.
        /// </summary>
        Task<IEnumerable<Model.Form.FormStatus.IFormStatus>> GetUsableFormStatusesInProjectAsync();

        /// <summary>
        ///     Asynchronously retrieves the form statuses usable in a subcategory.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="subcategory" /> is <c>null</c>.
        /// </exception>
        Task<IEnumerable<Model.Form.FormStatus.IFormStatus>> GetUsableFormStatusesInProjectAsync(ISubcategory subcategory);

        /// <summary>
        ///     Observe form status histories.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        IObservable<IEnumerable<Model.Form.FormStatus.IFormStatusHistory>> ObserveFormStatusHistories(
            Model.Form.IForm form);

        /// <summary>
        ///     Observe latest form status history.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        IObservable<Model.Form.FormStatus.IFormStatusHistory> ObserveLatestFormStatusHistory(
            Model.Form.IForm form);

        /// <summary>
        ///     Asynchronously retrieves the form statuses for a form template.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="formTemplate" /> is null.</exception>
        Task<IEnumerable<Model.Form.FormStatus.IFormStatus>> GetFormStatusesAsync(Model.Form.IFormTemplate formTemplate);

        /// <summary>
        ///     Asynchronously create and add a new form status history.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="historyInfo" /> is null.</exception>
        Task<Model.Form.FormStatus.IFormStatusHistory> AddFormStatusHistoryAsync(Model.Form.IForm form, FormStatusHistoryInfo historyInfo);
    }
}
