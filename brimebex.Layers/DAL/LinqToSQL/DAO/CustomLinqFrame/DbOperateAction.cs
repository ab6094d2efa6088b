/*
 * Enumerates four database operation kinds, each fixed to an explicit integer from zero to three.
 */
namespace brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame
{
    /// <summary>
    /// 操作データベースの可能の種類
    /// </summary>
    internal enum DbOperateAction
    {
        Insert = 0,
        Delete = 1,
        Update = 2,
        Reload = 3
    }
}
