using System;
using System.ComponentModel;
using brimebex.Common;

namespace brimebex.Layers.DAL
{
    /// <summary>
    /// Provides methods to access data in table or big storage
    /// </summary>
    /// <typeparam name="TTableRow">The type at table row</typeparam>
    /// <typeparam name="Tkey">The type of primary or a server class of fields</typeparam>
    public abstract class Accessor<TTableRow, Tkey> : IAccessor<TTableRow, Tkey>
        where TTableRow : class, INotifyPropertyChanged, new()
    {
        #region IAccessor<TTableRow,Tkey> Members

        /// <summary>
        /// 根据主键得到
        /// </summary>
        /// <param name="key">主键</param>
        /// <returns>查到行实体类</returns>
        public abstract TTableRow GetById(Tkey key);

        /// <summary>
        /// 得到全部表
        /// </summary>
        /// <returns>全部表</returns>
        public abstract TTableRow[] GetAll();

        /// <summary>
        /// 分页得到
        /// </summary>
        /// <param name="pi">分页信息</param>
        /// <returns>得到的分页信息</returns>
        public abstract TTableRow[] GetAll(PagerInfo pi);

        /// <summary>
        /// Implementations release their connection objects here.
        /// </summary>
        public abstract void Dispose();

        public abstract bool Insert(TTableRow row);

        public abstract bool Update(TTableRow row);

        /// <summary>
        /// 根据主键删除
        /// </summary>
        /// <param name="key">主键</param>
        /// <returns>是否成功</returns>
        public abstract bool Delete(Tkey key);

        public abstract bool DeleteCascade(Tkey key);
        /// <summary>
        /// 得到访问元表的类型
        /// </summary>
        public Type TableType { get { return typeof(TTableRow); } }

        /// <summary>
        /// Untyped overload: a null or wrongly typed row throws ArgumentException instead of
        /// returning false.
        /// </summary>
        public bool Insert(object row)
        {
            TTableRow tr = row as TTableRow;
            if (tr == null)
            {
                throw new ArgumentException("row must be a instance of TModel", "row");
            }
            return this.Insert(tr);
        }

        public bool Update(object row)
        {
            TTableRow tr = row as TTableRow;
            if (tr == null)
            {
                throw new ArgumentException("row must be a instance of TModel", "row");
            }
            return this.Update(tr);
        }

        /// <summary>
        /// The cast unboxes, so the boxed type must be exactly Tkey: a boxed int where Tkey is long
        /// throws. A null key with a value-type Tkey also throws. Both are rethrown as
        /// ArgumentException. A null key with a reference-type Tkey passes through.
        /// </summary>
        public bool Delete(object key)
        {
            Tkey k;
            try
            {
                k = (Tkey)key;
            }
            catch
            {
                throw new ArgumentException("key must be a instance of Tkey", "key");
            }
            return this.Delete(k);
        }

        public bool DeleteCascade(object key)
        {
            Tkey k;
            try
            {
                k = (Tkey)key;
            }
            catch
            {
                throw new ArgumentException("key must be a instance of Tkey", "key");
            }
            return this.DeleteCascade(k);
        }

        /// <summary>
        /// 得到最近执行动作时出现的异常
        /// </summary>
        public abstract Exception LastException { get; }


        #endregion
    }
}
