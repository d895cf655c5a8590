/*
 * Form-specific subscriber with no state of its own. Its typed UpdateFrom passes the copy on to
 * the Subscriber base.
 */
using Business.Contract.Model.Form;

namespace Business.Model.Entity.Form
{
    internal class FormSubscriber : Subscriber.Subscriber, IFormSubscriber, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormSubscriber>
    {
        public FormSubscriber(string id)
            : base(id)
        {

        }

        #region Mapping

        /// <summary>
        /// Provides the ISynchronizableEntity&lt;IFormSubscriber&gt; signature; the base UpdateFrom
        /// does the actual copying.
        /// </summary>
        public void UpdateFrom(IFormSubscriber entity)
        {
            base.UpdateFrom(entity);
        }


        #endregion
    }
}
