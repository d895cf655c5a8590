/*
 * Form-specific assignee that adds no state of its own. Its typed UpdateFrom hands the copy to the
 * Assignee base.
 */
using Business.Contract.Model.Form;

namespace Business.Model.Entity.Form
{
    internal class FormAssignee : Assignee.Assignee, IFormAssignee, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormAssignee>
    {
        public FormAssignee(string id)
            : base(id)
        {

        }

        #region Mapping

        /// <summary>
        /// Exists to satisfy ISynchronizableEntity&lt;IFormAssignee&gt;; all copying is done by the
        /// base UpdateFrom.
        /// </summary>
        public void UpdateFrom(IFormAssignee entity)
        {
            base.UpdateFrom(entity);
        }

        #endregion
    }
}
