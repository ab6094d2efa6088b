/*
 * Adapts an IDataRecord to the IReadableRow interface, forwarding the field count, indexers,
 * GetValues and IsDBNull straight to the record. The plain GetValue overloads cast the raw field,
 * so a DBNull field read as a value type throws InvalidCastException. The overloads that take a
 * default pass the raw field and the default to UnboxConverter.ConvertTo instead.
 */
using System.Data;
using brimebex.Common;

namespace brimebex.Layers.DAL
{
    public class ReadableDataRecord : IReadableRow
    {
        private IDataRecord _row;

        public ReadableDataRecord(IDataRecord row)
        {
            Assert.IsNotNull(row);

            this._row = row;
        }

        #region IRow 成员

        public int FieldCount
        {
            get
            {
                return _row.FieldCount;
            }
        }

        public object this[int i]
        {
            get
            {
                return _row[i];
            }
        }

        public object this[string name]
        {
            get
            {
                return _row[name];
            }
        }

        public T GetValue<T>(int i)
        {
            // The cast is an unboxing cast, so T must match the stored type exactly; for example,
            // an Int32 field read as long throws.
            return (T)this[i];
        }

        public T GetValue<T>(string name)
        {
            return (T)this[name];
        }

        public T GetValue<T>(int i, T defaultValue)
        {
            object o = _row[i];
            return UnboxConverter.ConvertTo<T>(o, defaultValue);
        }

        public T GetValue<T>(string name, T defaultValue)
        {
            object o = _row[name];
            return UnboxConverter.ConvertTo<T>(o, defaultValue);
        }

        public void GetValues(object[] values)
        {
            _row.GetValues(values);
        }

        public bool IsDBNull(int i)
        {
            return _row.IsDBNull(i);
        }

        #endregion
    }
}
