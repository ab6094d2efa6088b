/*
 * Turns a LINQ to SQL mapped class into four SQL templates and the property lists that feed them.
 * The constructor checks for exactly one TableAttribute and at least one column property, then
 * builds reload, insert, delete and update statements in that order from the properties that carry
 * exactly one ColumnAttribute. Each statement uses numbered {i} placeholders, and the matching
 * DbOperateUnit.Properties list holds the property for placeholder i at position i. DB-generated
 * columns are left out of reload and insert and, when present, form the update condition.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Text;

#endregion

namespace brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame
{
    /// <summary>
    /// 反射类。将model对象的映射特性包装成可以直接使用的形式
    /// <remarks>
    /// 添加于2010-7-17
    /// </remarks>
    /// </summary>
    internal class ModelReflector
    {
        /// <summary>
        /// 插入操作成功后，需要被赋值的属性。当前仅支持一个属性
        /// </summary>
        public List<PropertyInfo> DBGeneratedProperties;

        /// <summary>
        /// 表示创建一个model映射反射对象
        /// </summary>
        public ModelReflector(Type modelType)
        {
            _modelType = modelType;
            Insert = new DbOperateUnit();
            Delete = new DbOperateUnit();
            Update = new DbOperateUnit();
            Reload = new DbOperateUnit();
            // Must exist before InitializeAll runs, because InitReload fills it and InitInsert
            // reads it.
            DBGeneratedProperties = new List<PropertyInfo>();

            InitializeAll();
        }

        /// <summary>
        /// 插入操作映射 的 sql语句 和 插入参数的属性列表
        /// </summary>
        /// <value>The insert.</value>
        public DbOperateUnit Insert { get; set; }

        /// <summary>
        /// 删除操作映射 的 sql语句 和 删除参数的属性列表
        /// </summary>
        /// <value>The delete.</value>
        public DbOperateUnit Delete { get; set; }

        /// <summary>
        /// 更新操作映射 的 sql语句 和 更新参数的属性列表
        /// </summary>
        /// <value>The update.</value>
        public DbOperateUnit Update { get; set; }

        /// <summary>
        /// 重载操作映射 的 sql语句 和 重载参数的属性列表
        /// </summary>
        /// <value>The reload.</value>
        public DbOperateUnit Reload { get; set; }

        /// <summary>
        /// Set once in the constructor; every Init pass reads the properties of this type.
        /// </summary>
        private Type _modelType { get; set; }

        /// <summary>
        /// 初始化 <see cref="brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame.ModelReflector"/> 下所有映射
        /// </summary>
        private void InitializeAll()
        {
            #region 只允许一个 TableAttribute

            // Only attributes declared on this type are read (inherit is false); having none and
            // having several both throw.
            object[] tableAttributes = _modelType.GetCustomAttributes(typeof (TableAttribute), false);
            if (tableAttributes.Length != 1)
            {
                throw new NotSupportedException(
                    "You should declare one and only one TableAttribute in this class!");
            }

            // Throws only when no public property has exactly one ColumnAttribute; properties
            // without one are skipped later by ForeachColumnProperties.
            if (
                _modelType.GetProperties().All(
                    p => p.GetCustomAttributes(typeof (ColumnAttribute), false).Length != 1))
            {
                throw new NotSupportedException(
                    "There is no ColumnAttribute in any property of this class");
            }

            #endregion

            // The table name goes into every statement text verbatim.
            var tableName = (tableAttributes[0] as TableAttribute).Name;

            // Order matters: InitReload is the only pass that fills DBGeneratedProperties, and
            // InitInsert reads it to decide whether to append the identity select.
            InitReload(tableName);
            InitInsert(tableName);
            InitDelete(tableName);
            InitUpdate(tableName);
        }

        private void InitReload(string tableName)
        {
            var selectSQL = new StringBuilder("SELECT * FROM ");
            var columnNames = new List<string>();

            selectSQL.Append(tableName);
            // WHERE 1 = 1 lets every column condition, the first included, start with AND.
            selectSQL.Append(" WHERE 1 = 1 ");

            #region 循环公共属性 -> 生成select sql 的 columns

            ForeachColumnProperties(
                (property, attribute) =>
                    {
                        // The column name falls back to the property name when the attribute gives
                        // none.
                        var columnName = attribute.Name ?? property.Name;
                        // DbType may be null; it is lower-cased so that, for example, NText
                        // matches the checks below.
                        var dbTypeLower = (attribute.DbType ?? string.Empty).ToLower();

                        // DB-generated columns stay out of the reload condition and are collected
                        // in DBGeneratedProperties instead.
                        if (!attribute.IsDbGenerated)
                        {
                            // 只有不包含 ntext ，text，image，类型的属性 才可以 这样查询 列
                            if (!dbTypeLower.Contains("ntext") && !dbTypeLower.Contains("text") &&
                                !dbTypeLower.Contains("image"))
                            {
                                columnNames.Add(columnName);
                                // Added in the same callback as the column name, so the property
                                // at index i supplies placeholder {i}.
                                Reload.Properties.Add(property);
                            }
                        }
                        else
                        {
                            DBGeneratedProperties.Add(property);
                        }

                        return true;
                    });

            #endregion

            #region 生成select sql 的 where conditions

            // Example: non-generated columns Name and Age on table T give SELECT * FROM T WHERE 1
            // = 1  AND Name={0} AND Age={1}.
            for (int i = 0; i < columnNames.Count; i++)
            {
                selectSQL.Append(" AND ");
                selectSQL.Append(columnNames[i]);
                selectSQL.Append("={");
                selectSQL.Append(i);
                selectSQL.Append("}");
            }

            #endregion

            Reload.Sql = selectSQL.ToString();
        }

        private void InitInsert(string tableName)
        {
            var columnNames = new List<string>();

            #region 循环公共属性 -> 生成insert sql 的 columns

            ForeachColumnProperties(
                (property, attribute) =>
                    {
                        var columnName = attribute.Name ?? property.Name;

                        // Every non-generated column goes into the INSERT, primary-key columns
                        // included.
                        if (!attribute.IsDbGenerated)
                        {
                            columnNames.Add(columnName);
                            Insert.Properties.Add(property);
                        }

                        return true;
                    });

            #endregion

            #region 生成insert sql

            var insertSQL = new StringBuilder("INSERT INTO ");
            insertSQL.Append(tableName);
            insertSQL.Append("(");
            // Example: columns Name and Age on T give INSERT INTO T(Name,Age)VALUES({0},{1}).
            for (int i = 0; i < columnNames.Count; i++)
            {
                insertSQL.Append(columnNames[i]);
                if (i < columnNames.Count - 1)
                {
                    insertSQL.Append(",");
                }
            }
            insertSQL.Append(")VALUES(");
            for (int i = 0; i < columnNames.Count; i++)
            {
                insertSQL.Append("{");
                insertSQL.Append(i);
                insertSQL.Append("}");
                if (i < columnNames.Count - 1)
                {
                    insertSQL.Append(",");
                }
            }
            insertSQL.Append(")");

            // When any column is DB-generated, a second statement reads back the identity value
            // created in this scope as an int column named value.
            if (DBGeneratedProperties.Count > 0)
            {
                insertSQL.AppendLine();
                insertSQL.AppendLine("SELECT CONVERT(Int,SCOPE_IDENTITY()) AS [value]");
            }

            Insert.Sql = insertSQL.ToString();

            #endregion
        }

        private void InitDelete(string tableName)
        {
            var columnNames = new List<string>();

            #region 循环公共属性 -> 生成delete sql 的 columns

            ForeachColumnProperties(
                (property, attribute) =>
                    {
                        var columnName = attribute.Name ?? property.Name;

                        // Only primary-key columns form the DELETE condition, in property order,
                        // with placeholder {i} taken from Delete.Properties[i].
                        if (attribute.IsPrimaryKey)
                        {
                            columnNames.Add(columnName);
                            Delete.Properties.Add(property);
                        }

                        return true;
                    });

            #endregion

            #region 生成delete sql

            var deleteSQL = new StringBuilder("DELETE FROM ");
            deleteSQL.Append(tableName);
            deleteSQL.Append(" WHERE 1 = 1 ");

            for (int i = 0; i < columnNames.Count; i++)
            {
                deleteSQL.Append(" AND ");
                deleteSQL.Append(columnNames[i]);
                deleteSQL.Append("={");
                deleteSQL.Append(i);
                deleteSQL.Append("}");
            }

            Delete.Sql = deleteSQL.ToString();

            #endregion
        }

        private void InitUpdate(string tableName)
        {
            var setColumnNames = new List<string>();
            var whereColumnNames = new List<string>();
            var setProperties = new List<PropertyInfo>();
            var whereProperties = new List<PropertyInfo>();

            #region 循环公共属性 -> 生成updare sql 的 columns

            ForeachColumnProperties(
                (property, attribute) =>
                    {
                        var columnName = attribute.Name ?? property.Name;

                        // DB-generated columns are never written in SET; they become the WHERE
                        // side, and every other column is a SET column.
                        if (attribute.IsDbGenerated)
                        {
                            whereColumnNames.Add(columnName);
                            whereProperties.Add(property);
                        }
                        else
                        {
                            setColumnNames.Add(columnName);
                            setProperties.Add(property);
                        }

                        return true;
                    });

            #endregion

            #region 对 where 条件进行判断

            // 1、优先选择 db_generated 属性
            int count = whereColumnNames.Count;
            // Primary keys are used only when no DB-generated column exists; this second pass may
            // collect several, and they stay in the SET list too, since that list holds all
            // non-generated columns.
            if (count <= 0)
            {
                // 2、如果 没有 db_generated 属性。 选择 primarykey 属性，主键属性可以有多个
                ForeachColumnProperties(
                    (property, attribute) =>
                        {
                            var columnName = attribute.Name ?? property.Name;

                            if (attribute.IsPrimaryKey)
                            {
                                whereColumnNames.Add(columnName);
                                whereProperties.Add(property);
                            }

                            return true;
                        });
            }

            count = whereColumnNames.Count;
            if (count <= 0)
            {
                // 3、在LINQ中，如果 dbgenerate 属性 和 primarykey 属性都没有。
                // 那么，会自动认为： 所有的 column 属性构成了 主键
                // 也就是说 ：  set（非主键） 和 where（主键） 之间可以转化
                // 但是 对我们来说 ， 这样是不可行的
                throw new NotSupportedException(
                    "sorry, this class has no dbgenerated column and no primay key column.it is not supportted updating now.");
            }

            #endregion

            #region 生成updare sql

            var updateSQL = new StringBuilder("UPDATE ");
            updateSQL.Append(tableName);
            updateSQL.Append(" SET ");
            for (int i = 0; i < setColumnNames.Count; i++)
            {
                updateSQL.Append(setColumnNames[i]);
                updateSQL.Append("={");
                updateSQL.Append(i);
                updateSQL.Append("}");
                if (i < setColumnNames.Count - 1)
                {
                    updateSQL.Append(" , ");
                }
            }
            updateSQL.Append(" WHERE 1 = 1 ");
            // WHERE placeholders continue after the SET ones; e.g. SET Name, Age and generated Id
            // on T give UPDATE T SET Name={0} , Age={1} WHERE 1 = 1  AND Id={2}.
            for (int i = 0; i < count; i++)
            {
                updateSQL.Append(" AND ");
                updateSQL.Append(whereColumnNames[i]);
                updateSQL.Append("={");
                updateSQL.Append(i + setColumnNames.Count);
                updateSQL.Append("}");
            }

            Update.Sql = updateSQL.ToString();
            // Replaces the list the constructor created, ordering it to match the placeholders:
            // SET properties first, then WHERE properties.
            Update.Properties = setProperties.Concat(whereProperties).ToList();

            #endregion
        }

        /// <summary>
        /// Foreaches the column properties.
        /// </summary>
        /// <param name="function">属性 和 column特性 分别作为输入.</param>
        private void ForeachColumnProperties(Func<PropertyInfo, ColumnAttribute, bool> function)
        {
            // Visits only properties with exactly one ColumnAttribute; the callback's bool result
            // is ignored.
            foreach (PropertyInfo property in _modelType.GetProperties())
            {
                object[] attributes = property.GetCustomAttributes(typeof (ColumnAttribute), false);
                if (attributes.Length == 1)
                {
                    var columnAttribute = attributes[0] as ColumnAttribute;
                    function(property, columnAttribute);
                }
            }
        }
    }
}
