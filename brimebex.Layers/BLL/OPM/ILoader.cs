using System;
using brimebex.Layers.BLL.OPM.Models;

namespace brimebex.Layers.BLL.OPM
{
    /// <summary>
    /// 根据 索引值 和 索引名 加载 模型
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TIndex"></typeparam>
    public interface ILoader<TModel, TIndex> : IDisposable
        where TModel : ModelBase
    {
        /// <summary>
        /// indexName says which index indexValue belongs to, so one loader can serve several keys.
        /// </summary>
        TModel Load(TIndex indexValue, string indexName);
    }
}
