/*
 * Extends the text helper with a serializer that maps an expected value type to a success flag and
 * a string, kept in a read-only field. No base member is overridden here.
 */
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.Template;
using System;

namespace Business.Implementation.Helper.Field
{
    internal class GenericTextTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TExpectedValue>
        : GenericTextTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private readonly Func<TExpectedValue, (bool success, string value)> _valueSerializer;

        /// <summary>
        /// The content type goes straight to the base constructor; only the serializer is kept in
        /// this class.
        /// </summary>
        public GenericTextTypedFieldTemplateHelper(TContentType handlingFieldContentType,
            Func<TExpectedValue, (bool success, string value)> valueSerializer) : base(handlingFieldContentType)
        {
            _valueSerializer = valueSerializer;
        }
    }
}
