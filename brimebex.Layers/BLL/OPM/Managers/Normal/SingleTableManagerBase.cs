using System;
using System.Data;

using brimebex.Common;
using brimebex.Common.Data;

using brimebex.Layers.BLL.OPM.Managers.Normal;

namespace brimebex.Layers.BLL.OPM.Managers.Normal
{
    /// <summary>
    /// The class that contains the basic operations of one table.
    /// <para>
    /// The following closures are generated.</para>
    /// <para>1) Sql_DeleteByKey: DELETE FROM [tableName] WHERE [keyFieldName] = {0}</para>
    /// <para>2) Sql_GetAll: SELECT * FROM [tableName]</para>
    /// <para>3) Sql_GetById: SELECT * FROM [tableName] WHERE [keyFieldName] = {0}</para>
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    public abstract class SingleTableManagerBase<
        TModel, TKey>
        : DBManagerBase<TModel, TKey>
        where TModel : brimebex.Layers.BLL.OPM.Models.Normal.AbstractModelBase<TKey>, new()
    {
        #region Sql Encapsulations

        /// <summary>
        /// Must name a single table. The name is spliced unquoted into the cached DELETE, SELECT
        /// and COUNT statements, and inside brackets into the paging formats.
        /// </summary>
        protected abstract string TableName
        {
            get;
        }
        protected abstract string KeyFieldName
        {
            get;
        }

        /// <summary>
        /// Checks that the derived TableName is not empty on every read, so a blank name fails here
        /// before any SQL is built.
        /// </summary>
        private string _TableName
        {
            get
            {
                string tn = TableName;
                Assert.IsNotEmpty(tn);
                return tn;
            }
        }
        private string _KeyFieldName
        {
            get
            {
                string kfn = KeyFieldName;
                Assert.IsNotEmpty(kfn);
                return kfn;
            }
        }

        /// <summary>
        /// Used for the first page. {0} is the table, {1} the page size, {2} the key column; rows
        /// are ordered by key so pages are stable.
        /// </summary>
        private static readonly string _Sql_GetAllTopFormat = @"
SELECT TOP {1} *
FROM [{0}] AS [__t0]
ORDER BY [__t0].[{2}]
";
        /// <summary>
        /// Used for pages after the first. It skips the first {3} keys in key order, then takes TOP
        /// {2}. With PageIndex 3 and PageSize 20 it skips 40 keys and returns rows 41 to 60.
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

        #region Sql_DeleteByKey_and_TransactionSQL
        /// <summary>
        /// A static field in a generic class exists once per closed type (TModel, TKey). The first
        /// built string is reused by every instance of that closed type.
        /// </summary>
        private static string
            _Sql_DeleteByKey;

        /// <summary>
        /// "DELETE FROM [tableName] WHERE [keyFieldName] = {0}", where "{0}" represents the key parameter.
        /// </summary>
        protected override string Sql_DeleteByKey
        {
            get
            {
                if (_Sql_DeleteByKey
                    == null)
                {
                    // The string is assigned inside the lock, but the null test runs outside it.
                    // Two first callers may both build it; each builds the same text from the same
                    // properties.
                    lock (this.GetType())
                    {
                        _Sql_DeleteByKey = "DELETE FROM " + _TableName + " WHERE " + _KeyFieldName + " = {0}";
                    }
                }

                return _Sql_DeleteByKey;
            }
        }
        #endregion

        #region Sql_GetAll
        private static string
            _Sql_GetAll;

        /// <summary>
        /// SELECT * FROM [tableName]
        /// </summary>
        protected override string Sql_GetAll
        {
            get
            {
                if (_Sql_GetAll
                    == null)
                {
                    lock (this.GetType())
                    {
                        _Sql_GetAll = "SELECT * FROM " + _TableName;
                    }
                }

                return _Sql_GetAll;
            }
        }
        #endregion

        #region Sql_GetById
        private static string
            _Sql_GetById;

        /// <summary>
        /// "SELECT * FROM [tableName] WHERE [keyFieldName] = {0}", where "{0}" represents the key parameter.
        /// </summary>
        protected override string Sql_GetById
        {
            get
            {
                if (_Sql_GetById
                    == null)
                {
                    lock (this.GetType())
                    {
                        _Sql_GetById = "SELECT * FROM " + _TableName + " WHERE " + _KeyFieldName + " = {0}";
                    }
                }

                return _Sql_GetById;
            }
        }
        #endregion

        #region Sql_GetAllCount
        private static string
            _Sql_GetAllCount;

        /// <summary>
        /// SELECT COUNT(*) FROM [tableName]
        /// </summary>
        private string Sql_GetAllCount
        {
            get
            {
                if (_Sql_GetAllCount
                    == null)
                {
                    lock (this.GetType())
                    {
                        _Sql_GetAllCount = "SELECT COUNT(*) FROM " + _TableName;
                    }
                }

                return _Sql_GetAllCount;
            }
        }
        #endregion

        #region Sql_GetAll for pagers

        /// <summary>
        /// Gets all records by paging.
        /// <para>Returns all records into TModels if PagerInfo is null.</para>
        /// </summary>
        /// <param name="pi">
        /// The paging info, including PageIndex of current page, the count of pageSize, and the count to total rows.
        /// <para>The result TotalCount can be gotten by this PagerInfo if IsNeedCount is true.</para>
        /// </param>
        /// <returns></returns>
        public override TModel[] GetAll(PagerInfo pi)
        {
            // A null pager means no paging; every row is returned through the non-paged GetAll.
            if (pi == null)
            {
                return GetAll();
            }
            // PageIndex is 1-based; zero or a negative value is rejected before any query runs.
            if (pi.PageIndex <= 0)
            {
                throw new ArgumentOutOfRangeException("pi", "PageIndex should be a positive integer.");
            }

            IDBAccesser dbAccess = this.DBAccesser;
            Assert.IsNotNull(dbAccess);

            #region Gets total records count if needed.
            // The count query runs only on request. Its scalar result is converted with
            // Convert.ToInt32 and written back into the caller's PagerInfo.
            if (pi.IsNeedCount)
            {
                object counted = dbAccess.QueryUniqueValueNormal(this.Sql_GetAllCount, CommandType.Text);
                //设置返回参数。
                pi.TotalCount = Convert.ToInt32(counted);
            }
            #endregion
            #region Gets the needed records.

            string sql = string.Empty;
            // Page 1 needs no skip, so the simpler TOP query is used instead of the NOT EXISTS
            // form.
            if (pi.PageIndex > 1)
            {
                // The skip count is (PageIndex - 1) * PageSize; with PageIndex 2 and PageSize 10
                // the first 10 keys are excluded.
                sql = string.Format(_Sql_GetAllPagingFormat
                    , _TableName, _KeyFieldName, pi.PageSize, (pi.PageIndex - 1) * pi.PageSize);
            }
            else
            {
                sql = string.Format(_Sql_GetAllTopFormat
                    , _TableName, pi.PageSize, _KeyFieldName);
            }
            // ReadModels receives the reader directly and turns each row into a TModel.
            IDataReader dataReader = dbAccess.QueryDataReaderNormal(
                sql, CommandType.Text);

            //Reads all records.
            //读取所有记录到集合对象中。
            return ReadModels(dataReader);
            #endregion
        }
        #endregion
        
        #endregion//Sql Encapsulations
    }
}
