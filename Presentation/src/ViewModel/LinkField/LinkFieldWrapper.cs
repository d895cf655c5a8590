/*
 * Bundles the parent entity, location context resolver, template, controller, history stream and
 * editability stream of one link field so they travel together as a single value. Its properties
 * are set once in the constructor and never change, and no argument is checked for null here. The
 * list view model sorts these wrappers and hands the chosen one to the link field service.
 */
using System;
using Business.Contract.Model;
using Presentation.Contract.Context;
using Presentation.Contract.Service.Item.Field.Link;

namespace Presentation.ViewModel.LinkField
{
    /// <summary>
    /// A wrapper data structure that includes link field information and link field data.
    /// </summary>
    public sealed class LinkFieldWrapper
    {
        public LinkFieldWrapper(
            IEntity parentEntity,
            ILocationContextResolver drawingContextResolver,
            ILinkFieldTemplate linkFieldTemplate,
            ILinkFieldController linkFieldController,
            IObservable<ILinkFieldHistory> historyObservable,
            IObservable<bool> isEditable)
        {
            ParentEntity = parentEntity;
            DrawingContextResolver = drawingContextResolver;
            LinkFieldTemplate = linkFieldTemplate;
            LinkFieldController = linkFieldController;
            HistoryObservable = historyObservable;
            IsEditable = isEditable;
        }

        public IEntity ParentEntity { get; }

        public ILinkFieldTemplate LinkFieldTemplate { get; }

        public ILinkFieldController LinkFieldController { get; }

        public ILocationContextResolver DrawingContextResolver { get; }

        public IObservable<ILinkFieldHistory> HistoryObservable { get; }

        public IObservable<bool> IsEditable { get; }
    }
}
