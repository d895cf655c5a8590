/*
 * Mutable record that groups a drawing, a location and an issue. Record equality compares all
 * three values.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record IssueContext : IIssueContext
    {
        public IDrawing Drawing { get; set; }
        public ILocation Location { get; set; }
        public IIssue Issue { get; set; }
    }
}
