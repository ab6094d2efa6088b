/*
 * Model that wraps a main table row plus any number of extra table rows and records which of them
 * have changed. Change notifications from every row are forwarded as the model's own. The changed
 * rows are collected in first-change order until NotifyUpdateCompleted clears them, and a manager
 * reads RowsChanged to decide what to update.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace brimebex.Layers.BLL.ORM.Models.Wrapper
{
    public abstract class AnyTablesMapping<TMainTableRow, Tkey> : MappingBase<TMainTableRow, Tkey>
        where TMainTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        #region constructor
        internal object[] _otherTableRows;
        protected AnyTablesMapping(TMainTableRow mainTableRow, params object[] otherTableRows) :base(mainTableRow)
        {
            //比base class多两行
            if (mainTableRow == null)
            {
                throw new System.ArgumentNullException("mainTableRow");
            }
            // The base constructor already subscribed row_PropertyChanged. Swapping it for
            // AnyRow_PropertyChanged keeps a single forwarder and adds change tracking for the
            // main row.
            mainTableRow.PropertyChanged -= row_PropertyChanged;
            mainTableRow.PropertyChanged += AnyRow_PropertyChanged;
            _mainTableRow = mainTableRow;
            // Each extra row must be non-null and implement both change interfaces, or the
            // constructor throws. Its changing and changed events are forwarded like those of the
            // main row.
            foreach (var o in otherTableRows)
            {
                if (o == null)
                {
                    throw new System.ArgumentNullException("the instances in the otherTableRows should not be null.");
                }
                var changing = o as INotifyPropertyChanging;
                if (changing == null)
                {
                    throw new System.ArgumentException("the objects in dalModels should implements the interface: INotifyPropertyChanging, INotifyPropertyChanged.");
                }
                changing.PropertyChanging += row_PropertyChanging;
                var changed = o as INotifyPropertyChanged;
                if (changed == null)
                {
                    throw new System.ArgumentException("the objects in dalModels should implements the interface: INotifyPropertyChanging, INotifyPropertyChanged.");
                }
                changed.PropertyChanged += AnyRow_PropertyChanged;
            }
            this._otherTableRows = otherTableRows;
        }
        #endregion
        private IList<object> _rowsChanged;
        private void EnsureRowsChanged()
        {
            if (_rowsChanged == null)
            {
                _rowsChanged = new List<object>();
            }
        }
        protected internal abstract void ResetPrimaryKey();

        internal void NotifyUpdateCompleted()
        {
            if (_rowsChanged != null)
            {
                _rowsChanged.Clear();
            }
        }
        void AnyRow_PropertyChanged(object row, PropertyChangedEventArgs e)
        {
            base.row_PropertyChanged(row, e);
            this.EnsureRowsChanged();
            // Each row is kept once, even if several of its properties change.
            if (!_rowsChanged.Contains(row))
            {
                _rowsChanged.Add(row);
            }
        }
        internal IEnumerable RowsChanged
        {
            get
            {
                // Never returns null; before any change it is an empty list.
                this.EnsureRowsChanged();
                return _rowsChanged;
            }
        }
        public override bool IsMappingMultiTables
        {
            get
            {
                // True only when at least one extra row was given.
                return _otherTableRows.Length > 0; 
            }
        }
    }
}
