/*
 * Base for every model. It carries validation and property-change events and bases equality on a
 * boxed key supplied by subclasses. The change events are raised from within the assembly, for
 * example by the mapping classes forwarding their table rows' events, so subscribers see
 * model-level notifications. Equality and hashing both use KeyBoxed, which keeps them consistent
 * for hash-based collections.
 */
using brimebex.Common;
using System;
using System.ComponentModel;

namespace brimebex.Layers.BLL.ORM.Models
{
   public abstract class ModelBase:
        IModel,
        IORMComponent,
        INotifyPropertyChanging, 
        INotifyPropertyChanged
   {

       #region validation
       private EventHandler<ValidateEventArgs> _validate;
       /// <summary>
       /// 为模型附加验证的事件。
       /// 注：
       /// 在此事件中抛出的异常一定会被封装到返回的Result对象的ExceptionFlow中。
       /// 发生在“验证(Validating" -> "保存(Saving)”程序流程上；
       /// </summary>
       public event EventHandler<ValidateEventArgs> Validate
       {
           add { _validate += value; }
           remove { _validate -= value; }
       }
       /// <summary>
       /// 基类的验证方法，在该方法中会触发Validate事件。模型的关系引用都应在该方法中实现；
       /// </summary>
       /// <param name="isNew">指示要验证的模型是否为新创建的实例——等于Manager/Adder.IsInserted值</param>
       /// <returns></returns>
       public virtual Result OnValidate(bool isNew)
       {
           // All handlers share one ValidateEventArgs, and only the Result left after every
           // handler has run is checked.
           if (_validate != null)
           {
               var eArgs = new ValidateEventArgs();
               _validate(this, eArgs);
               if (!eArgs.Result.Success)
               {
                   return eArgs.Result;
               }
           }
           return new Result(true);
       } 
       #endregion

       #region INotifyPropertyChanging, INotifyPropertyChanged Members
       private PropertyChangingEventHandler _propertyChanging;

       public event PropertyChangingEventHandler PropertyChanging
       {
           add { _propertyChanging += value; }
           remove { _propertyChanging -= value; }
       }
       
       /// <summary>
       /// Internal, so only ORM classes can raise the event; with no subscribers it does nothing.
       /// </summary>
       internal void RaisePropertyChanging(PropertyChangingEventArgs e)
       {
           if (_propertyChanging != null)
           {
               _propertyChanging(this, e);
           }
       }

       private PropertyChangedEventHandler _propertyChanged;
       public event PropertyChangedEventHandler PropertyChanged
       {
           add { _propertyChanged += value; }
           remove { _propertyChanged -= value; }
       }
       
       internal void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
       {
           if (_propertyChanged != null)
           {
               _propertyChanged(this, eventArgs);
           }
       }
       #endregion

       public override bool Equals(object obj)
       {
           var other = obj as ModelBase;
           if (other == null)
           {
               return false;
           }
           // object.Equals treats two null keys as equal, so two models without keys compare
           // equal.
           return object.Equals(this.KeyBoxed, other.KeyBoxed);
       }

       public override int GetHashCode()
       {
           // A null key hashes to 0, matching Equals, which treats null keys as equal.
           return this.KeyBoxed == null ? 0 : this.KeyBoxed.GetHashCode();
       }

       public abstract object KeyBoxed { get; }

       public abstract bool IsMappingMultiTables { get; }
    }
}
