using System.Data;
using brimebex.Common;

namespace brimebex.Layers.DAL
{
    /// <summary>
    /// 对 系统table 的 访问器
    /// <remarks>
    /// 内部包含一个 table，外界的访问解析列，进而访问数据
    /// </remarks>
    /// </summary>
    public class DataRowAccessor : IReadableRow, ISetableRow
    {
        /// <summary>
        /// 构造 <see cref="DataRowAccessor"/> 实例.
        /// </summary>
        /// <param name="row">要访问的行.</param>
        public DataRowAccessor(DataRow row)
        {
            // The accessor always wraps a non-null row.
            Reset(row);
        }

        /// <summary>
        /// Resets the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        public void Reset(DataRow row)
        {
            // Lets one accessor be reused across rows. A null row is rejected.
            Assert.IsNotNull(row);
            _row = row;
        }
        /// <summary>
        /// Gets the number of columns in the current row.
        /// </summary>
        /// <value></value>
        public int FieldCount
        {
            get
            {
                return _row.ItemArray.Length;
            }
        }

        #region IReadableRow Members

        /// <summary>
        /// Gets the value of the specified column in its native format with a <see cref="System.Int32"/>.
        /// </summary>
        /// <value></value>
        public object this[int i]
        {
            get { return _row[i]; }
        }

        /// <summary>
        /// Gets the value of the specified column in its native format with a <see cref="System.String"/>.
        /// </summary>
        /// <value></value>
        public object this[string name]
        {
            get { return _row[name]; }
        }

        /// <summary>
        /// Gets the value of the column directly into a type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        public T GetValue<T>(int i)
        {
            // An unboxing cast: the stored type must match T exactly. For example, an int column
            // read as long throws. DBNull throws unless T is object.
            return (T)_row[i];
             
        }

        /// <summary>
        /// Gets the value of the column directly into a type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public T GetValue<T>(string name)
        {
            return (T)_row[name];
        }
        /// <summary>
        /// 获取对应列的 值 。 如果 该值 为 null 或者 转型失败。则返回 默认值。 否则 返回 该值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="i">The i.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public T GetValue<T>(int i, T defaultValue)
        {
            // Use this overload when the column may be DBNull or of another type, so that a
            // default comes back instead of an exception.
            return UnboxConverter.ConvertTo(_row[i], defaultValue);
            
        }
        /// <summary>
        /// 获取对应列的 值 。 如果 该值 为 null 或者 转型失败。则返回 默认值。 否则 返回 该值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public T GetValue<T>(string name, T defaultValue)
        {
            return UnboxConverter.ConvertTo(_row[name], defaultValue);
        }

        /// <summary>
        /// Gets all of the column values for the current row and places those values in an array.
        /// </summary>
        /// <param name="values">An array of objects into which to copy the column values for the current row.</param>
        public void GetValues(object[] values)
        {
            // values must hold at least FieldCount items from index 0, or CopyTo throws.
            _row.ItemArray.CopyTo(values, 0);
        }

        /// <summary>
        /// 返回 对应列 是否为 null。
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool IsDBNull(int i)
        {
            return _row.IsNull(i);
        }
        

        #endregion

        #region ISetableRow Members

        /// <summary>
        /// The value is stored as-is. DataRow converts it to the column type or throws.
        /// </summary>
        public void SetValue<T>(int index, T value)
        {
            _row[index] = value;
        }
        public void SetValue<T>(string name, T value)
        {
            _row[name] = value;
        }
        #endregion

        private DataRow _row;

    }
}
