// Stands in for Java.Lang.Integer, a boxed int.
namespace Java.Lang
{
    public partial class Integer : Object
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public int IntValue() => _value;

        public static implicit operator int(Integer value) => value._value;

        public static explicit operator Integer(int value) => new Integer(value);

        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
