/*
 * Adapts a DataRow to IReadableRow so models can read a DataRow the same way they read other row
 * sources. Reads go straight to the row by index or column name.
 */
using brimebex.Common;
using System;
using System.Data;

namespace brimebex.Layers.DAL
{
    internal class ReadableDataRow : IReadableRow
    {
        private DataRow _row;

        public ReadableDataRow(DataRow row)
        {
            Assert.IsNotNull(row);
            _row = row;
        }

        public int FieldCount
        {
            // ItemArray builds a new array on each call, so counting the columns costs time
            // proportional to their number.
            get { return _row.ItemArray.Length; }
        }

        public object this[int i]
        {
            get { return _row[i]; }
        }

        public object this[string name]
        {
            get { return _row[name]; }
        }

        public T GetValue<T>(int i)
        {
            // Plain cast, so a DBNull value or a different stored type throws
            // InvalidCastException. The overloads with defaultValue go through
            // ReadableRowConverter instead.
            return (T)_row[i];
        }

        public T GetValue<T>(string name)
        {
            return (T)_row[name];
        }

        public T GetValue<T>(int i, T defaultValue)
        {
            return ReadableRowConverter.ConvertTo<T>(_row[i], defaultValue);
        }

        public T GetValue<T>(string name, T defaultValue)
        {
            return ReadableRowConverter.ConvertTo<T>(_row[name], defaultValue);
        }

        public void GetValues(object[] values)
        {
            // values must hold at least FieldCount items, or CopyTo throws.
            _row.ItemArray.CopyTo(values, 0);
        }

        public bool IsDBNull(int i)
        {
            return _row.IsNull(i);
        }
    }
}
