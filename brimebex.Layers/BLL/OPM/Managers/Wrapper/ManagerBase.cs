/*
 * Base for managers whose models wrap LINQ-mapped table rows. Reads go through DALQuery, and each
 * row is turned into a model by the abstract DecorateModel, merged with the identity map and
 * listened to for updates. DealWithPersistence writes pending work inside one TransactionScope in
 * a fixed order: deletes, then inserts, then updates. Derived classes supply the insert and update
 * steps and can hook non-cascading deletes through OnPreDeleteMainTable.
 */
using System;
using System.Collections.Generic;
using System.Transactions;

using brimebex.Layers.DAL;
using brimebex.Layers.BLL.OPM.Models.Wrapper;
using brimebex.Common;

namespace brimebex.Layers.BLL.OPM.Managers.Wrapper
{
	/// <summary>
	/// 管理模型类的基类，可以引用其它模型类，并且可以映射多个表。
	/// TModel 模型类类型;
	/// TTableRow 映射的表的类型(HBM);
	/// TKey 表主键的类型.
	/// </summary>
	public abstract class ManagerBase< TModel, TTableRow, TKey >
		: Managers.ManagerBase< TModel, TKey >, IORMComponent
		where TTableRow : class, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, new()
		where TModel : MappingBase< TTableRow, TKey >
	{
		/// <summary>
		/// DealWithPersistence reads this once and passes the same modifier to every delete, insert
		/// and update step.
		/// </summary>
		protected abstract IModifier< TTableRow, TKey > DALModify { get; }

		protected abstract IQueryer< TTableRow, TKey > DALQuery { get; }

		/// <summary>
		/// 把表TRow的行装饰成模型类.这个过程首先查看Map中有没有相同主键的模型，如果有则返回此模型。
		/// 如果没有,则创建模型（如果模型使用了其它模型,则查找Map中其它模型），如果其它模型查不到则递归的调用此方法。
		/// 创建后填充模型并把填充源模型指向
		/// 这个做的目的是，万一映射的数据在其它地方被改变，则模型也跟着改.见值模型设计.
		/// </summary>
		/// <param name="row">待转换的行，它未做非空效验</param>
		/// <returns>装饰好的模型</returns>
		protected abstract TModel DecorateModel( TTableRow row );

		/// <summary>
		/// 是否使用了跨表映射。映射自多个表的模式。如果返回为值，则要求派生此类时，必须调用相应方法的别的版本方法.
		/// </summary>
		public abstract bool IsMappingMultiTables { get; }

		#region Don't Use This Method
		/// <summary>
		/// 注意，对象不会自动更新模型中的外键属性。
		/// </summary>
		/// <param name="dal"></param>
		internal abstract Result SaveUpdatedModels( IModifier< TTableRow, TKey > dal );

		/// <summary>
		/// 自动更新模型中的外键属性。
		/// </summary>
		/// <param name="dal"></param>
		internal abstract Result SaveInsertedModels( IModifier< TTableRow, TKey > dal );
		#endregion

		/// <summary>
		/// 当前管理器管理的主表中的数据被删除前会调用此方法。
		/// </summary>
		internal virtual bool OnPreDeleteMainTable( IModifier< TTableRow, TKey > mainDal, TKey key )
		{
			// The default lets the delete proceed; an override returning false makes
			// DealWithPersistence return a failed Result before the main row is deleted.
			return true;
		}

		#region InvokeMethods
		public override TModel GetById( TKey id )
		{
			// A model already loaded for this key is returned as is, so callers share one instance
			// and no query is issued.
			TModel model = this.FindInMap( id );
			if( model != null )
			{
				return model;
			}

			TTableRow row = this.DALQuery.GetById( id );
			if( row == null )
			{
				return null;
			}

			return this.RowToModel( row );
		}

		public override TModel[] GetAll()
		{
			TTableRow[] rows = this.DALQuery.GetAll();

			return this.RowToModel( rows );
		}
		
		public override TModel[] GetAll( PagerInfo pi )
		{
			TTableRow[] rows = this.DALQuery.GetAll( pi );

			return this.RowToModel( rows );
		}
		#endregion

		#region Row to Model
		protected TModel RowToModel( TTableRow row )
		{
			TModel model = this.DecorateModel( row );
			// The model is passed by ref so the map step can substitute the instance; listening is
			// attached afterwards, to the instance that is finally returned.
			this.ReplaceIfExistsInMap( ref model );
			this.ListenModelsUpdated( model );
			return model;
		}

		protected TModel[] RowToModel( IEnumerable<TTableRow> rows )
		{
			TModel[] models = this.DecorateModel( rows );
			this.ReplaceIfExistsInMap( models );
			this.ListenModelsUpdated( models );
			return models;
		}

		protected TModel[] DecorateModel( IEnumerable< TTableRow > rows )
		{
			return System.Linq.Enumerable.ToArray(
				System.Linq.Enumerable.Select( rows, d => this.DecorateModel( d ) )
			);
		}
		#endregion

		#region Save
		internal override Result DealWithPersistence()
		{
			// Deletes, inserts and updates share this scope; any early return skips Complete, so
			// disposing the scope rolls all of them back.
			using ( TransactionScope scope = new TransactionScope() )
			{
				IModifier< TTableRow, TKey > dal = this.DALModify;

				if( this._deletedList != null )
				{
					bool success = false;
					foreach( KeyValuePair< TKey, bool > item in this._deletedList )
					{
						// The bool value of each _deletedList entry chooses a cascading delete
						// (true) or a plain delete preceded by the OnPreDeleteMainTable hook
						// (false).
						bool cascade = item.Value;
						TKey key = item.Key;
						if( cascade )
						{
							success = dal.DeleteCascade( key );
						}
						else
						{
							if( !this.OnPreDeleteMainTable( dal, key ) )
							{
								return new Result( "删除失败！" );
							}
							success = dal.Delete( key );
						}
						if( !success )
						{
							this._lastException = dal.LastException;
							return new Result( "删除失败！" );
						}
						// This is raised for each key as soon as its delete succeeds, before
						// inserts and updates run and before the transaction commits.
						this.RaiseDeleteComplete( cascade, key );
					}
				}
				Result saveResult;
				saveResult = this.SaveInsertedModels( dal );
				if( !saveResult.Success )
				{
					return saveResult;
				}
				// If CouldUpdate is false and updates are pending, this throws after deletes and
				// inserts have run; the scope is left uncompleted, so those roll back too.
				if( !this.CouldUpdate )
				{
					if( this._updatedList != null && this._updatedList.Count > 0 )
					{
						throw new NotSupportedException( "This manager has been set to mutale(CouldUpdate = false), so you can not update any models by this manager!" );
					}
				}

				saveResult = this.SaveUpdatedModels( dal );
				if( !saveResult.Success )
				{
					return saveResult;
				}

				scope.Complete();
			}
			return new Result( true );
		}
		#endregion
	}
}
