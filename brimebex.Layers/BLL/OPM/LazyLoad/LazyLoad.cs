/*
 * Declares the lazy-reference contracts between models and a factory that builds them. Each
 * factory method checks all four arguments and wraps the owning model and its key-reading
 * expression in a reference index. It then hands that index, the referenced model's key expression
 * and the loader factory, still uninvoked, to EntityProxy, which is returned as the typed
 * IEntityRef. The two methods differ only in the index object: Create uses ReferenceIndex, which
 * also needs the referenced model's key expression, while CreateForeignModel builds
 * ForeignModelIndex from the owner's expression alone.
 */
#region

using System;
using System.Linq.Expressions;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Models;

#endregion

namespace brimebex.Layers.BLL.OPM.LazyLoad
{
    #region Interface

    /// <summary>
    /// Entity Ref 接口
    /// 这是 非 泛型接口
    /// </summary>
    public interface IEntityRef
    {
        bool HasLoadedOrAsigned { get; }
        ModelBase Value { get; set; }
        void Reset();
    }

    /// <summary>
    /// Entity Ref 泛型接口
    /// </summary>
    public interface IEntityRef<TModel> : IEntityRef
        where TModel : ModelBase
    {
        /// <summary>
        /// Hides the non-generic Value so callers get the typed model; an implementer supplies both
        /// the typed and the ModelBase-typed property.
        /// </summary>
        new TModel Value { get; set; }
    }

    public interface IEntityRef<TModel, TIndex> : IEntityRef<TModel>
        where TModel : ModelBase
    {
        void Reset(TIndex index);
    }

    #endregion

    #region Utility

    #region IReferenceIndex

    /// <summary>
    ///  这是 非 范型 接口
    /// </summary>
    internal interface IReferenceIndex
    {
        object Model { get; }
        string IndexName { get; }
        object IndexValue { get; }
        bool IsNullable { get; }
        void SetValue(ModelBase refModel);
    }

    /// <summary>
    /// Typed view of the index value, hiding the object-typed IndexValue of the base interface.
    /// </summary>
    internal interface IReferenceIndex<TRefIndex> : IReferenceIndex
    {
        new TRefIndex IndexValue { get; }
    }

    internal interface IReferenceIndex<TRefModel, TRefIndex> : IReferenceIndex<TRefIndex>
        where TRefModel : ModelBase
    {
        void SetValue(TRefModel model);
    }

    #endregion

    #region Factory

    public static class Factory
    {
        public static IEntityRef<TRefModel, TRefIndex> Create<TModel, TRefModel, TRefIndex>(
            Func<ILoader<TRefModel, TRefIndex>> loaderFactory,
            TModel model,
            Expression<Func<TModel, TRefIndex>> referenceIndexExpression,
            Expression<Func<TRefModel, TRefIndex>> indexExpression)
            where TModel : ModelBase
            where TRefModel : ModelBase
        {
            if (loaderFactory == null || model == null || referenceIndexExpression == null
                || indexExpression == null)
            {
                // Thrown without a parameter name, so the exception does not say which of the four
                // arguments was null.
                throw new ArgumentNullException();
            }

            // referenceIndexExpression reads the key from the owning model and indexExpression
            // reads the same key from the referenced model; both must yield TRefIndex.
            var referenceIndex = new ReferenceIndex<TModel, TRefModel, TRefIndex>(model, referenceIndexExpression,
                                                                                  indexExpression);

            // The loader factory is passed on as a delegate and is not invoked here, so building
            // the reference creates no loader.
            return new EntityProxy<TModel, TRefModel, TRefIndex>(model, indexExpression, referenceIndex,
                                                                 loaderFactory);
        }

        /// <summary>
        /// 此方法 用于 根据 当前 外键 建立 对 该外键 主导的 对象 的 关联。
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TForieignModel"></typeparam>
        /// <typeparam name="TIndex"></typeparam>
        /// <param name="loaderFactory"></param>
        /// <param name="model"></param>
        /// <param name="referenceIndexExpression"></param>
        /// <param name="indexExpression"></param>
        /// <returns></returns>
        public static IEntityRef<TForieignModel, TIndex> CreateForeignModel<TModel, TForieignModel, TIndex>(
            Func<ILoader<TForieignModel, TIndex>> loaderFactory,
            TModel model,
            Expression<Func<TModel, TIndex>> referenceIndexExpression,
            Expression<Func<TForieignModel, TIndex>> indexExpression)
            where TModel : ModelBase
            where TForieignModel : ModelBase
        {
            if(loaderFactory==null||model==null||referenceIndexExpression==null||indexExpression==null)
            {
                throw new ArgumentNullException();
            }

            // Unlike Create, indexExpression is not given to the index object here; it still
            // reaches the proxy below.
            var referenceIndex = new ForeignModelIndex<TModel, TForieignModel, TIndex>(model, referenceIndexExpression);

            return new EntityProxy<TModel, TForieignModel, TIndex>(model, indexExpression, referenceIndex,
                                                                   loaderFactory);
        }
    }

    #endregion

    #endregion
}
