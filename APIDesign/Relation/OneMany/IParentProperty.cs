/*
 * Lets an object carry its parent both as an untyped key and as a typed Parent reference.
 */
namespace APIDesign.Relation.OneMany
{
    /// <summary>
    /// 表示当前对象知道其父对象
    /// </summary>
    public interface IParentProperty<TParent, TChild>
        where TParent : IParent<TParent, TChild>
        where TChild : IChild<TParent, TChild>
    {
        object ParentKey { get; set; }


        TParent Parent { get; set; }
    }
}
