using System.Collections.Generic;

namespace APIDesign.Relation.OneMany
{
    /// <summary>
    /// 一对多的关系的父对象.
    /// 一个父对象包含一个子对象集合属性,
    /// 每一个子对象都包含一个父对象属性
    /// </summary>
    public interface IParent<TParent, TChild>
        where TParent : IParent<TParent, TChild>
        where TChild : IChild<TParent, TChild>
    {
        /// <summary>
        /// 子对象集合属性
        /// </summary>
        System.Collections.Generic.IList<TChild> Children { get; }
    }
}
