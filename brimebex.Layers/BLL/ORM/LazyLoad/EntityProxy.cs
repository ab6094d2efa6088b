/*
 * Holds one model's reference to another model and loads the referenced model on demand. The proxy
 * reads the key through an IReferenceIndex, which knows how the key is stored on the owning model.
 * It hands that key to a loader taken from the type map of the owning model's runtime type. Writes
 * go straight to the reference index, so the proxy keeps no key or loaded model of its own between
 * calls.
 */
using brimebex.Layers.BLL.ORM.Models;
using System;
using System.Linq.Expressions;

namespace brimebex.Layers.BLL.ORM.LazyLoad
{
    ///<summary>
    /// 实体关联的包装类，它的另一个功能是实现延迟加载
    /// 注意：
    ///     虽然此类相当于<see cref="ILoader"/>的包装器。但它并不直接实现<see cref="ILoader<TKey>"/>接口
    ///     因为<see cref="IReferenceIndex.IndexValue"/>是只读属性，不具备更新能力；
    /// </summary>
    ///<typeparam name="TModel"><see cref="ModelBase"/>的派生类，为被引用着类型，“一”方类型</typeparam>
    ///<typeparam name="TForeignModel"><see cref="IEntity"/>的派生类，为引用者类型，“多”方类型</typeparam>
    ///<typeparam name="TKey">主键的类型</typeparam>
    internal class EntityProxy<TModel, TForeignModel, TKey> :  IEntityRef<TForeignModel, TKey>
        where TModel : ModelBase
        where TForeignModel : ModelBase
    {
        private TModel _model;
        private ILoader<TForeignModel, TKey> _loader;
        private IReferenceIndex<TForeignModel, TKey> _reference;
        public EntityProxy(TModel model, Expression<Func<TForeignModel, TKey>> indexExpression, IReferenceIndex<TForeignModel, TKey> reference, Func<ILoader<TForeignModel, TKey>> loaderFactory)
        {
            // All four arguments are required, and any null throws ArgumentNullException before
            // anything is stored.
            if (model == null || indexExpression == null || reference == null || loaderFactory == null)
            {
                throw new ArgumentNullException();
            }
            _model = model;
            _reference = reference;
            // The loader is obtained once, here, from the map for the owning model's runtime type.
            // It is keyed by indexExpression, and loaderFactory is passed along for that map to
            // use.
            var m = _model as IModel<TKey>;
            var typeMap = ModelDataStorageHelper.GetMap(m.GetType());
            _loader = typeMap.GetLoader(indexExpression, loaderFactory);
        }
        public TKey RefIndexValue
        {
            get 
            {
                return _reference.IndexValue;
            }
        }

        object IReferenceIndex.IndexValue
        {
            get { return this.RefIndexValue; }
        }

      
        public TForeignModel LoadModel()
        {
            // A null key on a nullable reference means nothing is referenced, so no load is
            // attempted. A null key on a non-nullable reference still goes to the loader.
            if (_reference.IndexValue == null && _reference.IsNullable)
            {
                return null;
            }
            return _loader.LoadModel(_reference.IndexValue);
        }
        /// <summary>
        /// 此方法相当于直接向外部的实体提供了该实体的属性；
        /// </summary>
        /// <param name="model">要包装的实体类</param>
        public void SetValue(TForeignModel model)
        {
            // The key is updated on the owning model through the reference index; the proxy itself
            // stores nothing.
            _reference.SetValue(model);
        }

        /// <summary>
        /// Accepts any model, and the reference index decides how a model of another type is
        /// handled.
        /// </summary>
        public void SetValue(ModelBase refModel)
        {
            _reference.SetValue(refModel);
        }
    }
}
