/*
 * Groups a form template with a sequence of form statuses as one aggregate rooted at
 * IFormTemplate. IProcessTemplateInfoAggregate holds a sequence of these, so a process template
 * comes with its form templates and their statuses in one value.
 */
using System.Collections.Generic;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using EntitySynchronizer.Contract.Entity;

namespace Business.Contract.Service.Process
{
    public interface IFormTemplateInfoAggregate : IAggregate<IFormTemplate>
    {
        IFormTemplate FormTemplate { get; }

        IEnumerable<IFormStatus> FormStatuses { get; }
    }
}
