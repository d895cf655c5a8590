// Stands in for Java.Lang.String (the Forms platform's pieces): a string of the characters given.
namespace Java.Lang
{
    public sealed partial class String
    {
        public String(char[] value)
            : this(new string(value))
        {
        }
    }
}
