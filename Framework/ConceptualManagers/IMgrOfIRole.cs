/*
 * Role manager contract that adds a lookup of roles by several ids.
 */
using ConceptualModels;
using Framework;

namespace ConceptualManagers
{
    /// <summary>
    /// 角色管理员。
    /// </summary>
    public interface IMgrOfIRole : IManager<IRole, int>
    {
        IRole[] GetInIds(params int[] ids);
    }
}
