using brimebex.Common;
using brimebex.Common.Data;
using brimebex.Layers.BLL.ORM.LazyLoad;
using brimebex.Layers.BLL.ORM.Models;

namespace brimebex.Layers.BLL.ORM.Managers
{
    /// <summary>
    /// 持久层CRUD操作接口。
    /// </summary>
    /// <typeparam name="TModel">要操作数据的类型，必须继承于ModelBase类。</typeparam>
    public interface IModelManager<TModel, TKey> : IModelFinder<TModel, TKey>
        where TModel : IModel<TKey>
    {
        /// <summary>
        /// 保存（提交）整个TModel类型派生而来的管理器，自最近一次初始化完成到目前所做的所有的 [ 删除、新建、修改或插入 ] 的修改。
        /// 即：提交自最近一次对数据库进行读取而到目前的所有修改。
        /// </summary>
        /// <remarks>
        /// 1. [可选操作] 修改管理器级别的缓存中有关数据。
        /// 2. 持久化数据。
        /// </remarks>
        Result SaveAll();
    }
}
