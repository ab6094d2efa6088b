/*
 * Model backed by exactly one table row; it adds nothing to MappingBase but reports that it maps a
 * single table.
 */
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace brimebex.Layers.BLL.ORM.Models.Wrapper
{
    public abstract class SingleTableMapping<TTableRow, Tkey> : MappingBase<TTableRow,Tkey>
       where TTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
    {
        protected SingleTableMapping(TTableRow tableRow)
            : base(tableRow)
        {
        }
        public override bool IsMappingMultiTables
        {
            get { return false; }
        }
    }
}
