/*
 * Identity map that keeps one SingleTypeMap per exact runtime model type, so each key is held once
 * per type and freshly loaded objects can be swapped for instances already in memory. FindTypeMap
 * creates a type map the first time a type is seen, even on a plain Find, and every other method
 * goes through it. ReplaceIfExists and RegisterLoaded walk their input while remembering the last
 * type map used, so a run of models of the same type costs one dictionary lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Models;

namespace brimebex.Layers.BLL.OPM.Map
{
    /// <summary>
    /// 定义 map 的 工厂 和 返回他们的 API
    /// 定义 map 接口 别名： dictionary of map
    /// 
    /// 这个类型的实例用于 保存 所有 以这个主键类型赋值的实例对象（免得 重新加载）
    /// </summary>
    /// <typeparam name="TKey">Type </typeparam>
    public class Map<TKey> : IMap<TKey>
    {
        /// <summary>
        /// Filled from GetType(), not from a declared type, so a subclass instance lives in its own
        /// map apart from its base type.
        /// </summary>
        private readonly IDictionary<Type, ISingleTypeMap<IModel<TKey>, TKey>> _dic;

        /// <summary>
        /// Initializes a new instance of the <see cref="Map{TKey}"/> class.
        /// </summary>
        public Map()
        {
            _dic=new Dictionary<Type, ISingleTypeMap<IModel<TKey>, TKey>>();
        }
        /// <summary>
        /// Creates and stores a type map on first use, so a lookup for an unseen type leaves an
        /// empty entry behind.
        /// </summary>
        private ISingleTypeMap<IModel<TKey>, TKey> FindTypeMap(Type type)
        {
            ISingleTypeMap<IModel<TKey>, TKey> typeMap;
            if (_dic.TryGetValue(type, out typeMap) == false)
            {
                typeMap = new SingleTypeMap<IModel<TKey>, TKey>();
                _dic.Add(type, typeMap);
            }
            return typeMap;
        }
        #region Implementation of IMap<TKey>

        public IModel<TKey> Find(Type modelType, TKey key)
        {
            Assert.IsNotNull(modelType);

            //如果 查询类型 对应的 单类型Map 不存在，则新建一个；否则 直接 查询
            var typeMap = FindTypeMap(modelType);
            return typeMap.Find(key);
        }

        /// <summary>
        /// Replaces if exists.
        /// </summary>
        /// <param name="models">The models.</param>
        /// <returns>non-null</returns>
        public IModel<TKey>[] ReplaceIfExists(IEnumerable<IModel<TKey>> models)
        {
            Assert.IsNotNull(models);

            // Copying into an array first lets the replacements made in place reach the caller
            // through the returned array.
            var modelArray = models.ToArray();
            ReplaceIfExists(modelArray);
            return modelArray;
        }

        /// <summary>
        /// Replaces if exists.
        /// </summary>
        /// <param name="models">The models.</param>
        public void ReplaceIfExists(IModel<TKey>[] models)
        {
            Assert.IsNotNull((object[])models);
            Type theLastType = null;
            ISingleTypeMap<IModel<TKey>,TKey> typeMap=null;

            // Example: with A(1) already registered, input [new A(1), A(2), B(1)] becomes
            // [registered A(1), A(2), B(1)], and A(2) and B(1) are registered in their own type
            // maps.
            for (int i = 0, length = models.Length; i < length; i++)
            {
                IModel<TKey> model = models[i];
                Assert.IsNotNull(model);

                var theCurrentType = model.GetType();
                if (theCurrentType!=theLastType)
                {
                    typeMap = FindTypeMap(theCurrentType);
                    theLastType = theCurrentType;
                }
                IModel<TKey> foundModel = typeMap.Find(model.Key);
                if (foundModel != null)
                {
                    models[i] = foundModel;
                }
                else
                {
                    typeMap.RegisterLoaded(model);
                }
            }
        }

        public void RegisterLoaded(IModel<TKey> model)
        {
            Assert.IsNotNull(model);
            var typeMap = FindTypeMap(model.GetType());
            typeMap.RegisterLoaded(model);
        }

        public void RegisterLoaded(IEnumerable<IModel<TKey>> models)
        {
            Assert.IsNotNull(models);
            Type theLastType = null;
            ISingleTypeMap<IModel<TKey>, TKey> typeMap=null;
            foreach (var model in models)
            {
                Assert.IsNotNull(model);
                var theCurrentType = model.GetType();
                if (theCurrentType != theLastType)
                {
                    typeMap = FindTypeMap(theCurrentType);
                    theLastType = theCurrentType;
                }
                typeMap.RegisterLoaded(model);
            }
        }

        /// <summary>
        /// SingleTypeMap removes by the list's equality test on the instance, not by key.
        /// </summary>
        public void RegisterDeleted(IModel<TKey> model)
        {
            Assert.IsNotNull(model);
            var typeMap = FindTypeMap(model.GetType());
            typeMap.RegisterDeleted(model);
        }

        #endregion
    }
}
