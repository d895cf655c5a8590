/*
 * A Viewer specialised for forms; it adds no members and takes no id.
 */
using Business.Contract.Model.Form;

namespace Business.Model.Entity.Form
{
    internal class FormViewer : Viewer.Viewer, IFormViewer
    {
        public FormViewer()
        {
            
        }
    }
}
