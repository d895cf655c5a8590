/*
 * Base support configuration: id, creation time and the support provider it targets.
 */
using System;

namespace Business.Contract.Model.Support.Configuration
{ 
    public interface ISupportConfiguration
    {
        string Id { get; }
        DateTime CreatedDate { get; }
        SupportProvider Provider { get;  }
    }
}
