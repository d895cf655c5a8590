/*
 * A marker attribute with no data; with no AttributeUsage, it may annotate any target.
 */
using System;

namespace CoreWebApi.Infrastructure.Json
{
    public class SkipEmptyStringAttribute : Attribute
    {
        public SkipEmptyStringAttribute()
        {
        }
    }
}
