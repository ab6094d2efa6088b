/*
 * Manager for users that adds lookup by user name on top of the int-keyed base.
 */
#define NOT_USE_IQUERYABLE

using System.Linq;
using ConceptualModels;
using ConceptualManagers;
using Framework;
using brimebex.Common;
using System.Data.Objects;
using System.Linq.Expressions;

namespace Managers
{
    /// <summary>
    ///　用户管理员。
    /// 2012-11-20 21:27:38 | UserManager();
    /// </summary>
    public class MgrOfIUser : MgrBase<Models.User, IUser>, IMgrOfIUser
    {
        public MgrOfIUser(ObjectContext context)
            : base(context)
        {
        }

        public IUser GetByUserName(string userName)
        {
            // Returns the first user whose name equals userName, or null when none matches.
            return Query.FirstOrDefault(
                u => u.UserName == userName);
        }
    }
}
