using System;
using brimebex.Common;

namespace Framework
{
    /// <summary>
    /// TKey must match the model's Id type. Managers are disposable, so dispose them after use.
    /// </summary>
    public interface IManager<TModel, TKey> : IDisposable where TModel : class , IModel<TKey>
    {
        TModel[] GetAll();

        TModel[] GetAll(PagerInfo pi);

        TModel GetByKey(TKey key);

        TModel New();

        /// <summary>
        /// 把该对象的插入操作缓冲到 Context 中，
        /// 只有调用了 <seealso cref="IManager{TModel,TKey}.Save()"/> 方法，才会进行相应的数据库操作。
        /// </summary>
        /// <param name="model">要插入的模型对象</param>
        void InsertOnSave(TModel model);

        /// <summary>
        /// 把该对象的删除操作缓冲到 Context 中，
        /// 只有调用了 <seealso cref="IManager{TModel,TKey}.Save()"/> 方法，才会进行相应的数据库操作。
        /// </summary>
        /// <param name="model">要删除的模型对象</param>
        void DeleteOnSave(TModel model);

        /// <summary>
        /// Commits the inserts and deletes queued by InsertOnSave and DeleteOnSave.
        /// </summary>
        Result Save();
    }
}
