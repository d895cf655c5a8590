/*
 * XAML extension that produces a one-way binding to the shared Translator's indexer. For example,
 * Text="Hello" becomes Path "[Hello]", which re-reads the translation when the Translator raises
 * PropertyChanged.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Resources.i18n
{
	[ContentProperty(nameof(Text))]
	public class TranslateExtension : IMarkupExtension<BindingBase>
	{
		public String Text { get; set; }

		public BindingBase ProvideValue(IServiceProvider serviceProvider)
		{
			return new Binding { Mode = BindingMode.OneWay, Path = "[" + Text + "]", Source = Translator.Instance };
		}

		/// <summary>
		/// The non-generic interface member forwards to the typed one.
		/// </summary>
		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
	}
}
