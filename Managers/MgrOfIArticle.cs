/*
 * Manager for articles, pairing the Article model with IArticle on the int-keyed base; it only
 * passes the context through to the base.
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
    ///　文章管理员。
    /// </summary>
    public class MgrOfIArticle : MgrBase<Models.Article, IArticle>, IMgrOfIArticle
    {
        public MgrOfIArticle(ObjectContext context)
            : base(context)
        {
        }
    }
}
