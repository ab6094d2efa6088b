/*
 * Contracts for model stores keyed by TKey: the finder returns one model by key, all models, or
 * one page of them described by PagerInfo, and the manager adds SaveAll, which reports its outcome
 * as a Result.
 */
#region

using System;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Map;
using brimebex.Layers.BLL.OPM.Models;

#endregion

namespace brimebex.Layers.BLL.OPM.Managers
{
    /// <summary>
    /// 这个仅能用于 根据主键查询
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    public interface IModelFinder<TModel, TKey> : IDisposable
        where TModel : IModel<TKey>
    {
        TModel GetById(TKey key);
        TModel[] GetAll();
        TModel[] GetAll(PagerInfo pi);
    }

    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    public interface IModelManager<TModel, TKey> : IModelFinder<TModel, TKey>
        where TModel : IModel<TKey>
    {
        Result SaveAll();
    }
}
