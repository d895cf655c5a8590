/*
 * Plan viewer navigation target with an optional drawing, location, issue and process, plus an
 * Action value. Because it is a struct, assigning it copies all five fields.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Presentation.Contract.Service.PlanViewer
{
    public struct NavigationInfo
    {
        public IDrawing Drawing { get; set; }
        public ILocation Location { get; set; }
        public IIssue Issue { get; set; }
        public IProcess Process { get; set; }
        public Action Action { get; set; }
    }
}
