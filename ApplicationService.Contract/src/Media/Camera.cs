/*
 * Which device camera to use; Front is zero, so it is the default.
 */
namespace ApplicationService.Contract.Media
{
    public enum Camera
    {
        Front = 0,

        Rear = 1
    }
}
