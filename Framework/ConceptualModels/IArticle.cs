/*
 * An article holds a title and its author, both as an IUser and as a numeric UserId.
 */
using Framework;

namespace ConceptualModels
{
    /// <summary>
    /// 文章。
    /// </summary>
    public interface IArticle : IModel<int>
    {
        string Title { get; set; }

        IUser User { get; set; }

        int UserId { get; set; }
    }
}
