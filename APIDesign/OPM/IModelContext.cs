/*
 * Contract for a working context over one data source. It hands out managers, either newly created
 * or pooled, and exposes the database accessor they work through. It can take over another
 * context's managers, and it holds a model cache that can be seeded and cleared.
 */
using brimebex.Common.Data;

namespace APIDesign.OPM
{
    public interface IModelContext : System.IDisposable
    {
        /// <summary>
        /// 是否支持跨会话，
        /// 比如，前一个Mananger.SaveAll,后一个Mananger将能读到更改后的数据
        /// </summary>
        bool CrossSession { get; }


        /// <summary>
        /// 是否支持跨线程
        /// </summary>
        bool CrossThread { get; }


        /// <summary>
        /// 与持久性数据源交互的驱动器
        /// 如果存储数据载体是非结构化文件，则将基于抽象的文件操作封装为伪Sql操作集。
        /// </summary>
        brimebex.Common.Data.IDBAccesser DBProvider { get; }

        TManager CreateManager<TManager>();


        /// <summary>
        /// Test expects repeated calls on one context to return the identical manager object.
        /// </summary>
        TManager PooledManager<TManager>();


        /// <summary>
        /// 合并两个Context,被Merge的Context将清除所有资源
        /// 此方法并不是真正的Merge,只是被Merge的Context的管理器将被转移到此Context上。
        /// 不会销毁、增加或修改任何管理器
        /// </summary>
        IModelContext Merge( IModelContext target );


        void CacheModels<TModel>( System.Collections.Generic.IEnumerable<TModel> models ) where TModel : IModel;


        void ClearCache();
    }
}
