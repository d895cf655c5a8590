// Stands in for Java.Lang.Object (the Forms platform's pieces): disposing runs Dispose(bool), which views override.
namespace Java.Lang
{
    public partial class Object
    {
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
