/*
 * Child side of a generic one-to-many pair, exposing a settable Parent bound by recursive
 * constraints.
 */
namespace APIDesign.Relation.OneMany
{
    /// <summary>
    /// 将子父关系与业务逻辑剥离
    /// </summary>
    public interface IChild<TParent, TChild>
        where TParent : IParent<TParent, TChild>
        where TChild : IChild<TParent, TChild>
    {
        TParent Parent { get; set; }
    }
}
