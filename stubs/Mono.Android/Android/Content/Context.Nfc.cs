// Stands in for the Android.Content members the NFC scanner calls: the app's own permission check (the permissions
// the app declares, as NFC, are granted) and an intent filter's data types and categories.
using System.Collections.Generic;

namespace Android.Content
{
    public partial class Context
    {
        public virtual Android.Content.PM.Permission CheckCallingOrSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
    }

    public partial class IntentFilter
    {
        private readonly List<string> _dataTypes = new List<string>();
        private readonly List<string> _categories = new List<string>();

        public void AddDataType(string type) => _dataTypes.Add(type);

        public void AddCategory(string category) => _categories.Add(category);
    }
}
