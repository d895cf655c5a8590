namespace TalreRen.Forms.Droid
{
    public partial class Resource
    {
        public partial class Dimension
        {
            static Dimension()
            {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Dimension()
            {
            }
        }
    }
}
