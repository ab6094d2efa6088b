/*
 * Read-only record of pending inserts, updates and keyed deletes for one model type. The merging
 * constructor unions each of the three lists from two collections, dropping duplicates by default
 * equality; a Deletes pair repeats only when both key and flag match. Example: inserts [a, b] and
 * [b, c] merge to [a, b, c].
 */
#region

using System.Collections.Generic;
using System.Linq;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Map;
using brimebex.Layers.BLL.OPM.Managers;
using brimebex.Layers.BLL.OPM.Models;

#endregion

namespace brimebex.Layers
{
    /// <summary>
    /// 描述 一些 变化
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    public class ChangeCollection<TModel, TKey>
    {
        public ChangeCollection(ChangeCollection<TModel, TKey> one, ChangeCollection<TModel, TKey> two)
        {
            Deletes = new ImmutableList<KeyValuePair<TKey, bool>>(one.Deletes.Union(two.Deletes));
            Inserts = new ImmutableList<TModel>(one.Inserts.Union(two.Inserts));
            Updates = new ImmutableList<TModel>(one.Updates.Union(two.Updates));
        }

        public ChangeCollection(IEnumerable<TModel> inserts,
                                IDictionary<TKey, bool> deletes, IEnumerable<TModel> updates)
        {
            Deletes = new ImmutableList<KeyValuePair<TKey, bool>>(deletes);
            Inserts = new ImmutableList<TModel>(inserts);
            Updates = new ImmutableList<TModel>(updates);
        }

        public IList<KeyValuePair<TKey, bool>> Deletes { get; private set; }

        public IList<TModel> Inserts { get; private set; }

        public IList<TModel> Updates { get; private set; }

        public int Count
        {
            get
            {
                // The three counts are simply added, so a model present in both Inserts and
                // Updates is counted twice.
                return Deletes.Count + Inserts.Count + Updates.Count;
            }
        }
    }
}
