using Business.Contract.Model.Issue;

using Model = Business.Contract.Model;
using System;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service enabling interaction with <see cref="IssueDisplaySettings"/> stored in an <see cref="IAppUser"/>.
    /// </summary>
    public interface IIssueDisplaySettingsService
    {
        /// <summary>
        ///     Observe changes on current <see cref="IssueDisplaySettings" /> of the <see cref="IIssue" />.
        /// </summary>
        IObservable<IssueDisplaySettings> ObserveIssueDisplaySettings();

        /// <summary>
        ///     Asynchronously update the <see cref="IssueDisplaySettings" /> in the of the <see cref="Model.AppUser.IAppUser" />.
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonSerializationException">
        ///     Cannot serialize <paramref name="displaySettings" /> as a valid JSON
        /// </exception>
        /// <exception cref="ArgumentNullException">If <paramref name="displaySettings" /> is null</exception>
        Task SetIssueDisplaySettingsAsync(IssueDisplaySettings displaySettings);
    }
}
