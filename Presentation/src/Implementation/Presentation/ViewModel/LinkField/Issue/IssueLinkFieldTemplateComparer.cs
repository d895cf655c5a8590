/*
 * Orders issue link field templates ascending by the Sort value of each template's field box. The
 * non-generic overload casts both sides with as, so a link template of another kind becomes null
 * and is ordered like a missing entry.
 */
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.LinkField;
using System.Collections.Generic;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Issue
{
    public class IssueLinkFieldTemplateComparer : IComparer<ILinkFieldTemplate<IIssueFieldTemplate>>, IComparer<ILinkFieldTemplate>
    {
        public int Compare(ILinkFieldTemplate x, ILinkFieldTemplate y)
            => Compare(x as ILinkFieldTemplate<IIssueFieldTemplate>, y as ILinkFieldTemplate<IIssueFieldTemplate>);

        public int Compare(ILinkFieldTemplate<IIssueFieldTemplate> x, ILinkFieldTemplate<IIssueFieldTemplate> y)
        {
            // When either side is null, the default object comparer decides, which puts null before
            // non-null; a null template likewise sorts before a non-null one.
            if (x?.Template == null || y?.Template == null)
            {
                // The bool arguments are swapped so that false < true places the side whose
                // template is null first. When both templates are null the result is 0.
                return x == null || y == null
                    ? Comparer<object>.Default.Compare(x, y)
                    : Comparer<bool>.Default.Compare(y.Template == null, x.Template == null);
            }

            IssueFieldTemplateFieldBox xFieldBox = x.Template.FieldBox;
            IssueFieldTemplateFieldBox yFieldBox = y.Template.FieldBox;
            // For example, Sort 2 against Sort 5 gives a negative result, so the first template
            // sorts earlier. Equal Sort values compare as 0.
            return Comparer<int>.Default.Compare(xFieldBox.Sort, yFieldBox.Sort);
        }
    }
}
