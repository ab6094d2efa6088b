/*
 * A thin wrapper around a LINQ to SQL DataContext for one entity type, exposing its tables, raw
 * queries and load options. Deletes are queued rather than run at once. DeleteCascadeOnSave walks
 * association properties by reflection and queues every dependent entity before the entity itself.
 * Derived classes decide in AddToDeletes and SaveAll how queued work reaches the database.
 * NewInstance builds an entity whose string and DateTime properties hold storable values.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Collections;
using System.Reflection;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace brimebex.Layers.DAL.LinqToSQL.DAO
{
	/// <summary>
	/// Wraper for LINQ2SQL
	/// </summary>
	public abstract class LinqDAO< TModel >
		: IDisposable
		  where TModel : class, new()
	{
		protected Exception _lastExeption;
		protected DataContext _context;
		/// <summary>
		/// Holds the entities already visited in the current cascade walk, which stops the
		/// recursion from looping on cyclic graphs.
		/// </summary>
		private IList _deleteCasecadeList; 
		/// <summary>
		/// Last UNKNOWN exeption.
		/// </summary>
		public Exception LastExeption { get { return this._lastExeption; } }

		public DataContext Context { get { return this._context; } }

		protected LinqDAO( DataContext context )
		{
			this._context = context;
		}

		/// <summary>
		/// UI层拿着修改过的model来，用SaveAll方法。
		/// </summary>
		/// <param name="model"></param>
		public abstract void InsertOnSave( TModel model );

		/// <summary>
		/// UI层拿着修改过的model来，用SaveAll方法。
		/// </summary>
		/// <param name="model"></param>
		public abstract void UpdateOnSave( TModel model );

		/// <summary>
		/// 保存所有待添加、修改和删除的数据。
		/// </summary>
		/// <returns></returns>
		public abstract bool SaveAll();

		public void DeleteOnSave( TModel model )
		{
			this.AddToDeletes( model );
		}

		public void DeleteCascadeOnSave( TModel model )
		{
			if( this._deleteCasecadeList != null )
			{
				// Clearing lets an entity be queued again in a later cascade call while still
				// guarding against cycles within one walk.
				this._deleteCasecadeList.Clear();
			}
			this.AddToDeletesCascade( model );
		}

		private void AddToDeletesCascade( object model )
		{
			if( this._deleteCasecadeList == null )
			{
				this._deleteCasecadeList = new System.Collections.ArrayList();
			}
			// The walk reads association properties, which are filled on access only when deferred
			// loading is on.
			if( !this._context.DeferredLoadingEnabled )
			{
				throw new NotSupportedException( "Deleting Cascade is not supported when the DeferredLoadingEnabled of DataContext is not true." );
			}
			// A null reference, such as an empty one-to-one association, or an entity already
			// visited ends this branch of the recursion.
			if( model == null 
				|| this._deleteCasecadeList.Contains( model ) )
			{
				return;
			}
			this._deleteCasecadeList.Add( model );

			Type type = model.GetType();
			PropertyInfo[] pis = type.GetProperties();
			foreach( PropertyInfo pi in pis )
			{
				object[] attrs = pi.GetCustomAttributes( typeof( AssociationAttribute ), false );

				if( attrs.Length == 1)
				{
					AssociationAttribute asso = attrs[ 0 ] as AssociationAttribute;
					// IsForeignKey false marks the side that holds dependents, for example an
					// EntitySet of children, so the walk goes down to children and never back up
					// to a parent reference.
					if( !asso.IsForeignKey )
					{
						// A property counts as a collection when its type name contains EntitySet;
						// any other property is treated as a single related entity.
						if( pi.PropertyType.Name.Contains( "EntitySet" ) )
						{
							IEnumerable collection = pi.GetValue( model, null ) as IEnumerable;

							foreach( object o in collection )
							{
								this.AddToDeletesCascade( o );
							}
						}
						else
						{
							object o = pi.GetValue( model, null );
							this.AddToDeletesCascade( o );
						}
					}
				}
			}

			// The entity is queued after all its dependents, so for a parent P with a child C,
			// AddToDeletes receives C first and then P.
			this.AddToDeletes( model );
		}

		protected abstract void AddToDeletes( object model );

		/// <summary>
		/// Applies a data reader to the DataContext's mapping to create objects.
		/// </summary>
		public IEnumerable< TModel > Translate( DbDataReader reader )
		{
			return this._context.Translate< TModel >( reader );
		}

		/// <summary>
		/// All datas.
		/// Same as GetTable<TModel>().
		/// </summary>
		public Table< TModel > AllDatas
		{
			get
			{
				return this._context.GetTable< TModel >();
			}
		}

		public Table< T > GetTable< T >()
			where T : class
		{
			return this._context.GetTable< T >();
		}

		public IEnumerable< TModel > ExecuteQuery( string query, params object[] parameters )
		{
			return this._context.ExecuteQuery< TModel >( query, parameters );
		}

		/// <param name="command"></param>
		/// <param name="parameters"></param>
		/// <returns>The number of rows affected by the method.</returns>
		public abstract int ExecuteCommand( string command, params object[] parameters );

		public DataLoadOptions LoadOptions
		{
			get
			{
				return this._context.LoadOptions;
			}
			set
			{
				this._context.LoadOptions = value;
			}
		}

		public virtual void Dispose()
		{
			this.Dispose( true );
		}

		public virtual void Dispose( bool disposing )
		{
			// Only a context with deferred loading off is disposed here; a context with deferred
			// loading on is left open.
			if( this._context != null
				&& !this._context.DeferredLoadingEnabled )
			{
				this._context.Dispose();
				if( disposing )
				{
					this._context = null;
				}
			}

			if( disposing )
			{
				this._lastExeption = null;
				this._deleteCasecadeList = null;
			}
		}

		/// <summary>
		/// This method won't call DataContext.GetTable.
		/// </summary>
		/// <returns></returns>
		public static TModel NewInstance()
		{
			TModel model = new TModel();
			Type type = model.GetType();
			PropertyInfo[] props = type.GetProperties();
			foreach( PropertyInfo prop in props )
			{
				if( prop.PropertyType == typeof( string ) )
				{
					prop.SetValue( model, string.Empty, null );
				}
				else if( prop.PropertyType == typeof( DateTime ) )
				{
					// _sqlMinTime is the lowest value SQL Server's datetime type stores;
					// DateTime's default lies below that range and would be rejected on insert.
					prop.SetValue( model, _sqlMinTime, null );
				}
			}
			return model;
		}

		private static DateTime _sqlMinTime = new DateTime( 1753, 1, 1, 12, 0, 0, DateTimeKind.Utc );
	}
}
