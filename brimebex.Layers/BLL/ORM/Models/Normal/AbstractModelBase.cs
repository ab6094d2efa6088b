/*
 * Base for models that fill themselves from a data row and are keyed by a Tkey value. Both
 * concrete ReadData overloads wrap their source in an IReadableRow and hand it to the abstract
 * ReadData that subclasses implement.
 */
using brimebex.Layers.DAL;
using System;
using System.Data;

namespace brimebex.Layers.BLL.ORM.Models.Normal
{
    public abstract class AbstractModelBase<Tkey> : ModelBase, IModel<Tkey>
    {
        public override bool  IsMappingMultiTables
        {
	        get { return false; }
        }

        /// <summary>
        /// 通过IDataReader来读取数据
        /// </summary>
        /// <param name="reader">需要读取的IDateReader实例</param>
        /// <remarks>IDateReader类型出现。此方法属于子类行为（注入依赖）</remarks>
        public virtual void ReadData(IDataReader reader)
        {
            this.ReadData(new ReadableDataRecord(reader));
        }
        /// <summary>
        /// 通过DataRow来读取数据
        /// </summary>
        /// <param name="row">需要读取的DataRow实例</param>
       public void ReadData(DataRow row)
        {
            ReadData(new ReadableDataRow(row));
        }

        public abstract void  ReadData(IReadableRow row);
        public override object KeyBoxed
        {
            // The key is boxed as its string form, so key 42 becomes "42" and the inherited hash
            // is taken from that string.
            get { return this.Key.ToString(); }
        }
        public override bool  Equals(object obj)
        {
            // Equality compares Key values directly against any AbstractModelBase with the same
            // Tkey, even one of another subclass.
            var other = obj as AbstractModelBase<Tkey>;
            if (other == null)
            {
                return false;
            }
            return this.Key.Equals(other.Key);
        }
        public abstract Tkey Key { get; }
    }
}
