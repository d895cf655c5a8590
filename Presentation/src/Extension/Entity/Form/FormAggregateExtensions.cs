/*
 * Wraps an aggregate's form in a new FormContext. No other aggregate member is carried over.
 */
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Form
{
	public static class FormAggregateExtensions
	{
		public static IFormContext ToFormContext(this IFormAggregate aggregate) =>
            new FormContext
			{
				Form = aggregate.Form
			};
	}
}
