/*
 * Holds off reading the inner resolver from the given Lazy until the first setter lookup, then
 * forwards every lookup to the resolver that Lazy produced.
 */
using System;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class LazyFormFieldValueSetterResolverDecorator : IFormFieldValueSetterResolver
    {
        private readonly Lazy<IFormFieldValueSetterResolver> _lazyInnerResolver;

        public LazyFormFieldValueSetterResolverDecorator(Lazy<IFormFieldValueSetterResolver> lazyInnerResolver)
        {
            lazyInnerResolver.AssertNotNull(nameof(lazyInnerResolver));

            _lazyInnerResolver = lazyInnerResolver;
        }

        /// <summary>
        /// Each call reads Value: Lazy creates the inner resolver on the first read and returns
        /// that same instance afterwards, and the field template is passed through unchanged.
        /// </summary>
        public IFormFieldValueSetter<TFormFieldValue> GetFormFieldValueSetter<TFormFieldValue>(IFormFieldTemplate fieldTemplate)
               => _lazyInnerResolver.Value.GetFormFieldValueSetter<TFormFieldValue>(fieldTemplate);
    }
}
