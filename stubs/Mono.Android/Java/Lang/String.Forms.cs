// Stands in for Java.Lang.String and ICharSequence: a text.
namespace Java.Lang
{
    public partial interface ICharSequence
    {
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }
}
