/*
 * Implements the accessor's reads and writes over a LINQ to SQL data access object that the
 * subclass creates through LoadDAO. Reads call PrepareDAO(null) first, so a DAO set up with other
 * load options is disposed and replaced by one with none. Writes use the DAO property, which only
 * creates a DAO when none exists. Each Insert, Update and Delete queues one row on the DAO, saves
 * at once, and returns the DAO's success flag. The subclass also supplies KeyEqualCondition, the
 * predicate GetById uses to find a row by key.
 */
using System;
using System.Linq;
using brimebex.Common;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace brimebex.Layers.DAL.LinqToSQL
{
    /// <summary>
    /// 定义一些操作数据库的方法
    /// </summary>
    /// <typeparam name="TTableRow">数据库因子类型</typeparam>
    /// <typeparam name="Tkey">键值及索引列类型</typeparam>
    public abstract class DALBase<TTableRow, Tkey>
        : Accessor<TTableRow, Tkey>
        where TTableRow : class, INotifyPropertyChanged, new()
    {
        private DAO.LinqDAO<TTableRow> _dao;

        /// <summary>
        /// 获取用于访问的数据访问对象(DAO)
        /// </summary>
        protected DAO.LinqDAO<TTableRow> DAO
        {
            get
            {
                // A DAO created lazily here gets null load options; an existing DAO is returned
                // with whatever options it already has.
                if (_dao == null)
                {
                    PrepareDAO(null);
                }
                return _dao;
            }
        }

        /// <summary>
        /// 获取用于访问的数据访问对象(DAO)
        /// </summary>
        protected void PrepareDAO(DataLoadOptions options)
        {
            if (_dao == null)
            {
                _dao = LoadDAO();
                _dao.LoadOptions = options;
            }
            else
            {
                // Options are compared by reference. Passing the same instance keeps the DAO,
                // while a different one, null included, disposes it and builds a fresh one. For
                // example, given a DAO made with options X, a later GetById calls
                // PrepareDAO(null), so that DAO is disposed and a new one with no options is
                // loaded.
                if (!object.ReferenceEquals(options, _dao.LoadOptions))
                {
                    _dao.Dispose();
                    _dao = LoadDAO();
                    _dao.LoadOptions = options;
                }
            }
        }

        /// <summary>
        /// 载入dao
        /// </summary>
        /// <returns>dao</returns>
        protected abstract DAO.LinqDAO<TTableRow> LoadDAO();

        /// <summary>
        ///  得到键是key的条件表达式
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>条件表达式</returns>
        protected abstract Expression<Func<TTableRow, bool>> KeyEqualCondition(Tkey key);

        /// <summary>
        /// 根据主键获取
        /// </summary>
        /// <param name="key">主键</param>
        /// <returns>表因子</returns>
        public override TTableRow GetById(Tkey key)
        {
            PrepareDAO(null);
            // FirstOrDefault yields null when no row matches the key condition.
            return this.DAO.AllDatas.FirstOrDefault(KeyEqualCondition(key));
        }
        
        /// <summary>
        /// 得到出全部的表
        /// </summary>
        /// <returns>表的集合</returns>
        public override TTableRow[] GetAll()
        {
            PrepareDAO(null);
            return this.DAO.AllDatas.ToArray();
        }
        
        /// <summary>
        /// 得到分页的表集合
        /// </summary>
        /// <param name="pi">分页信息</param>
        /// <returns>得到的分页信息</returns>
        public override TTableRow[] GetAll(PagerInfo pi)
        {
            PrepareDAO(null);
            // JumpToPage applies the paging to the query before ToArray runs it.
            return this.DAO.AllDatas.JumpToPage(pi).ToArray();
        }
        
        /// <summary>
        /// 删除，如果不存在则直接返回成功
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>是否成功</returns>
        public override bool Delete(Tkey id)
        {
            // A missing row is reported as success without queuing or saving anything.
            TTableRow row = GetById(id);
            if (row == null)
            {
                //如果没有，就算删除成功
                return true;
            }

            DAO.LinqDAO<TTableRow> dao = DAO;
            dao.DeleteOnSave(row);
            return dao.SaveAll();
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="model">行</param>
        /// <returns>是否成功</returns>
        public override bool Insert(TTableRow model)
        {
            DAO.LinqDAO<TTableRow> dao = DAO;
            dao.InsertOnSave(model);
            return dao.SaveAll();
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model">行</param>
        /// <returns>是否成功</returns>
        public override bool Update(TTableRow model)
        {
            DAO.LinqDAO<TTableRow> dao = this.DAO;
            dao.UpdateOnSave(model);
            // This is the same DAO instance as dao above, since the property only replaces a null
            // field.
            return this.DAO.SaveAll();
        }

        public override Exception LastException
        {
            get { return _dao.LastExeption; }
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (_dao != null)
            {
                _dao.Dispose();
                // The DAO is disposed in both cases, but the field is cleared only when disposing
                // is true; once it is cleared, the DAO property loads a new one.
                if (disposing)
                {
                    _dao = null;
                }
            }
        }
    }
}
