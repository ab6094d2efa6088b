/*
 * Manager for login identity records, pairing the Identity model with IIdentity; all behaviour
 * comes from the int-keyed base, which receives the context from the constructor.
 */
#define NOT_USE_IQUERYABLE

using ConceptualModels;
using ConceptualManagers;
using Framework;
using brimebex.Common;
using System.Data.Objects;
using System.Linq.Expressions;

namespace Managers
{
    /// <summary>
    ///　登录信息管理员。
    /// 2012-11-20 21:27:38 | IdentityManager();
    /// </summary>
    public class MgrOfIIdentity : MgrBase<Models.Identity, IIdentity>, IMgrOfIIdentity
    {
        public MgrOfIIdentity(ObjectContext context)
            : base(context)
        {
        }
    }
}
