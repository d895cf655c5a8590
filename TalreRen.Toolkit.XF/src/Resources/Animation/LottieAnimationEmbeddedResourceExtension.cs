/*
 * XAML extension that returns an embedded resource stream by name, adding ResourceIdPrefix unless
 * the name already starts with it. It searches ResourceAssembly when set, otherwise the assembly
 * of the running Application subclass. It returns null for a null Name or a resource that is not
 * found.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Resources.Animation
{
	[ContentProperty(nameof(Name))]
	public class LottieAnimationEmbeddedResourceExtension : IMarkupExtension
	{
		public static Assembly ResourceAssembly;
		public static string ResourceIdPrefix = string.Empty;

		public string Name { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Name == null) return null;

			// With the default empty prefix, StartsWith is true, so Name is used unchanged.
			string resourceId = Name.StartsWith(ResourceIdPrefix) ? Name : ResourceIdPrefix + Name;

			var assembly = ResourceAssembly ?? Application.Current.GetType().Assembly;
			return assembly.GetManifestResourceStream(resourceId);
		}
	}
}
