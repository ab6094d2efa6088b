/*
 * A role model: the Id from IModel plus a settable Name.
 */
using Framework;

namespace ConceptualModels
{
    /// <summary>
    /// 角色。
    /// </summary>
    public interface IRole : IModel<int>
    {
        string Name { get; set; }
    }
}
