/*
 * Base for models that compare by key and relay change notifications. Equality and the hash code
 * both come from the boxed key, so two instances with equal keys are treated as the same model by
 * list and dictionary lookups. OnValidate runs the Validate handlers and returns their result when
 * it failed. The internal Raise methods let subclasses forward property events from inner objects
 * to this model's subscribers.
 */
using System;
using System.Linq.Expressions;
using brimebex.Common;
using System.ComponentModel;

namespace brimebex.Layers.BLL.OPM.Models
{
    public abstract class ModelBase : IModel, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region validations

        public abstract object KeyBoxed { get; }

        public virtual Result OnValidate(bool isNew)
        {
            if(_validate != null)
            {
                // All handlers share one args object and all of them run before its Result is
                // checked, so a later handler can overwrite an earlier handler's result.
                ValidateEventArgs args = new ValidateEventArgs();
                _validate(this, args);
                if (!args.Result.Success)
                {
                    return args.Result;
                }                
            }
            return new Result(true);
        }

        private EventHandler<ValidateEventArgs> _validate;

        public event EventHandler<ValidateEventArgs> Validate
        {
            add { _validate += value; }
            remove { _validate -= value; }
        }
        #endregion

        #region PropertyChanging

        private PropertyChangingEventHandler _propertyChangingHandler;

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChangingHandler += value; }
            remove { _propertyChangingHandler -= value; }
        }

        internal void RaisePropertyChanging(PropertyChangingEventArgs e)
        {
            if (_propertyChangingHandler != null)
            {
                _propertyChangingHandler(this, e);
            }
        }

        #endregion

        #region PropertyChanged
        
        private PropertyChangedEventHandler _propertyChangedHandler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedHandler += value; }
            remove { _propertyChangedHandler -= value; }
        }

        internal void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (_propertyChangedHandler != null)
            {
                _propertyChangedHandler(this, eventArgs);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 重写Equals方法，比较键值是否相同
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>键值是否相等</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is ModelBase))
            {
                return false;
            }
            ModelBase mb = (ModelBase)obj;
            // object.Equals copes with null keys: two models with null keys are equal, and a null
            // key never equals a non-null one; boxed keys such as 5 and 5 compare by value.
            return object.Equals(this.KeyBoxed, mb.KeyBoxed);
        }

        public override int GetHashCode()
        {
            // This keeps hash codes consistent with Equals; a null key hashes to 0.
            return this.KeyBoxed == null ? 0 : this.KeyBoxed.GetHashCode();
        }

        #endregion
    }
}
