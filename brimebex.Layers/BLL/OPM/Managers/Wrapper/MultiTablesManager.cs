/*
 * Manages models whose data spans a main table row plus rows of other tables. An insert writes the
 * model's main row, calls ResetPrimaryKey, then inserts its other rows through the DAL matched to
 * each row's type. An update writes only the rows the model reports as changed. Before a
 * non-cascading main delete, the same key is deleted through every other DAL, and FindModifier
 * resolves and caches DALs by the runtime type of each row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using brimebex.Layers.DAL;
using brimebex.Layers.BLL.OPM.Models.Wrapper;
using brimebex.Common;

namespace brimebex.Layers.BLL.OPM.Managers.Wrapper
{
	/// <summary>
	/// A manager that mapping multi tables.
	/// 值管理器抽象基类，能处理任意表映射的模型对象的持久性操作.
	/// </summary>
	public abstract class MultiTablesManager< TModel, TTableRow, TKey > : ManagerBase< TModel, TTableRow, TKey >
		where TTableRow : class, INotifyPropertyChanging, INotifyPropertyChanged, new()
		where TModel : AnyTablesMapping< TTableRow, TKey >
	{
		/// <summary>
		/// Maps a row's runtime type to its DAL; FindModifier fills it lazily and Dispose(true)
		/// sets it to null.
		/// </summary>
		private IDictionary< Type, IModifier< TKey > > _dicCache = new Dictionary< Type, IModifier< TKey > >();

		/// <summary>
		/// 可能会被映射的其它表的DAL对象.
		/// </summary>
		protected abstract IEnumerable< IModifier< TKey > > OtherDALs { get; }

		/// <summary>
		/// 是否使用了跨表映射。映射自多个表的模式.
		/// </summary>
		public override bool IsMappingMultiTables { get { return true; } }

		#region Don't Use This Method
		internal override Result SaveInsertedModels( IModifier< TTableRow, TKey > dal )
		{
			if( this._insertdList != null )
			{
				this._changedByDatabase = true;
				foreach( TModel model in this._insertdList )
				{
					TTableRow mrow = model._mainTableRow;
					object[] otherrows = model._otherTableRows;

					if( !dal.Insert( mrow ) )
					{
						this._lastException = dal.LastException;
						this._changedByDatabase = false;
						return new Result( false, "添加失败！" );
					}
					// ResetPrimaryKey runs between the main insert and the other inserts, so any
					// key it refreshes is in place before the other rows are written.
					model.ResetPrimaryKey();
					foreach( object orow in otherrows )
					{
						// This throws InvalidOperationException when neither DALModify nor any
						// entry of OtherDALs has a TableType equal to the row's type.
						IModifier< TKey > otherDal = this.FindModifier( orow );

						if( !otherDal.Insert( orow ) )
						{
							this._lastException = otherDal.LastException;
							this._changedByDatabase = false;
							return new Result( false, "添加失败！" );
						}
					}
					this.RaiseInsertComplete( model );
				}
				this._changedByDatabase = false;
			}
			return new Result( true );
		}

		internal override Result SaveUpdatedModels( IModifier< TTableRow, TKey > dal )
		{
			if( this._updatedList != null )
			{
				foreach( TModel model in this._updatedList )
				{
					// Only rows reported as changed are written, each through the DAL for its
					// type; a model with no changed rows is still marked completed.
					System.Collections.IEnumerable mrow = model.RowsChanged;

					foreach( object orow in mrow )
					{
						IModifier< TKey > modifier = this.FindModifier( orow );

						if( !modifier.Update( orow ) )
						{
							this._lastException = modifier.LastException;
							return new Result( false, "修改失败！" );
						}
					}
					model.NotifyUpdateCompleted();
					this.RaiseUpdateComplete( model );
				}
			}
			return new Result( true );
		}
		#endregion

		internal override bool OnPreDeleteMainTable( IModifier< TTableRow, TKey > mainDal, TKey key )
		{
			IEnumerable< IModifier< TKey > > others = this.OtherDALs;
			if( others != null )
			{
				foreach( IModifier< TKey > otherDal in this.OtherDALs )
				{
					// The reference check skips the main DAL if it also appears in OtherDALs,
					// because the caller deletes the main row after this hook returns true.
					if( otherDal != mainDal )
					{
						if( !otherDal.Delete( key ) )
						{
							this._lastException = otherDal.LastException;
							return false;
						}
					}
				}
			}
			return true;
		}

		#region Dispose

		///<summary>
		///Implements IDisposable interface
		/// If don't use this Manager after dispose, please set it to NULL.
		/// If dispose and write back to database, the models which has been changed by this manager will always remain changed, so you may use RollBack() method to rollback these models.
		///</summary>
		public override void Dispose( bool disposing )
		{
			if( disposing )
			{
				this._dicCache = null;
			}
			base.Dispose( disposing );
		}

		private IModifier< TKey > FindModifier( object tableRow )
		{
			Type type = tableRow.GetType();
			IModifier< TKey > modifier;
			if( this._dicCache.TryGetValue( type, out modifier ) )
			{
				return modifier;
			}
			else
			{
				IModifier< TTableRow, TKey > main = this.DALModify;
				// The main DAL is checked first, so a type that both it and another DAL handle
				// resolves to DALModify; other types go to the first matching entry of OtherDALs.
				if( main != null
					&& main.TableType == type )
				{
					this._dicCache.Add( type, main );
					return main;
				}
				var others = this.OtherDALs;
				if( others != null )
				{
					foreach( var item in others )
					{
						if( item != null
							&& item.TableType == type )
						{
							this._dicCache.Add( type, item );
							return item;
						}
					}
				}
				throw new InvalidOperationException( "This type don't support access the database." );
			}
		}
		#endregion
	}
}
