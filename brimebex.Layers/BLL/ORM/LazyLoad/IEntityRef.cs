/*
 * Declares the contracts for lazily loaded entity references and for the internal index records
 * that tie a reference to a model through a named index column. The generic IEntityRef interfaces
 * add a typed Value and a Reset aimed at one index on top of the untyped base. IReferenceIndex is
 * layered the same way for the index value and for the model that SetValue accepts.
 */
using brimebex.Layers.BLL.ORM.Models;

namespace brimebex.Layers.BLL.ORM.LazyLoad
{
    /// <summary>
    /// 关联关系。
    /// </summary>
    public interface IEntityRef
    {
        /// <summary>
        /// 检查此关联的实体是否已经被延迟加载或者通过赋值的方式。
        /// </summary>
        bool HasLoadedOrAsigned { get;}

        /// <summary>
        /// 获取或设置关联的实体。
        /// </summary>
        ModelBase Value { get; set; }

        /// <summary>
        /// 重置其内部的特性，使得关联表现为未加载状态。
        /// </summary>
        void Reset();
    }

    /// <summary>
    /// 关联关系。
    /// </summary>
    public interface IEntityRef<TModel> : IEntityRef
        where TModel : ModelBase
    {
        /// <summary>
        /// 获取或设置关联的实体。
        /// </summary>
        new TModel Value { get; set; }
    }

    /// <summary>
    /// 关联关系。
    /// </summary>
    public interface IEntityRef<TModel, TIndex> : IEntityRef<TModel>, IEntityRef
        where TModel : ModelBase
    {
        /// <summary>
        /// 重置其内部的特性，使得关联表现为未加载状态。
        /// </summary>
        /// <param name="index">如果为多对多关系，则该参数表示重置目标索引键。
        /// 例如：假设BookType和Book表是一对多关系，对Book表的任意列都可以认为是BookType表的索引键。
        /// 那么，重置BookType的某个引用时，把Book表的某列的名字作为此参数调用，可使重置更安全。</param>
        void Reset(TIndex index);
    }

    /// <summary>
    /// 关联索引接口。
    /// </summary>
    internal interface IReferenceIndex
    {
        /// <summary>
        /// Typed as object, so callers of the untyped interface must cast it themselves.
        /// </summary>
        object Model { get;}

        /// <summary>
        /// “index”，意思是“索引列”的名字。
        /// </summary>
        string IndexName { get;}
        /// <summary>
        /// Boxed at this level; IReferenceIndex&lt;TRefIndex&gt; hides it with a typed version.
        /// </summary>
        object IndexValue { get;}
        bool IsNullable { get;}
        /// <summary>
        /// Takes the base ModelBase type; the two-parameter interface adds a TRefModel overload
        /// beside it instead of replacing it.
        /// </summary>
        void SetValue(ModelBase refModel);
    }

    internal interface IReferenceIndex<TRefIndex> : IReferenceIndex
    {
        new TRefIndex IndexValue { get; }
    }

    internal interface IReferenceIndex<TRefModel, TRefIndex> : IReferenceIndex<TRefIndex>, IReferenceIndex
        where TRefModel : ModelBase
    {
        void SetValue(TRefModel model);
    }
}
