/*
 * Orders form link-field templates by where they sit in the document: by page number ascending,
 * then by the first field box's Y coordinate, then by its X coordinate, both ascending. The
 * non-generic overload funnels into the generic one, so both interfaces give the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Form.Field;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Form
{
    public class FormLinkFieldTemplateComparer : IComparer<ILinkFieldTemplate<IFormFieldTemplate>>, IComparer<ILinkFieldTemplate>
    {
        /// <summary>
        /// An item that is not a form template becomes null through the as cast and so sorts like a
        /// null item, ahead of any real form template.
        /// </summary>
        public int Compare(ILinkFieldTemplate x, ILinkFieldTemplate y)
        {
            return Compare(x as ILinkFieldTemplate<IFormFieldTemplate>, y as ILinkFieldTemplate<IFormFieldTemplate>);
        }

        public int Compare(ILinkFieldTemplate<IFormFieldTemplate> x, ILinkFieldTemplate<IFormFieldTemplate> y)
        {
            // A null item is ordered by the default object comparer, which puts null before
            // non-null; a null template likewise sorts before a non-null one.
            if (x?.Template is null || y?.Template is null)
                return x is null || y is null
                    ? Comparer<object>.Default.Compare(x, y)
                    : Comparer<bool>.Default.Compare(y.Template is null, x.Template is null);

            var xTemplate = x.Template;
            var yTemplate = y.Template;

            if (xTemplate.Page != yTemplate.Page)
                return Comparer<int>.Default.Compare(x.Template.Page, y.Template.Page);

            // Only the first field box decides a template's position; any further boxes are
            // ignored.
            var xFieldBox = xTemplate.FieldBoxes.FirstOrDefault();
            var yFieldBox = yTemplate.FieldBoxes.FirstOrDefault();

            //  we need them sorted Bottom-To-Top
            if (xFieldBox.Y != yFieldBox.Y)
                return Comparer<double>.Default.Compare(xFieldBox.Y, yFieldBox.Y);
            if (xFieldBox.X != yFieldBox.X)
                return Comparer<double>.Default.Compare(xFieldBox.X, yFieldBox.X);

            return 0;
        }
    }
}
