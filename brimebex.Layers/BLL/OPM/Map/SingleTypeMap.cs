/*
 * Per-type store behind Map: a plain list of models, searched linearly with Key.Equals. The adding
 * methods store a model only when no model with its key is present, so the first instance stored
 * for a key is kept and later ones are dropped or swapped for it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Models;

#endregion

namespace brimebex.Layers.BLL.OPM.Map
{
    /// <summary>
    /// 这个 类的 实例 存在的 意义： 详见 Map
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    public class SingleTypeMap<TModel, TKey> : ISingleTypeMap<TModel, TKey>
        where TModel : class, IModel<TKey>
    {
        /// <summary>
        /// The List property returns this same list, not a copy.
        /// </summary>
        private IList<TModel> _list = new List<TModel>();

        #region ISingleTypeMap<TModel,TKey> Members

        public IList<TModel> List
        {
            get { return _list; }
        }

        public TModel Find(TKey key)
        {
            // Linear search; the first model whose Key equals the given key is returned, or null
            // when none matches.
            return List.FirstOrDefault(m => m.Key.Equals(key));
        }

        public TModel Find(Func<TModel, bool> comparer)
        {
            return List.FirstOrDefault(m => comparer.Invoke(m));
        }

        public void RegisterLoaded(TModel model)
        {
            Assert.IsNotNull(model);

            // 1. 不会 相同 主键对象 添加进队列
            if (List.All(m => m.Key.Equals(model.Key) == false))
            {
                List.Add(model);
            }
        }

        public void RegisterDeleted(TModel model)
        {
            Assert.IsNotNull(model);

            // Removal uses the list's equality test, so a different object with the same key stays
            // unless Equals compares keys.
            List.Remove(model);
        }

        public void RegisterDeleted(TKey key)
        {
            var thetarget = Find(key);
            if (thetarget != null)
            {
                List.Remove(thetarget);   
            }
        }

        /// <summary>
        /// A null model is ignored; otherwise the ref is pointed at the stored instance, or the
        /// model is stored if its key is new.
        /// </summary>
        public void ReplaceIfExists(ref TModel model)
        {
            if (model != null)
            {
                TModel reModel = Find(model.Key);
                if (reModel == null)
                {
                    List.Add(model);
                }
                else
                {
                    model = reModel;
                }
            }
        }

        public void ReplaceIfExists(TModel[] models)
        {
            Assert.IsNotNull((object[])models);
            for (int i = 0, length = models.Length; i < length; i++)
            {
                TModel model = models[i];
                Assert.IsNotNull(model);
                TModel reModel = Find(model.Key);
                if (reModel != null)
                {
                    models[i] = reModel;
                }
                else
                {
                    List.Add(model);
                }
            }
        }

        /// <summary>
        /// Returns a snapshot array that later registrations do not change.
        /// </summary>
        public TModel[] GetAllModelsLoaded()
        {
            return List.ToArray();
        }

        #endregion
    }
}
