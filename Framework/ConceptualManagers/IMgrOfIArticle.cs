using ConceptualModels;
using Framework;

namespace ConceptualManagers
{
    /// <summary>
    /// 文章管理员。
    /// </summary>
    public interface IMgrOfIArticle : IManager<IArticle, int>
    {
    }
}
