/*
 * Wraps a table row object as a model whose key is supplied by the subclass. The constructor
 * subscribes to the row's PropertyChanging and PropertyChanged events and re-raises them as the
 * model's own. As a result, a manager listening to the model queues an update whenever a row
 * property changes. KeyBoxed is the key's string form, which the inherited GetHashCode uses, while
 * Equals here compares Key values directly between wrappers of the same generic type.
 */
using System.ComponentModel;

namespace brimebex.Layers.BLL.OPM.Models.Wrapper
{
    /// <summary>
    /// 基本的Mapping封装Model
    /// </summary>
    /// <typeparam name="TTableRow">Mapping映射对象，可能不为null</typeparam>
    /// <typeparam name="Tkey">Mapping主键类型</typeparam>
    /// <remarks>Mapping映射对象内部不该降低访问级别：因为可能被共享给友元assembly</remarks>
    public abstract class MappingBase<TTableRow, Tkey>
        : ModelBase, IORMComponent
        where TTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        #region Fields, Properties and constructors
        // 主表
        protected internal TTableRow _mainTableRow;

        /// <summary>
        /// 返回对应的表实体类
        /// </summary>
        public TTableRow InnerTableRow
        {
            get
            {
                return this._mainTableRow;
            }
        }

        /// <summary>
        /// 当mapping映射多张表时，返回Mapping是否维护了多个表的Key，和其他的RowMapping相交叉
        /// </summary>
        public abstract bool IsMappingMultiTables
        {
            get;
        }

        /// <summary>
        /// 返回映射的主键
        /// </summary>
        /// <remarks>注意:以数据作为性能代价</remarks>
        public abstract Tkey Key
        {
            get;
        }

        public override object KeyBoxed
        {
            // For example, a Key of 42 boxes as the string "42", so the inherited hash is that
            // string's hash.
            get { return this.Key.ToString(); }
        }

        /// <summary>
        /// 本构造函数，使Mapping对象维护一个表实体类
        /// </summary>
        /// <param name="tableRow">被维护的对象，不能为null</param>
        protected MappingBase(TTableRow tableRow)
        {
            if (tableRow == null)
            {
                throw new System.ArgumentNullException("tableRow");
            }

            this._mainTableRow = tableRow;
            // The handlers stay attached as long as the row lives, so the row's events keep this
            // wrapper reachable.
            tableRow.PropertyChanging += this.row_PropertyChanging;
            tableRow.PropertyChanged += this.row_PropertyChanged;
        }
        #endregion

        protected void row_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            RaisePropertyChanging(e);
        }

        protected void row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not this exact wrapper type, including null, is unequal; for
            // example, two wrappers of different row instances that both have Key 7 are equal.
            MappingBase<TTableRow, Tkey> other = obj as MappingBase<TTableRow, Tkey>;
            if (other == null)
            {
                return false;
            }
            return other.Key.Equals(this.Key);
        }
    }
}
