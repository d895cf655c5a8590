/*
 * A named metadata entry holding either one attribute string or a dictionary of attributes; each
 * constructor sets the other one to null.
 */
using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    public class MetaData
    {
        public MetaData(string name, string singleAttr)
        {
            Name = name;
            SingleAttr = singleAttr;
            MultiAttr = null;
        }

        /// <summary>
        /// A call with only a name picks this overload, which leaves both attributes null.
        /// </summary>
        public MetaData(string name, IDictionary<string, string> multiAttr = null)
        {
            Name = name;
            SingleAttr = null;
            MultiAttr = multiAttr;
        }

        public string Name { get; }
        public string SingleAttr { get; }
        public IDictionary<string, string> MultiAttr { get; }
    }
}
