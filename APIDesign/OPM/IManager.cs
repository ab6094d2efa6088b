/*
 * Contract for a per-model-type manager. It reads models by key, in full or by page, and creates
 * new ones. Inserts and deletes are queued and written by SaveAll. It also keeps an in-memory
 * cache that can be listed, filtered, sorted and binary-searched by key.
 */
using System;
using brimebex.Common;
using brimebex.Common.Data;

namespace APIDesign.OPM
{
    public interface IManager<TModel, TKey> : IDisposable
        where TModel : IModel
    {
        /// <summary>
        /// 用于直接操作数据库
        /// </summary>
        IDBAccesser DBProvider { get; }

        TModel GetByKey( TKey key );


        IModelCollection<TModel> GetAll();


        IModelCollection<TModel> GetAll( PagerInfo pi );


        TModel New();


        /// <summary>
        /// Queues the model only; the database sees it after SaveAll.
        /// </summary>
        void InsertOnSave( TModel model );


        /// <summary>
        /// 删除时，会清除掉缓存里的数据
        /// </summary>
        void DeleteOnSave( TModel model );


        /// <summary>
        /// 将更改保存至数据库
        /// 如果要保存的是个非常大的集合，则需要将Context切换为支持垃圾回收的会话
        /// </summary>
        Result SaveAll();

        /// <summary>
        /// 假定缓存中的已经是经过排序的
        /// 根据key二分查找模型
        /// </summary>
        TModel BinarySearchCache( TKey key );


        IModelCollection<TModel> GetAllCache();


        IModelCollection<TModel> FindCacheByCondition( Func<TModel, bool> condition );

        /// <summary>
        /// Reports whether the cache is sorted, the condition BinarySearchCache's lookup assumes.
        /// </summary>
        bool CacheSorted { get; }

        void SortCache( bool keepSorting );


        void ClearCache();
    }
}
