/*
 * Builds T-SQL text for a single table without caching models, taking the table and key column
 * names from abstract properties that a subclass supplies. The delete, select-all, select-by-key
 * and count strings are built on first read and kept in static fields. Those fields exist once per
 * closed generic type, so every instance with the same TModel and TKey shares them.
 * GetAll(PagerInfo) can count rows, then uses a TOP query for page one or a NOT EXISTS skip query
 * for later pages, and passes the reader to ReadModels.
 */
using System;
using System.Data;

using brimebex.Common;
using brimebex.Common.Data;
using brimebex.Layers.BLL.ORM;
using brimebex.Layers.BLL.ORM.LazyLoad;

namespace brimebex.Layers.BLL.ORM.Managers.Normal
{
    /// <summary>
    /// 对单表按照无缓存的方式进行访问时的基类实现。
    /// </summary>
    public abstract class SingleTableManagerBase<TModel, TKey>
        : AbstractManagerBase<TModel, TKey>
        where TModel : Models.Normal.AbstractModelBase<TKey>, new()
    {
        // Static

        #region Goods

        private static readonly string _Sql_GetAllTopFormat = @"
SELECT TOP {1} *
FROM [{0}] AS [__t0]
ORDER BY [__t0].[{2}]
";

        /// <summary>
        /// Arguments are {0} table, {1} key column, {2} page size and {3} rows to skip. The inner
        /// query takes the first {3} keys in key order, and the outer query keeps only rows whose
        /// key is not among them.
        /// </summary>
        private static readonly string _Sql_GetAllPagingFormat = @"
SELECT TOP {2} *
FROM [{0}] AS [__t0]
WHERE NOT EXISTS(
    SELECT NULL AS [EMPTY]
    FROM (
        SELECT TOP {3} [__t1].[{1}]
        FROM [{0}] AS [__t1]
        ORDER BY [__t1].[{1}]
        ) AS [__t2]
    WHERE [__t0].[{1}] = [__t2].[{1}]
)
ORDER BY [__t0].[{1}]
";

        #endregion //Goods

        #region Properities & Fields

            #region _TableName

        /// <summary>
        /// Reads the subclass's TableName and asserts on every access that it is not empty, so a
        /// blank name fails here rather than inside the SQL text.
        /// </summary>
        private string _TableName
        {
            get
            {
                string ret = this.TableName;
                Assert.IsNotEmpty(ret);

                return ret;
            }
        }

            #endregion

            #region Sql_DeleteByKey

        /// <summary>
        /// Static, so the string built from the first reading instance's names is reused by every
        /// instance of the same closed generic type; the text keeps {0} as a placeholder for the
        /// key value.
        /// </summary>
        private static string _Sql_DeleteByKey = null;
        protected override string Sql_DeleteByKey
        {
            get
            {
                if (_Sql_DeleteByKey == null)
                {
                    lock (this.GetType())
                    {
                        _Sql_DeleteByKey =
                            string.Concat(
                            "DELETE FROM ", this._TableName,
                            " WHERE ", this._KeyFieldName, " = {0}");
                    }
                }

                return _Sql_DeleteByKey;
            }
        }

            #endregion Sql_Delete

            #region KeyFieldName

        /// <summary>
        /// This column is used for key lookups, deletes and paging order, and is read through
        /// _KeyFieldName, which asserts that it is not empty.
        /// </summary>
        protected abstract string KeyFieldName
        {
            get;
        }

        private string _KeyFieldName
        {
            get
            {
                string ret = this.KeyFieldName;
                Assert.IsNotEmpty(ret);

                return ret;
            }
        }

            #endregion

            #region Sql_GetAll

        private static string _Sql_GetAll = null;
        protected override string Sql_GetAll
        {
            get
            {
                if (_Sql_GetAll == null)
                {
                    lock (GetType())
                    {
                        _Sql_GetAll =
                            @"SELECT * FROM " + this._TableName;
                    }
                }

                return _Sql_GetAll;
            }
        }

            #endregion Sql_GetAll

            #region Sql_GetById

        private static string _Sql_GetById = null;
        protected override string Sql_GetById
        {
            get
            {
                if (_Sql_GetById == null)
                {
                    lock (GetType())
                    {
                        _Sql_GetById =
                            @"SELECT * FROM " + this._TableName + 
                            " WHERE " + this._KeyFieldName + " = {0}";
                    }
                }

                return _Sql_GetById;
            }
        }

            #endregion Sql_GetById

            #region TableName

        protected abstract string TableName
        {
            get;
        }

            #endregion TableName

            #region Sql_GetAllCount

        private static string _Sql_GetAllCount = null;
        private string Sql_GetAllCount
        {
            get
            {
                if (_Sql_GetAllCount == null)
                {
                    lock (GetType())
                    {
                        _Sql_GetAllCount =
                            @"SELECT COUNT(*) FROM " + this._TableName;
                    }
                }

                return _Sql_GetAllCount;
            }
        }

            #endregion

        #endregion //Properities & Methods

        #region Manager's Interface Methods

            #region GetAll(PageInfo)

        public override TModel[] GetAll(PagerInfo pi)
        {
            Assert.IsNotNull(pi);
            // Pages are numbered from 1, so zero or a negative index throws before any database
            // call.
            if (pi.PageIndex < 1)
            {
                throw new ArgumentOutOfRangeException("pi", "PageIndex should be a positive integer.");
            }

            IDBAccesser db = this.DBAccesser;
            Assert.IsNotNull(db);

            #region (1) 获取所有结果的总页数

            // TotalCount is updated only when IsNeedCount is set; it counts the whole table and
            // the result is converted to Int32.
            if (pi.IsNeedCount)
            {
                object count = db.QueryUniqueValueNormal(Sql_GetAllCount, System.Data.CommandType.Text);
                pi.TotalCount = System.Convert.ToInt32(count);
            }

            #endregion

            #region (2) 执行实际的查询

            // 构造查询字符串
            string sql = string.Empty;
            // Example: PageIndex 3 with PageSize 10 gives the TOP 10 rows whose key is not among
            // the first 20 keys, which are rows 21 to 30 in key order. Page 1 uses the plain TOP
            // query because nothing is skipped.
            if (pi.PageIndex > 1)
            {
                sql = string.Format(_Sql_GetAllPagingFormat,
                    _TableName,
                    _KeyFieldName,
                    pi.PageSize,
                    (pi.PageIndex - 1) * pi.PageSize);
            }
            else
            {
                // This format takes the page size as {1} and the key column as {2}, the reverse of
                // the paging format's order.
                sql = string.Format(_Sql_GetAllTopFormat,
                    _TableName, pi.PageSize, _KeyFieldName);
            }

            // 用查询字符串查询
            System.Data.IDataReader dr = db.QueryDataReaderNormal(sql, System.Data.CommandType.Text);

            #endregion

            // 读取对象
            return ReadModels(dr);
        }

            #endregion GetAll(PageInfo)

        #endregion //Manager's Interface Methods
    }
}
