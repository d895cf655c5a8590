using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Service enabling interaction with forms.
    /// </summary>
    public interface IFormService
    {
        /// <summary>
        ///     Asynchronously creates a new form.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="process" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="formTemplate" /> is null.</exception>
        /// <exception cref="ArgumentException">If <paramref name="formTemplate" /> does not belong to this processes project.</exception>
        /// <returns>A new form.</returns>
        Task<IForm> AddFormAsync(IProcess process, IFormTemplate formTemplate, IForm linkedForm);

        /// <summary>
        ///     Observe form created by the current session.
        /// </summary>
        IObservable<IForm> ObserveCreatedForms();

        /// <summary>
        ///     Observe forms.
        /// </summary>
        /// <inheritdoc cref="IObservableService.ObserveEntity{TKey,TEntity}" />
        /// <exception cref="ArgumentNullException">If <paramref name="process" /> is null.</exception>
        [Obsolete("Use GetFormIdsFromProcess and GetFormFromIdAsync, along with AddFilter in the FormFilter instead.")]
        IObservable<IEnumerable<IForm>> ObserveForms(IProcess process);

        /// <summary>
        ///     Observe the number of forms with this process that cannot be access by the current
        ///     <see cref="IFormCycle"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="process" /> is null.</exception>
        IObservable<int> ObserveInaccessibleFormCount(IProcess process);

        /// <summary>
        ///     Asynchronously retrieves a <see cref="IFormAggregate"/> by its identifier.
        /// </summary>
        Task<IFormAggregate> GetFormFromIdAsync(string formId);

        /// <summary>
        ///     Asynchronously retrieves the form templates for a process template.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="processTemplate" /> is null.</exception>
        Task<IEnumerable<IFormTemplate>> GetFormTemplatesAsync(IProcessTemplate processTemplate);

        /// <summary>
        ///     Asynchronously retrieves the form page templates for a form template.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="formTemplate" /> is null.</exception>
        Task<IEnumerable<IFormPageTemplate>> GetFormPageTemplatesAsync(IFormTemplate formTemplate);

        /// <summary>
        ///     Asynchronously retrieves all the accessible <see cref="IFormTemplateInfoAggregate"/>.
        /// </summary>
        Task<IEnumerable<IFormTemplateInfoAggregate>> GetAllFormTemplateInfoAsync();
    }
}
