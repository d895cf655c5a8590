// Stands in for Android.Resource: the ids of the platform's attributes the head names, with Android's values.
namespace Android
{
    public partial class Resource
    {
        public partial class Attribute
        {
            public const int StateEnabled = 16842910;

            public const int StateFocused = 16842908;
        }
    }
}
