/*
 * Saves models that span a main table row plus further table rows, routing each row to the
 * data-access object whose table type matches the row's runtime type. Inserts write the main row
 * through the given modifier, let the model reset its key, and then insert the other rows. Updates
 * write only the rows each model recorded as changed. Before the main row is deleted, the key is
 * deleted from each other data-access object. Row-type-to-modifier lookups are cached for the
 * manager's lifetime and dropped on dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using brimebex.Common;
using System;
using brimebex.Layers.BLL.ORM.Models.Wrapper;
using brimebex.Layers.DAL;

namespace brimebex.Layers.BLL.ORM.Managers.Wrapper
{      
    ///<summary>
    /// 可操作多个表的Manager
    /// </summary>
    ///<typeparam name="TModel">继承自<see cref="AnyTablesMapping "/></typeparam>
    ///<typeparam name="TTableRow">实现了<see cref="INotifyPropertyChanging"/>与<see cref="INotifyPropertyChanged"/>的表行类型</typeparam>
    public abstract class MultiTablesManager<TModel, TTableRow, TKey> : ManagerBase<TModel, TTableRow, TKey> 
        where TModel : AnyTablesMapping<TTableRow, TKey>
        where TTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        /// <summary>
        /// Data-access objects for the tables other than the main one; FindModifier searches them
        /// by TableType, and OnPreDeleteMainTable deletes from each. May be null.
        /// </summary>
        protected abstract IEnumerable<IModifier<TKey>> OtherDALs { get; }

        #region public
        /// <summary>
        /// 一定返回true
        /// </summary>
        public override bool IsMappingMultiTables
        {
            get { return true; }
        }

        #endregion


        #region internal
        internal override Result SaveInsertedModels(IModifier<TTableRow, TKey> dal)
        {
            if (_insertdList != null)
            {
                // _changedByDatabase stays true while rows are written and is reset to false on
                // every exit of this block, failures included.
                _changedByDatabase = true;
                foreach (TModel model in _insertdList)
                {
                    var mainTableRow = model._mainTableRow;
                    var otherTableRows = model._otherTableRows;
                    // The first failing insert stops the whole save and its exception is kept in
                    // _lastException. Models saved before it are not undone by this method.
                    if (!dal.Insert(mainTableRow))
                    {
                        _lastException = dal.LastException;
                        _changedByDatabase = false;
                        return new Result(false, "添加失败！");
                    }
                    // Called after the main row is inserted and before the other rows, so the
                    // other rows are written after the model has reset its key.
                    model.ResetPrimaryKey();
                    foreach (var otherTableRow in otherTableRows)
                    {
                        // The modifier is chosen by the row's runtime type, and a row type with no
                        // matching modifier throws InvalidOperationException.
                        var otherDal = FindModifier(otherTableRow);
                        if (!otherDal.Insert(otherTableRow))
                        {
                            _lastException = otherDal.LastException;
                            _changedByDatabase = false;
                            return new Result(false, "添加失败！");
                        }
                    }
                    // Raised only once the main row and every other row of this model were
                    // inserted.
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
                    // Only rows changed since the last completed update are written, the main row
                    // included if it changed. A model with no changed rows is still reported as
                    // updated.
                    var rows = model.RowsChanged;
                    foreach (var row in rows)
                    {
                        var otherDal = FindModifier(row);
                        if (!otherDal.Update(row))
                        {
                            _lastException = otherDal.LastException;
                            return new Result(false, "修改失败！");
                        }
                    }
                    // The tracked rows are cleared only after all of them were written, so a
                    // failed save leaves them tracked for the next attempt.
                    model.NotifyUpdateCompleted();
                    this.RaiseUpdateComplete(model);
                }
            }
            return new Result(true);
        }
        internal override bool OnPreDeleteMainTable(IModifier<TTableRow, TKey> mainDal, TKey key)
        {
            var otherDals = this.OtherDALs;
            if (otherDals != null)
            {
                foreach (var dal in OtherDALs)
                {
                    // The main modifier is skipped by reference, leaving the main table to the
                    // caller.
                    if (dal != mainDal)
                        if (!dal.Delete(key))
                        {
                            // Stops at the first failed delete; tables already deleted from stay
                            // deleted here.
                            _lastException = dal.LastException;
                            return false;
                        }
                }
            }
            return true;
        }
        #endregion

        #region dispose
        public override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dicCache = null;
            } 
            base.Dispose(disposing);
        }
        #endregion


        #region private
        /// <summary>
        /// Maps a row's runtime type to its modifier so the search over DALModify and OtherDALs
        /// runs once per type.
        /// </summary>
        private IDictionary<Type, IModifier<TKey>> _dicCache = new Dictionary<Type, IModifier<TKey>>();
        private IModifier<TKey> FindModifier(object tableRow)
        {
            var type = tableRow.GetType();
            IModifier<TKey> modifier;
            // Example: the first Customer row scans DALModify and then OtherDALs and caches the
            // match. Every later Customer row returns that cached modifier directly, even if
            // OtherDALs would now yield a different instance.
            if (_dicCache.TryGetValue(type, out modifier))
            {
                return modifier;
            }
            var mainModifier = this.DALModify;
            // The main modifier is checked before OtherDALs, so it wins when both handle the same
            // table type.
            if (mainModifier != null && mainModifier.TableType == type)
            {
                _dicCache.Add(type, mainModifier);
                return mainModifier;
            }
            var otherModifier = this.OtherDALs;
            if (otherModifier != null)
            {
                foreach (var m in otherModifier)
	            {
                    if (m != null && m.TableType == type)
                    {
                        _dicCache.Add(type, m);
                        return m;
                    }
	            }
            }
            throw new InvalidOperationException("This type don't support access the database.");
        }
        #endregion
    }
}
