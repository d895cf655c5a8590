/*
 * Provides an Init method that does nothing when called.
 */
namespace ApplicationService.Android;

public static class Services
{
  public static void Init()
  {
  }
}
