using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// The toolkit's XAML schema: one xmlns for the namespaces that hold its views, behaviors,
// effects, converters and markup extensions.
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Behaviors")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Controls")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Controls.Field")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Converters")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Core")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Effects")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Markups")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Resources.Animation")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Resources.FontIcon")]
[assembly: XmlnsDefinition("http://talreren.co.uk/schemas/2022/toolkit", "TalreRen.Toolkit.XF.Resources.i18n")]

// The toolkit's XAML is compiled at build time (XamlC), as TalreRen.Forms' is.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
