/*
 * Lazily created shared registry that forwards icon lookups to a resolver the app assigns. With no
 * resolver, every lookup returns false and a null icon.
 */
using Xamarin.Forms;

using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Toolkit.XF.Resources.FontIcon
{
	public class FontIconRegistry
	{
		static FontIconRegistry _instance;
		public static FontIconRegistry Instance
		{
			get
			{
				if (_instance == null) _instance = new FontIconRegistry();
				return _instance;
			}
		}

		public IFontIconResolver FontIconResolver { get; set; }

		public bool TryGetFontIcon(string key, out TalreRen.Toolkit.XF.Controls.FontIcon fontIcon)
		{
			if (FontIconResolver == null)
			{
				fontIcon = null;
				return false;
			}

			return FontIconResolver.TryGetFontIcon(key, out fontIcon);
		}
	}
}
