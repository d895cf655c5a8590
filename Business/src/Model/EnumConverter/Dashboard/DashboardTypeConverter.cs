/*
 * Maps dashboard type strings to DashboardType with an exact, case-sensitive switch whose default
 * arm returns Unknown for null or unlisted input.
 */
using Business.Contract.Model.Dashboard;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Dashboard
{
    class DashboardTypeConverter : AbstractEnumConverter<DashboardType>
    {
        public override DashboardType FromString(string value)
        {
            switch (value)
            {
                // Casing matters here: "powerBIDashboard" matches, but "PowerBIDashboard" or
                // "powerbidashboard" would return Unknown.
                case "powerBIDashboard": return DashboardType.PowerBIDashboard;
                case "powerBIReport": return DashboardType.PowerBIReport;
                case "iframe": return DashboardType.IFrame;
                default: return DashboardType.Unknown;
            }
        }
    }
}
