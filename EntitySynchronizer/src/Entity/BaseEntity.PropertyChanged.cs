using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EntitySynchronizer.Entity
{
    public partial class BaseEntity
    {
        /// <summary>
        /// Raises PropertyChanged for the named property; without a name, for the calling property.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
