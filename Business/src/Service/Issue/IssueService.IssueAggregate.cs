/*
 * Holds one issue together with its location and drawing as a change-notifying aggregate built on
 * BaseAggregate, rooted at the issue given to the constructor. Each setter calls OnPropertyChanged
 * with the property's name only when the new value differs from the stored one by Equals.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Service.Issue;
using Business.Model;

namespace Business.Service.Issue
{
    internal partial class IssueService
    {
        private class IssueAggregate : BaseAggregate<IIssue>, IIssueAggregate
        {
            private IIssue _issue;
            private ILocation _location;
            private IDrawing _drawing;

            /// <summary>
            /// Issue stays null until it is assigned, because the constructor only hands the root
            /// to the base.
            /// </summary>
            public IssueAggregate(IIssue rootEntity)
                    : base(rootEntity)
            {
            }

            public IIssue Issue
            {
                get => _issue;
                set
                {
                    // Equals(object, object) treats two nulls as equal, so assigning null over
                    // null raises nothing.
                    if (Equals(_issue, value)) return;

                    _issue = value;
                    OnPropertyChanged(nameof(Issue));
                }
            }

            public ILocation Location
            {
                get => _location;
                set
                {
                    if (Equals(_location, value)) return;

                    _location = value;
                    OnPropertyChanged(nameof(Location));
                }
            }

            public IDrawing Drawing
            {
                get => _drawing;
                set
                {
                    if (Equals(_drawing, value)) return;

                    _drawing = value;
                    OnPropertyChanged(nameof(Drawing));
                }
            }
        }
    }
}
