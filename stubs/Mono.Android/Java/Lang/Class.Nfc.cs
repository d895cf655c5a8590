// Stands in for Java.Lang.Class.Name: the class's full name (here the .NET type's).
namespace Java.Lang
{
    public sealed partial class Class
    {
        public string Name => Type.FullName;
    }
}
