/*
 * Reads, creates, updates and removes processes, and lists the profiles and templates used to
 * create them. Lookups return IProcessAggregate, so location and drawing come with the process.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Viewer;
using Business.Contract.Model.Category;

namespace Business.Contract.Service.Process
{
    public interface IProcessService
    {
        Task<IProcessAggregate> GetProcessFromIdAsync(string id);

        Task<IProcessAggregate> GetProcessFromFormAsync(IForm form);

        /// <summary>
        /// Lists every profile the caller can create from, with template icon, title and draft
        /// color.
        /// </summary>
        Task<IEnumerable<IProcessProfileAggregate>> GetCreatableProcessProfilesAggreagteAsync();

        /// <summary>
        /// Overload that narrows the creatable profiles to one subcategory.
        /// </summary>
        Task<IEnumerable<IProcessProfileAggregate>> GetCreatableProcessProfilesAggreagteAsync(ISubcategory subcategory);

        Task<IEnumerable<IProcessTemplateInfoAggregate>> GetAllCurrentProcessTemplateInfoAsync();

        Task<IProcessTemplate> GetTemplateForProfileAsync(IProcessProfile processProfile);

        /// <summary>
        /// Drawing and location go in separately from ProcessInfo and come back on the
        /// IProcessAggregate of later lookups.
        /// </summary>
        Task<IProcess> AddProcessAsync(IDrawing drawing, ILocation location, ProcessInfo processInfo);

        /// <summary>
        /// Returns a process value after the update, which callers should use in place of the one
        /// passed in.
        /// </summary>
        Task<IProcess> UpdateProcessAsync(IProcess process, ProcessUpdateInfo processUpdateInfo);

        Task RemoveProcessAsync(IProcess process);
    }
}
