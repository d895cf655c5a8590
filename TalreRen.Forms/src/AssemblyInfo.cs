using Xamarin.Forms.Xaml;

// All the app's XAML is compiled at build time (XamlC): a type, member or resource it names
// that nothing holds fails the build instead of the page when it opens.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
