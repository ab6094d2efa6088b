/*
 * Declares a disposable loader that fetches one model by an index value and the name of that
 * index.
 */
using System;

using brimebex.Layers.BLL.ORM.Models;

namespace brimebex.Layers.BLL.ORM
{
    /// <summary>
    /// TModel must derive from ModelBase, while TIndex has no constraint.
    /// </summary>
    public interface ILoader<TModel, TIndex>
        : IDisposable
        where TModel : ModelBase
    {
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="indexValue">要加载的关联实体的索引键。</param>
        /// <param name="indexName">要加载的关联实体的索引键的名字。</param>
        TModel Load(TIndex indexValue, string indexName);

    }
}
