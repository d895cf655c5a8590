/*
 * Aggregate rooted at a process that also carries the location and drawing tied to it.
 * IProcessService lookups and IProcessSearchService results return this type. AddProcessAsync
 * takes that same drawing and location pair when it creates a process.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Document;

namespace Business.Contract.Service.Process
{
    public interface IProcessAggregate : IAggregate<IProcess>
    {
        IProcess Process { get; }

        ILocation Location { get; }

        IDrawing Drawing { get; }
    }
}
