/*
 * Saves models backed by exactly one table row, using one accessor, DAL, for both writes and
 * queries. Inserts and updates walk the pending lists in order and write each model's main row
 * through the modifier passed in. They stop at the first failure and keep its exception in
 * _lastException.
 */
using brimebex.Layers.BLL.ORM.Managers;
using brimebex.Layers.BLL.ORM.Models;
using brimebex.Layers.DAL;
using brimebex.Common;
using brimebex.Layers.BLL.ORM.Models.Wrapper;
using System.ComponentModel;
using System.Data.Linq.Mapping;


namespace brimebex.Layers.BLL.ORM.Managers.Wrapper
{
    /// <summary>
    /// 只能操作一个表的Manager
    /// </summary>
    /// <typeparam name="TModel">继承自<see cref="MappingBase"/>或<see cref="AnyTablesMapping "/></typeparam>
    /// <typeparam name="TTableRow">实现了<see cref="INotifyPropertyChanging"/>与<see cref="INotifyPropertyChanged"/>的表行类型</typeparam>
    public abstract class SingleTableManager<TModel, TTableRow, TKey> : ManagerBase<TModel, TTableRow, TKey> 
        where TModel : MappingBase<TTableRow, TKey>
        where TTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        public abstract IAccessor<TTableRow, TKey> DAL{ get; }

        #region override
        public override bool IsMappingMultiTables
        {
            get { return false; }
        }
        /// <summary>
        /// Both the modify and query paths resolve to the object that DAL returns.
        /// </summary>
        protected override IModifier<TTableRow, TKey> DALModify
        {
            get { return this.DAL; }
        }
        protected override IQueryer<TTableRow, TKey> DALQuery
        {
            get { return this.DAL; }
        }
        #endregion

        internal override Result SaveInsertedModels(IModifier<TTableRow, TKey> dal)
        {
            if (_insertdList != null)
            {
                // _changedByDatabase is true only while rows are being inserted and is reset on
                // failure as well as on success.
                _changedByDatabase = true;
                foreach (TModel model in _insertdList)
                {
                    var mainTableRow = model._mainTableRow;
                    // Models inserted before a failing one are not undone here, and the completion
                    // event has already fired for them.
                    if (!dal.Insert(mainTableRow))
                    {
                        _lastException = dal.LastException;
                        _changedByDatabase = false;
                        return new Result(false, "添加失败！");
                    }
                    this.RaiseInsertComplete(model);
                }
                _changedByDatabase = false;
            }
            return new Result(true);
        }
        internal override Result SaveUpdatedModels(IModifier<TTableRow, TKey> dal)
        {
            if (_updatedList != null)
            {
                foreach (var model in _updatedList)
                {
                    var mainTableRow = model._mainTableRow;
                    // Every model in the updated list has its row written, with no check here of
                    // whether the row changed.
                    if (!dal.Update(mainTableRow))
                    {
                        _lastException = dal.LastException;
                        return new Result(false, "修改失败！");
                    }
                    this.RaiseUpdateComplete(model);
                }
            }
            return new Result(true);
        }
    }
}
