/*
 * Holds installation details consisting of a single DeviceInfo value, with a change notice raised
 * when that value differs.
 */
using System.Collections.Generic;
using Business.Contract.Model.Device;
using Business.Contract.Model.Installation;

namespace Business.Model.Entity.Installation
{
    internal class InstallationInfo : BaseEntity, IInstallationInfo
    {
        private DeviceInfo deviceInfo;

        public InstallationInfo(string id)
            : base(id)
        {

        }

        #region General Properties

        public DeviceInfo DeviceInfo
        {
            get
            {
                return deviceInfo;
            }

            set
            {
                // Uses the default comparer, which applies DeviceInfo's own equality if it defines
                // one. An equal value therefore raises no notice.
                if (EqualityComparer<DeviceInfo>.Default.Equals(deviceInfo, value))
                {
                    return;
                }

                deviceInfo = value;
                RaisePropertyChanged(nameof(DeviceInfo));
            }
        }

        #endregion
    }
}
