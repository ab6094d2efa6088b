/*
 * Looks up per-type SQL statements and parameter values for insert, delete, update and reload.
 * Each runtime type gets one ModelReflector, built on first request and cached in a static
 * dictionary shared by all later calls and threads. GetSql and GetValues read the same
 * DbOperateUnit for a given action, so the values come back in the order of that unit's property
 * list. A null model fails on its GetType call before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame
{
    /// <summary>
    /// Linq Sql生成用的元素，比如Insert的Sql语句及所需的参数
    /// </summary>
    static class SqlFactory
    {
        #region Find Reflector

        private static System.Collections.Concurrent.ConcurrentDictionary<Type, ModelReflector> _mrCache = new System.Collections.Concurrent.ConcurrentDictionary<Type, ModelReflector>();
        private static ModelReflector FindReflector(Type modelType)
        {
            ModelReflector mr = null;
            // The lock plus the second lookup means that threads missing together build at most
            // one reflector per type through this method. Callers that hit the cache never take
            // the lock.
            if (!_mrCache.TryGetValue(modelType, out mr))
            {
                lock (_mrCache)
                {
                    if (!_mrCache.TryGetValue(modelType, out mr))
                    {
                        mr = new ModelReflector(modelType);
                        _mrCache.TryAdd(modelType, mr);
                    }
                }
            }

            return mr;
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// 利用指定对象的元数据自动生成指定Action的Sql，ps使用DbOperateUnit包装得到的结果
        /// </summary>
        /// <param name="model">对象</param>
        /// <param name="action">类型</param>
        /// <returns>生成的SQL</returns>
        /// <exception cref="InvalidOperationException">当不能确认一个唯一的键异常</exception>
        public static string GetSql(object model, DbOperateAction action)
        {
            // The runtime type is the cache key, so a derived model type gets its own reflector
            // rather than its base type's.
            ModelReflector mr = FindReflector(model.GetType());

            switch (action)
            {
                case DbOperateAction.Insert:
                    return mr.Insert.Sql;
                case DbOperateAction.Delete:
                    return mr.Delete.Sql;
                case DbOperateAction.Update:
                    return mr.Update.Sql;
                case DbOperateAction.Reload:
                    return mr.Reload.Sql;
                default:
                    // Any action other than the four handled here throws rather than returning
                    // null.
                    throw new NotSupportedException("this action not supported now!");
            }
        }

        /// <summary>
        /// 获得需要的参数值
        /// </summary>
        /// <param name="model">带有属性的实体对象</param>
        /// <param name="action">dao方法</param>
        /// <returns>值得数组，用于产生sql语句所需的参数</returns>
        public static object[] GetValues(object model, DbOperateAction action)
        {
            ModelReflector mr = FindReflector(model.GetType());
            IEnumerable<object> result = null;
            switch (action)
            {
                case DbOperateAction.Insert:
                    // Select is lazy, so the property getters run inside the ToArray below, in
                    // list order; for example, properties A then B give the values {A, B}.
                    result = mr.Insert.Properties.Select(p => p.GetValue(model, null));
                    break;
                case DbOperateAction.Delete:
                    result = mr.Delete.Properties.Select(p => p.GetValue(model, null));
                    break;
                case DbOperateAction.Update:
                    result = mr.Update.Properties.Select(p => p.GetValue(model, null));
                    break;
                case DbOperateAction.Reload:
                    result = mr.Reload.Properties.Select(p => p.GetValue(model, null));
                    break;
                default:
                    throw new NotSupportedException("this action not supported now!");
            }
            return result.ToArray();
        }

        public static IList<PropertyInfo> GetDBGeneratedProperties(object model)
        {
            ModelReflector mr = FindReflector(model.GetType());
            // Only the runtime type of model matters here; none of its property values are read.
            return mr.DBGeneratedProperties;
        }

        #endregion
    }
}
