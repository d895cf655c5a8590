/*
 * A snapshot holding a single CPU usage reading as a double.
 */
namespace ApplicationService.Contract.Device
{
    public interface ICPUInfo
    {
        double CPUUsage { get; }
    }
}
