using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Reusable
{
    public static class BindablePropertyExtension
    {
        /// <summary>
        /// Creates the bindable property the calling field declares: "FooProperty" registers "Foo".
        /// </summary>
        public static BindableProperty Create<TDeclaringType, TReturnType>([CallerMemberName] string fieldName = null)
        {
            var propertyName = fieldName.EndsWith("Property") ? fieldName.Substring(0, fieldName.Length - "Property".Length) : fieldName;
            return BindableProperty.Create(propertyName, typeof(TReturnType), typeof(TDeclaringType));
        }
    }
}
