/*
 * XAML extension that resolves IconName through the shared FontIconRegistry. It yields null for a
 * null name or a failed lookup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Resources.FontIcon
{
	[ContentProperty(nameof(IconName))]
	public class FontIconRegistryExtension : IMarkupExtension
	{
		public string IconName { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (IconName == null) return null;

			if (FontIconRegistry.Instance.TryGetFontIcon(IconName, out TalreRen.Toolkit.XF.Controls.FontIcon icon)) return icon;

			return null;
		}
	}
}
