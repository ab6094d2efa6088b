/*
 * User manager contract that adds a lookup of one user by name.
 */
using ConceptualModels;
using Framework;

namespace ConceptualManagers
{
    /// <summary>
    /// 用户管理员。
    /// </summary>
    public interface IMgrOfIUser : IManager<IUser, int>
    {
        IUser GetByUserName(string userName);
    }
}
