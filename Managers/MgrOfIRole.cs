/*
 * Manager for roles that adds fetching several roles by id. Three private variants take different
 * routes: a LINQ Contains filter, a hand-built Entity SQL query, and a context method given an
 * aggregated id string. Each variant converts its entities with ToConceptualModels, and the public
 * call uses the LINQ route.
 */
#define NOT_USE_IQUERYABLE

using System;
using System.Linq;
using ConceptualModels;
using ConceptualManagers;
using Framework;
using brimebex.Common;
using System.Data.Objects;
using System.Linq.Expressions;
using System.Text;

namespace Managers
{
    /// <summary>
    ///　角色管理员。
    /// 2012-11-20 21:27:38 | RoleManager();
    /// </summary>
    public class MgrOfIRole : MgrBase<Models.Role, IRole>, IMgrOfIRole
    {
        public MgrOfIRole(ObjectContext context)
            : base(context)
        {
        }

        /// <summary>
        /// An empty ids array applies no filter, so every role is returned.
        /// </summary>
        public IRole[] GetInIds(params int[] ids)
        {
            return GetInIds1(ids);
        }

        private IRole[] GetInIds3(int[] ids)
        {
            string tsql_ids =
                TextFormatter.AggregateString(ids, i => i.ToString());

            var roles_entry = Context.GetRolesByIds(tsql_ids);

            return ToConceptualModels(roles_entry);
        }

        private IRole[] GetInIds2(int[] ids)
        {
            StringBuilder sb = new StringBuilder(@"select Value Roles from TestEntities.RoleSet as Roles");

            // For ids {3, 7} the text ends "where Roles.Id = 3 or Roles.Id = 7"; with no ids, no
            // where clause is added and all roles are read.
            if (ids.Length > 0)
            {
                sb.Append(" where");

                for (int i = 0; i < ids.Length; i++)
                {
                    sb.Append(" Roles.Id = ");
                    sb.Append(ids[i]);

                    // This test keeps "or" only between terms, so none trails the last id.
                    if (i < ids.Length - 1)
                    {
                        sb.Append(" or");
                    }
                }
            }

            ObjectQuery<Models.Role> roles_model = new ObjectQuery<Models.Role>(sb.ToString(), Context);

            var roles_entry = roles_model.ToArray();

            return ToConceptualModels(roles_entry);
        }

        private IRole[] GetInIds1(int[] ids)
        {
            IQueryable<Models.Role> roles_model = Query;

            if (ids.Length > 0)
            {
                roles_model = roles_model.Where(i => ids.Contains(i.Id));
            }

            var roles_entry = roles_model.ToArray();

            return ToConceptualModels(roles_entry);
        }
    }
}
