namespace brimebex.Layers.BLL.OPM.Models.Wrapper
{
    /// <summary>
    /// Represents the mapping relation between a TableRow and a assembled model.
    /// </summary>
    /// <typeparam name="TTableRow"></typeparam>
    /// <typeparam name="Tkey"></typeparam>
    public abstract class SingleTableMapping<
        TTableRow, Tkey>
        : MappingBase<TTableRow, Tkey>
        where TTableRow : class, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, new()
    {
        /// <summary>
        /// Indicates whether mapping a model to multi table database.
        /// </summary>
        public override bool IsMappingMultiTables
        {
            // Always false for this class, since a derived mapping wraps the one TableRow given to
            // its constructor. A subclass may still override it again, because this override is
            // not sealed.
            get { return false; }
        }

        /// <summary>
        /// Represents the mapping relation between a TableRow and a assembled model.
        /// </summary>
        protected SingleTableMapping(TTableRow tableRow)
            : base(tableRow)
        { }
    }
}
