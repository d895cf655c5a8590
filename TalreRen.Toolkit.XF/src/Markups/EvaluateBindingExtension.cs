/*
 * XAML markup extension that resolves a Binding once at load time and supplies the resulting value
 * rather than a live binding; any other content, including none, throws ArgumentException.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Toolkit.XF.Markups
{
	[ContentProperty(nameof(Binding))]
	public class EvaluateBindingExtension : IMarkupExtension
	{
		public object Binding { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Binding is Binding binding)
				return binding.Evaluate();
			else
				throw new ArgumentException("The provided value through the Binding property is not of of type Binding");
		}
	}
}
