/*
 * Manager for administrators: binds the Administrator model to its IAdministrator interface over
 * the shared int-keyed base and adds no behaviour of its own.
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
    ///　管理员管理员。
    /// 2012-11-20 21:27:38 | AdministratorManager();
    /// </summary>
    public class MgrOfIAdministrator : MgrBase<Models.Administrator, IAdministrator> , IMgrOfIAdministrator
    {
        public MgrOfIAdministrator(ObjectContext context)
            : base(context)
        {
        }
    }
}
