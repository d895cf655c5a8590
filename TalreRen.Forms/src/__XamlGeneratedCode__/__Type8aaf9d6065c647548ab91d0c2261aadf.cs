/*
 * Fills this resource dictionary at runtime by parsing the XAML markup that is tied to its type.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;



using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms;

namespace __XamlGeneratedCode__
{
	public partial class __Type8aaf9d6065c647548ab91d0c2261aadf
		: global::Xamarin.Forms.ResourceDictionary
	{
		void __InitComponentRuntime ()
		{
			// The type argument tells the loader which markup to read, and its entries are added
			// into this instance.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(__Type8aaf9d6065c647548ab91d0c2261aadf));
		}
	}
}
