/*
 * Aggregate of a process template with its form template aggregates. One value thus holds the
 * template, its form templates and their form statuses. GetAllCurrentProcessTemplateInfoAsync
 * returns a sequence of these.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using EntitySynchronizer.Contract.Entity;

namespace Business.Contract.Service.Process
{
    public interface IProcessTemplateInfoAggregate : IAggregate<IProcessTemplate>
    {
        IProcessTemplate ProcessTemplate { get; }

        IEnumerable<IFormTemplateInfoAggregate> FormTemplates { get; }
    }
}
