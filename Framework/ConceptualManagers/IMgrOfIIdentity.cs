using ConceptualModels;
using Framework;

namespace ConceptualManagers
{
    /// <summary>
    /// 登录信息管理员。
    /// </summary>
    public interface IMgrOfIIdentity : IManager<IIdentity, int>
    {
    }
}
