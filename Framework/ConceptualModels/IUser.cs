/*
 * A user is an identity with a user name and a list of its articles.
 */
using System.Collections.Generic;

namespace ConceptualModels
{
    /// <summary>
    /// 用户。
    /// </summary>
    public interface IUser : IIdentity
    {
        string UserName { get; set; }

        IList<IArticle> Articles { get; }
    }
}
