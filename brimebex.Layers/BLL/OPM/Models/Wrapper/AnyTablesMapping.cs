/*
 * Wraps one main table row plus any number of other row objects so that one model can map onto
 * several tables. The constructor subscribes to change notifications on every row. PropertyChanged
 * from any row goes to the base row_PropertyChanged handler, and the row is then recorded in a
 * lazily created list. RowsChanged exposes that list, and NotifyUpdateCompleted clears it.
 * IsMappingMultiTables is true only when at least one other row was supplied.
 */
using System;
using System.Data.Linq.Mapping;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using brimebex.Common;

namespace brimebex.Layers.BLL.OPM.Models.Wrapper
{
    /// <typeparam name="TMainTableRow"></typeparam>
    /// <typeparam name="Tkey"></typeparam>
    public abstract class AnyTablesMapping<
        TMainTableRow, Tkey>
        : MappingBase<TMainTableRow, Tkey>
        where TMainTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        /// <summary>
        /// Avoid overlaping from primary keys.
        /// </summary>
        protected internal abstract void ResetPrimaryKey();

        /// <summary>
        /// Holds the extra rows in the order they were passed. An empty array means the model maps
        /// to the main table alone.
        /// </summary>
        internal object[] _otherTableRows;

        #region RowsChanged

        /// <summary>
        /// Rows that raised PropertyChanged since the last NotifyUpdateCompleted. It stays null
        /// until the first change or the first read of RowsChanged.
        /// </summary>
        private IList<object>
            _rowsChanged;
        private void EnsureRowsChanged()
        {
            if (this._rowsChanged == null)
            {
                this._rowsChanged = new List<object>();
            }
        }

        /// <summary>
        /// Empties the list but keeps the instance, so changes made after an update are recorded
        /// afresh.
        /// </summary>
        internal void NotifyUpdateCompleted()
        {
            if (_rowsChanged != null)
            { _rowsChanged.Clear(); }
        }

        private void AnyRow_PropertyChanged(object row, PropertyChangedEventArgs e)
        {
            this.row_PropertyChanged(row, e);
            //
            // records all changed rows.
            //
            this.EnsureRowsChanged();

            // A row whose several properties change is listed once, not once per change.
            if (!this._rowsChanged.Contains(row))
            {
                this._rowsChanged.Add(row);
            }
        }

        /// <summary>
        /// Never returns null, because an empty list is created on first access.
        /// </summary>
        internal IEnumerable RowsChanged
        {
            get
            {
                EnsureRowsChanged();
                return this._rowsChanged;
            }
        }
        #endregion
        /// <summary>
        /// Indicates whether mapping a model to multi table database.
        /// </summary>
        public override bool IsMappingMultiTables
        {
            // With no extra constructor arguments, params yields an empty array, so this returns
            // false.
            get { return _otherTableRows.Length > 0; }
        }
        /// <param name="mainTableRow"></param>
        /// <param name="otherTableRows"></param>
        protected AnyTablesMapping(TMainTableRow mainTableRow, params object[] otherTableRows)
            : base(mainTableRow)
        {
            if (mainTableRow == null)
            {
                throw new ArgumentNullException("mainTableRow");
            }

            // the base tracks PropertyChanging; PropertyChanged goes through AnyRow_PropertyChanged instead
            mainTableRow.PropertyChanged -= this.row_PropertyChanged;
            mainTableRow.PropertyChanged += this.AnyRow_PropertyChanged;

            this._mainTableRow = mainTableRow;

            // Each row is checked as it is subscribed. A null row, or one missing either
            // interface, throws, and rows before it stay subscribed.
            foreach (object row in otherTableRows)
            {
                if (row == null)
                {
                    throw new ArgumentNullException("the instances in the otherTableRows should not be null.");
                }
                INotifyPropertyChanging pc = row as INotifyPropertyChanging;
                if (pc == null)
                {
                    throw new ArgumentException("the objects in dalModels should implements the interface: INotifyPropertyChanging, INotifyPropertyChanged.");
                }
                pc.PropertyChanging += this.row_PropertyChanging;

                INotifyPropertyChanged pc2 = row as INotifyPropertyChanged;
                if (pc2 == null)
                {
                    throw new ArgumentException("the objects in dalModels should implements the interface: INotifyPropertyChanging, INotifyPropertyChanged.");
                }
                pc2.PropertyChanged += this.AnyRow_PropertyChanged;
            }

            // Assigned only after every row has passed the checks.
            this._otherTableRows = otherTableRows;
        }
    }
}
