/*
 * Reads a member of a dynamic object by trying candidate names in turn, and tests a dynamic value
 * for null or DBNull.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Realms;

namespace Business.Implementation.Service.DataMigration
{
    public static class MigrationHelper
    {
        /// <summary>
        /// Returns the first name that binds and reads without throwing. The value is cast with as,
        /// so a member that exists but has another type gives null rather than moving on to the
        /// next name. Objects that are not dynamic providers, and an empty name list, end in the
        /// exception below.
        /// </summary>
        public static T TryGetProperty<T>(dynamic d, params string[] propertyNames)
            where T : class
        {
            if (d is IDynamicMetaObjectProvider ddynamic)
            {
                Type type = d.GetType();
                var parameter = Expression.Parameter(typeof(object));
                DynamicMetaObject metaObj = ddynamic.GetMetaObject(parameter);

                foreach (string propName in propertyNames)
                {
                    try
                    {
                        var binder = (GetMemberBinder) Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                            Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None,
                            propName, type,
                            new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[]
                            {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)
                            });
                        DynamicMetaObject result = metaObj.BindGetMember(binder);

                        // Binder results may jump to the call-site update label, so the block
                        // declares it for the lambda to compile. The lambda takes the object as
                        // its only argument.
                        var lambda = Expression.Lambda(
                            Expression.Block(
                                Expression.Label(System.Runtime.CompilerServices.CallSiteBinder.UpdateLabel),
                                result.Expression),
                            parameter).Compile();

                        var obj = lambda.DynamicInvoke(d);
                        return obj as T;
                    }
                    catch
                    {
                        // Any binding or reading failure, such as a missing member, moves on to
                        // the next name.
                        continue;       
                    }
                }
            }

            throw new Exception("No matching property");
        }

        public static bool DynamicObjectIsNull(dynamic obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return true;
            }
            
            // DBNull counts as null, so database-style empty values are treated like missing ones.
            if (obj.GetType() == typeof(DBNull))
            {
                return true;
            }

            return false;
        }
    }
}
