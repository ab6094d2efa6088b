using ConceptualModels;
using Framework;

namespace ConceptualManagers
{
    /// <summary>
    /// 管理员管理员。
    /// </summary>
    public interface IMgrOfIAdministrator : IManager<IAdministrator, int>
    {
    }
}
