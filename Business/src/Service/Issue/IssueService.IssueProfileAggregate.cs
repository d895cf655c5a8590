/*
 * Bundles an issue profile with display details of its template (icon, title, draft status colour
 * and custom positioning flag) as a change-notifying aggregate rooted at the profile. Each setter
 * compares the new value with the stored one and calls OnPropertyChanged with the property's name
 * only when they differ.
 */
using System.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Model;

namespace Business.Service.Issue
{
    internal partial class IssueService
    {
        private class IssueProfileAggregate : BaseAggregate<IIssueProfile>, IIssueProfileAggregate
        {
            private IIssueProfile _issueProfile;
            private string _issueTemplateIcon;
            private string _issueTemplateTitle;
            private Color _issueDraftStatusColor;
            private bool _issueTemplateUsingCustomPositioning;

            /// <summary>
            /// The properties start at their defaults: null strings, the default Color and false.
            /// </summary>
            public IssueProfileAggregate(IIssueProfile rootEntity)
                    : base(rootEntity)
            {
            }

            public IIssueProfile IssueProfile
            {
                get => _issueProfile;
                set
                {
                    if (Equals(_issueProfile, value)) return;

                    _issueProfile = value;
                    OnPropertyChanged(nameof(IssueProfile));
                }
            }

            public string IssueTemplateIcon
            {
                get => _issueTemplateIcon;
                set
                {
                    // string.Equals compares ordinally and case-sensitively, so two nulls count as
                    // equal but null and an empty string do not.
                    if (string.Equals(_issueTemplateIcon, value)) return;

                    _issueTemplateIcon = value;
                    OnPropertyChanged(nameof(IssueTemplateIcon));
                }
            }

            public string IssueTemplateTitle
            {
                get => _issueTemplateTitle;
                set
                {
                    if (string.Equals(_issueTemplateTitle, value)) return;

                    _issueTemplateTitle = value;
                    OnPropertyChanged(nameof(IssueTemplateTitle));
                }
            }

            public Color IssueDraftStatusColor
            {
                get => _issueDraftStatusColor;
                set
                {
                    // Color's == operator compares the colour value and also how the Color was
                    // made, so a named colour and the same ARGB value built another way count as
                    // different and raise a change.
                    if (_issueDraftStatusColor == value) return;

                    _issueDraftStatusColor = value;
                    OnPropertyChanged(nameof(IssueDraftStatusColor));
                }
            }

            public bool IssueTemplateUsingCustomPositioning
            {
                get => _issueTemplateUsingCustomPositioning;
                set
                {
                    if (_issueTemplateUsingCustomPositioning == value) return;

                    _issueTemplateUsingCustomPositioning = value;
                    OnPropertyChanged(nameof(IssueTemplateUsingCustomPositioning));
                }
            }
        }
    }
}
