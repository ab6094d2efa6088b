/*
 * Keeps one instance per model type and key, so that repeated loads of the same record resolve to
 * the same object. Each model's runtime type gets its own SingleTypeMap, created the first time
 * that type is seen. Lookups, registration and deletion all go through that per-type map. Batch
 * methods reuse the last type map while consecutive models share a type.
 */
using brimebex.Common;
using brimebex.Layers.BLL.ORM.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace brimebex.Layers.BLL.ORM.Map
{
    public class Map<TKey> : IMap<TKey>
    {
        private IDictionary<Type, ISingleTypeMap<IModel<TKey>, TKey>> _dic;

        public Map()
        {
            _dic = new Dictionary<Type, ISingleTypeMap<IModel<TKey>, TKey>>();
        }
        /// <summary>
        /// Never returns null: an unknown type gets an empty map registered on first use, so even
        /// Find registers a map.
        /// </summary>
        private ISingleTypeMap<IModel<TKey>, TKey> FindTypeMap(Type type)
        {
            ISingleTypeMap<IModel<TKey>, TKey> typeMap;
            if (!_dic.TryGetValue(type, out typeMap))
            {
                typeMap = new SingleTypeMap<IModel<TKey>, TKey>();
                _dic.Add(type, typeMap);
            }
            return typeMap;
        }

        public IModel<TKey> Find(Type modelType, TKey key)
        {
            Assert.IsNotNull(modelType);

            var typeMap = FindTypeMap(modelType);

            return typeMap.Find(key);
        }
        /// <summary>
        /// Copies the models into an array, swaps in already known instances and returns that
        /// array, leaving the source sequence unchanged.
        /// </summary>
        public IModel<TKey>[] ReplaceIfExists(IEnumerable<IModel<TKey>> models)
        {
            Assert.IsNotNull(models);
            var array = models.ToArray();
            ReplaceIfExists(array);
            return array;
        }
        public void ReplaceIfExists(IModel<TKey>[] models)
        {
            Assert.IsNotNull(models);
            Type lastModelType = null;
            ISingleTypeMap<IModel<TKey>, TKey> typeMap = null;
            for (int i = 0, l = models.Length; i < l; i++)
            {
                var model = models[i];
                Assert.IsNotNull(model);
                var modelType = model.GetType();
                // Example: for models of types A, A, B the map is looked up twice, for A and then
                // for B. Alternating types A, B, A cause three lookups.
                if (modelType != lastModelType)
                {
                    typeMap = FindTypeMap(modelType);
                    lastModelType = modelType;
                }
                var m = typeMap.Find(model.Key);
                // Example: if key 7 of this type is already known, models[i] is replaced by that
                // known instance; otherwise this model becomes the known one for key 7.
                if (m != null)
                {
                    models[i] = m;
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
            Type lastModelType = null;
            ISingleTypeMap<IModel<TKey>, TKey> typeMap = null;
            foreach (var m in models)
            {
                Assert.IsNotNull(m);
                var modelType = m.GetType();
                if (modelType != lastModelType)
                {
                    typeMap = FindTypeMap(modelType);
                    lastModelType = modelType;
                }
                typeMap.RegisterLoaded(m);
            }
        }
        public void RegisterDeleted(IModel<TKey> model)
        {
            Assert.IsNotNull(model);
            var typeMap = FindTypeMap(model.GetType());
            typeMap.RegisterDeleted(model);
        }
    }
}
