/*
 * Reads a typed value from a JSON node and reports success instead of throwing. If the node does
 * not hold that type, it reads the node as a string and converts it with Convert.ChangeType.
 */
using System;
using System.Text.Json.Nodes;

namespace ApplicationService.Media.ExternalCamera.OSC
{
    public static class JsonNodeExtensions
    {
        public static bool TryGetValue<T>(this JsonNode node, out T value)
        {
            try
            {
                value = node.GetValue<T>();

                return true;
            }
            catch
            {
                try
                {
                    // some values are given as string only..
                    var stringValue = node.GetValue<string>();
                    value = (T)Convert.ChangeType(stringValue, typeof(T));
                    return true;
                }
                catch
                {

                }
            }

            // Both attempts failed, so the caller gets default(T), for example 0 for long.
            value = default;
            return false;
        }
    }
}
