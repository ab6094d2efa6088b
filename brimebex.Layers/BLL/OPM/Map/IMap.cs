/*
 * Identity-map contract: look up a model by its type and key, register loaded or deleted models,
 * and swap duplicates for registered instances.
 */
using System;
using System.Collections.Generic;
using brimebex.Layers.BLL.OPM.Models;

namespace brimebex.Layers.BLL.OPM.Map
{
    public interface IMap<TKey>
    {
        IModel<TKey> Find(Type modelType, TKey key);

        void ReplaceIfExists(IModel<TKey>[] models);
        void RegisterLoaded(IModel<TKey> model);
        void RegisterLoaded(IEnumerable<IModel<TKey>> models);

        void RegisterDeleted(IModel<TKey> model);
    }
}
