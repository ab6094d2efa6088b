/*
 * Base for models that wrap a table row object. The row's PropertyChanging and PropertyChanged
 * events are forwarded as the model's own events, and equality is delegated to the abstract Key.
 * The row must be supplied at construction and is exposed through InnerTableRow.
 */
using System.ComponentModel;
using System.Data.Common;
using System.Data.Linq;
using System;
using System.Data.Linq.Mapping;


namespace brimebex.Layers.BLL.ORM.Models.Wrapper
{
    public abstract class MappingBase<TTableRow, Tkey> : ModelBase, IModel<Tkey>
        where TTableRow : class,INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        /// <summary>
        /// 内部DataBaseAccess的实体！
        /// </summary>
        protected internal TTableRow _mainTableRow;
        public TTableRow InnerTableRow 
        {
            get { return this._mainTableRow; }
        }
        public override object KeyBoxed
        {
            get 
            {
                // Boxed as the key's string, which ModelBase uses for hashing.
                return this.Key.ToString();
            }
        }
        protected MappingBase(TTableRow tableRow)
        {
            if (tableRow == null)
            {
                // A null row throws here before any event handler is attached.
                throw new ArgumentNullException("tableRow");
            }
            _mainTableRow = tableRow;
            tableRow.PropertyChanging += row_PropertyChanging;
            tableRow.PropertyChanged += row_PropertyChanged;
        }

       
        protected void row_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            this.RaisePropertyChanging(e);
        }
        protected void row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(e);
        }

        public abstract Tkey Key { get; }

        public override bool Equals(object obj)
        {
            // Only models of the same MappingBase generic type compare equal, and then only by
            // Key.
            var o = obj as MappingBase<TTableRow, Tkey>;
            if (o == null)
            {
                return false;
            }
            return o.Key.Equals(this.Key);
        }
    }
}
