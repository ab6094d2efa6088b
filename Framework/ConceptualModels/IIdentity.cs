/*
 * Identity model whose Roles list can be changed in place but not replaced.
 */
using System.Collections.Generic;
using Framework;

namespace ConceptualModels
{
    /// <summary>
    /// 登录信息，持有若干角色。
    /// </summary>
    public interface IIdentity : IModel<int>
    {
        IList<IRole> Roles { get; }
    }
}
