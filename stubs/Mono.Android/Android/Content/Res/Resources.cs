// Stands in for Android.Content.Res.Resources. The app's resources are found by name, as follows:
// - ids: each part's generated Resource class (any class named Resource, with nested Layout, Id, String, Color,
//   Drawable... classes of int fields) gives each id its name; the ids keep their values. A name no Resource
//   class holds (an @+id/ in a layout only) gets an id of its own on first use.
// - files: a part ships its resources as embedded resources named Resources/layout/NAME.xml and
//   Resources/values/NAME.xml (the part's csproj embeds its src/Resources/**/*.xml under those names).
//   GetString and GetColor read <string name> and <color name> in the values files; LayoutInflater reads the
//   layout file of the id's name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<(string Kind, int Id), string> _names = new Dictionary<(string, int), string>();
        private static readonly Dictionary<(string Kind, string Name), int> _ids = new Dictionary<(string, string), int>();
        private static readonly Dictionary<(string Kind, string Name), string> _values = new Dictionary<(string, string), string>();
        private static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        private static int _nextId = 0x7f7f0000;

        public static Resources System => Android.App.Application.Context.Resources;

        public Configuration Configuration { get; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id) => GetValue("string", id);

        public string GetString(int id, params object[] formatArgs) => string.Format(CultureInfo.CurrentCulture, GetString(id), formatArgs);

        public Android.Graphics.Color GetColor(int id) => GetColor(id, null);

        public Android.Graphics.Color GetColor(int id, Theme theme) => Android.Graphics.Color.ParseColor(ResolveText(GetValue("color", id)));

        /// <summary>
        /// Nothing is drawn here: a drawable resource is its id and name.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => new Android.Graphics.Drawables.ResourceDrawable(id, NameOf("drawable", id));

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => GetDrawable(id, null);

        /// <summary>
        /// The id that a resource of the kind has under the name (0 where there is none), as on Android.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            lock (_lock)
            {
                Scan();
                return _ids.TryGetValue((defType, name), out var id) ? id : 0;
            }
        }

        public string GetResourceEntryName(int resid) => NameOf(null, resid);

        /// <summary>
        /// Text as a layout gives it: a @string/ reference is read, anything else is the text itself.
        /// </summary>
        internal string ResolveText(string text) =>
            text.StartsWith("@string/", StringComparison.Ordinal) || text.StartsWith("@color/", StringComparison.Ordinal)
                ? ResolveText(GetValue(text.Substring(1, text.IndexOf('/') - 1), GetIdentifierOf(text)))
                : text;

        /// <summary>
        /// The id of a reference such as @+id/name, @id/name or @layout/name.
        /// </summary>
        internal static int GetIdentifierOf(string reference)
        {
            var slash = reference.IndexOf('/');
            var kind = reference.Substring(1, slash - 1).TrimStart('+');
            var name = reference.Substring(slash + 1);
            lock (_lock)
            {
                Scan();
                if (!_ids.TryGetValue((kind, name), out var id))
                {
                    id = _nextId++;
                    _ids[(kind, name)] = id;
                    _names[(kind, id)] = name;
                }
                return id;
            }
        }

        internal static XElement ReadLayout(int id)
        {
            var name = NameOf("layout", id);
            using var stream = OpenShipped($"Resources/layout/{name}.xml")
                ?? throw new NotFoundException($"Resources/layout/{name}.xml is shipped by no part.");
            return XDocument.Load(stream).Root;
        }

        /// <summary>
        /// The file a part ships as an embedded resource of the name, or null where none does.
        /// </summary>
        internal static System.IO.Stream OpenShipped(string name) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .Select(a => a.GetManifestResourceStream(name))
                .FirstOrDefault(stream => stream != null);

        /// <summary>
        /// The view class a layout element names: a class of the name in Android.Widget or Android.Views, else in the
        /// namespace its Java package names, else any view class of the name.
        /// </summary>
        internal static Type FindViewType(string elementName)
        {
            var dot = elementName.LastIndexOf('.');
            var package = dot < 0 ? null : elementName.Substring(0, dot).ToLowerInvariant();
            var name = elementName.Substring(dot + 1);
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(LoadableTypes)
                .Where(t => t.Name == name && typeof(Android.Views.View).IsAssignableFrom(t) && !t.IsAbstract)
                .ToList();
            return candidates.FirstOrDefault(t => package == null && (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views"))
                ?? candidates.FirstOrDefault(t => package != null && package.EndsWith(t.Namespace.ToLowerInvariant(), StringComparison.Ordinal))
                ?? candidates.FirstOrDefault()
                ?? throw new InvalidOperationException($"No view class stands for <{elementName}>.");
        }

        private static string GetValue(string kind, int id)
        {
            var name = NameOf(kind, id);
            lock (_lock)
            {
                return _values.TryGetValue((kind, name), out var value)
                    ? value
                    : throw new NotFoundException($"No {kind} named {name} in any Resources/values/*.xml.");
            }
        }

        private static string NameOf(string kind, int id)
        {
            lock (_lock)
            {
                Scan();
                if (kind == null)
                {
                    var any = _names.FirstOrDefault(n => n.Key.Id == id);
                    if (any.Value != null)
                    {
                        return any.Value;
                    }
                }
                else if (_names.TryGetValue((kind, id), out var name))
                {
                    return name;
                }
                throw new NotFoundException($"Resource ID #0x{id:x}");
            }
        }

        /// <summary>
        /// Reads the Resource classes and values files of the assemblies loaded since the last call.
        /// </summary>
        private static void Scan()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !_scanned.Contains(a)).ToList())
            {
                _scanned.Add(assembly);
                if (!assembly.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"))
                {
                    continue;
                }
                foreach (var kindType in LoadableTypes(assembly).Where(t => t.DeclaringType?.Name == "Resource"))
                {
                    var kind = char.ToLowerInvariant(kindType.Name[0]) + kindType.Name.Substring(1);
                    foreach (var field in kindType.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        var id = (int)field.GetValue(null);
                        _names.TryAdd((kind, id), field.Name);
                        _ids.TryAdd((kind, field.Name), id);
                    }
                }
                foreach (var resourceName in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/", StringComparison.Ordinal)))
                {
                    using var stream = assembly.GetManifestResourceStream(resourceName);
                    foreach (var element in XDocument.Load(stream).Root.Elements())
                    {
                        _values[(element.Name.LocalName, (string)element.Attribute("name"))] = element.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The types of the assembly that load (those that name an assembly the host lacks are passed over).
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        public partial class Theme : Java.Lang.Object
        {
        }

        public partial class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        NightUndefined = 0,
        NightNo = 16,
        NightYes = 32,
        NightMask = 48
    }

    /// <summary>
    /// Stands in for Android.Content.Res.Configuration: the host's culture.
    /// </summary>
    public partial class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// The host shows no night mode.
        /// </summary>
        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;

        public Java.Util.Locale Locale => new Java.Util.Locale(CultureInfo.CurrentUICulture.Name);
    }
}
