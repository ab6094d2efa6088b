namespace brimebex.Layers.BLL.OPM
{
    /// <summary>
    /// ORM 组件接口
    /// </summary>
    public interface IORMComponent
    {
        /// <summary>
        /// True when one model maps onto more than one table.
        /// </summary>
        bool IsMappingMultiTables { get; }
    }
}
