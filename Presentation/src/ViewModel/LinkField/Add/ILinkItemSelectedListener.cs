/*
 * Notified when an entity is selected or deselected; the in parameter lets a listener for a base
 * entity type serve derived entity types.
 */
using Business.Contract.Model;

namespace Presentation.ViewModel.LinkField.Add
{
    public interface ILinkItemSelectedListener<in TItem>
        where TItem : IEntity
    {
        void OnItemSelected(TItem item);

        void OnItemDeselected(TItem item);
    }
}
