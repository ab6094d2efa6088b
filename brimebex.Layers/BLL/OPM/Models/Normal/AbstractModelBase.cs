using System;

using brimebex.Layers.DAL;

namespace brimebex.Layers.BLL.OPM.Models.Normal
{
	/// <summary>
	/// All of the *value model* class extend this class except which composite of other value models.
	/// </summary>
	public abstract class AbstractModelBase< Tkey > : ModelBase, IModel< Tkey >
	{
		/// <summary>
		/// 使用一个IReadableRow初始化数据.一般用在数据类型转换（如：从XML转换为模型）的地方.
		/// </summary>
		/// <param name="row">用于读数据的对象.</param>
		public abstract void ReadData( IReadableRow row );

		/// <summary>
		/// 使用指定的IReadableRow初始化数据.一般用于添加和修改等持久性操作.
		/// </summary>
		/// <param name="row">用于设置数据的对象.</param>
		public abstract void SetData( ISetableRow row );

		#region IModel
		/// <summary>
		/// 主键，每个模型必须具有.
		/// </summary>
		public abstract Tkey Key { get; }

		public override object KeyBoxed
		{
			get
			{
				// Exposes the key's string form, not the key itself; a null Key throws here.
				return this.Key.ToString();
			}
		}
		#endregion IModel

		/// <summary>
		/// SimplePropertyValueModel模型相等的条件为模型的主键属性相等.
		/// This method override Object.Equals(Object obj)
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals( object obj )
		{
			// Models of another key type give null here, so they are never equal.
			AbstractModelBase< Tkey > model = obj as AbstractModelBase< Tkey >;
			if( model == null )
			{
				return false;
			}
			// Equality rests on the key alone; a null Key on this side throws.
			return this.Key.Equals( model.Key );
		}
	}
}
