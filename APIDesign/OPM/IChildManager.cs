namespace APIDesign.OPM
{
    // Manager 主键始终要放在Key位置，不能使用
    public interface IChildManager : IManager<IChild, int>
    {
        // 使用Lazy到Manager的方式查询
        IChildren GetByParent( int parentKey );
    }
}
