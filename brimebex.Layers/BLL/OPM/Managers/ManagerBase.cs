/*
 * Tracks pending changes for one model type and writes them in one batch. Models are queued for
 * insert, update or delete through the protected OnSave methods. Models registered with
 * ListenModelsUpdated queue themselves for update whenever they raise PropertyChanged. SaveAll
 * validates the queued inserts and updates, hands the work to the subclass's DealWithPersistence,
 * and clears the queues only when that succeeds. Subclasses report finished work through the Raise
 * methods, which also keep an optional identity map in step. The queue lists are created on first
 * use and dropped by Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Map;
using brimebex.Layers.BLL.OPM.Models;

namespace brimebex.Layers.BLL.OPM.Managers
{
    /// <summary>
    /// Queue lookups and duplicate checks rely on TModel's Equals, so what counts as "already
    /// queued" depends on how the model compares.
    /// </summary>
    public abstract class ManagerBase<TModel, TKey>
        : IModelManager<TModel, TKey>
        where TModel : class, IModel<TKey>
    {
        public abstract TModel GetById(TKey id);

        public abstract TModel[] GetAll();

        public abstract TModel[] GetAll(PagerInfo pi);

        #region some inner fields

        /// <summary>
        /// While this flag is set, UpdateOnSave ignores every call, so property changes raised by
        /// models are not queued as updates.
        /// </summary>
        internal bool _changedByDatabase;
        internal System.Collections.Generic.IList<TModel> _insertdList = null;
        /// <summary>
        /// Maps each key queued for deletion to whether its delete should cascade.
        /// </summary>
        internal System.Collections.Generic.IDictionary<TKey, bool> _deletedList = null;
        internal System.Collections.Generic.IList<TModel> _updatedList = null;
        internal System.Collections.Generic.IList<TModel> _modelsListened = null;

        #endregion

        #region fields,events,properties,methods from ISet:ISet<TModel>
        #region changingList collections

        #region deal with persistence

        internal abstract Result DealWithPersistence();

        #endregion

        #region Property:used to decide if action `UPDATE` could be decteted

        /// <summary>
        /// attribute value of the manager, indicates if UPDATE action
        /// could be decteted, or it will be just an `INSERT` action.
        /// </summary>
        public virtual bool CouldUpdate
        {
            // When a subclass returns false here, both ListenModelsUpdated overloads throw instead
            // of registering models.
            get { return true; }
        }
        #endregion

        #region Events

        private EventHandler<InsertEventArgs> _insertComplete;

        public event EventHandler<InsertEventArgs> InsertComplete
        {
            add { _insertComplete += value; }//insert eventargs
            remove { _insertComplete -= value; }
        }

        internal void RaiseInsertComplete(TModel model)
        {
            ISingleTypeMap<TModel, TKey> map = this.Map;
            if (map != null)
            {
                // The map registers the model before the handlers run, so a handler that looks it
                // up by key finds the inserted instance.
                map.RegisterLoaded(model);
            }
            if (_insertComplete != null)
            {
                _insertComplete(this, new InsertEventArgs { Model = model });
            }
        }

        private EventHandler<DeleteEventArgs> _deleteComplete;

        public event EventHandler<DeleteEventArgs> DeleteComplete
        {
            add { _deleteComplete += value; }
            remove { _deleteComplete -= value; }
        }

        internal void RaiseDeleteComplete(bool cascade, TKey key)
        {
            ISingleTypeMap<TModel, TKey> map = this.Map;
            if (map != null)
            {
                // The key is removed from the map before the handlers run, so they no longer find
                // the deleted model there.
                map.RegisterDeleted(key);
            }
            if (_deleteComplete != null)
            {
                _deleteComplete(this, new DeleteEventArgs(cascade, key));
            }
        }

        private EventHandler<UpdateEventArgs> _updateComplete;

        public event EventHandler<UpdateEventArgs> UpdateComplete
        {
            add { _updateComplete += value; }
            remove { _updateComplete -= value; }
        }


        /// <summary>
        /// Unlike insert and delete, only the event is raised here; the map is left as it is.
        /// </summary>
        internal void RaiseUpdateComplete(TModel model)
        {
            
            if (_updateComplete != null)
            {
                _updateComplete(this, new UpdateEventArgs { Model = model });
            }
        }

        #endregion

        #region Property map

        public virtual ISingleTypeMap<TModel, TKey> Map
        {
            // With this default null map, both FindInMap overloads return null and both
            // ReplaceIfExistsInMap overloads do nothing.
            get { return null; }
        }

        protected TModel FindInMap(TKey key)
        {
            ISingleTypeMap<TModel, TKey> pm = this.Map;
            if (pm != null)
            {
                return pm.Find(key);
            }
            return null;
        }

        protected TModel FindInMap(Func<TModel, bool> comparer)
        {
            ISingleTypeMap<TModel, TKey> pm = this.Map;
            if (pm != null)
            {
                return pm.Find(comparer);
            }
            return null;
        }

        /// <summary>
        /// Passing the model by ref lets the map's ReplaceIfExists replace the caller's reference.
        /// </summary>
        protected void ReplaceIfExistsInMap(ref TModel model)
        {
            ISingleTypeMap<TModel, TKey> pm = this.Map;
            if (pm != null)
            {
                pm.ReplaceIfExists(ref model);
            }
        }

        protected void ReplaceIfExistsInMap(TModel[] models)
        {
            ISingleTypeMap<TModel, TKey> pm = this.Map;
            if (pm != null)
            {
                pm.ReplaceIfExists(models);
            }
        }

        #endregion

        #endregion

        #region Methods

        protected void DeleteOnSave(TKey key, bool cascade)
        {
            IDictionary<TKey, bool> dd = DeletedList;
            // A key that is already queued keeps its first cascade flag; for example,
            // DeleteOnSave(7, true) followed by DeleteOnSave(7, false) still deletes 7 with
            // cascade.
            if (!dd.Keys.Contains(key))
            {
                dd.Add(key, cascade);
            }
        }

        protected void InsertOnSave(TModel model)
        {
            if (model == null)
                return;
            IList<TModel> il = InsertedList;
            // A model newly queued for insert is taken off the update queue, so it is written
            // once, as an insert; null is ignored.
            if (!il.Contains(model))
            {
                il.Add(model);
                if (_updatedList != null)
                {
                    _updatedList.Remove(model);
                }
            }
        }

        protected void UpdateOnSave(TModel model)
        {
            if (!_changedByDatabase)
            {
                if (model == null)
                    return;
                // Models already queued for insert are skipped for the same reason, and a model
                // equal to one already queued is not added again.
                if (_insertdList != null && _insertdList.Contains(model))
                    return;
                IList<TModel> il = UpdatedList;
                if (!il.Contains(model))
                {
                    il.Add(model);
                }
            }
        }

        public void ListenModelsUpdated(IEnumerable<TModel> models)
        {
            if (!CouldUpdate)
            {
                throw new NotSupportedException("This manager does not support updating now.");
            }

            foreach(TModel m in models)
            {
                // Reading ModelsListened here creates the list if needed, which makes the direct
                // use of _modelsListened on the next line valid. Null models and models already
                // listened to are skipped, so the handler is never attached twice.
                if(m != null && !ModelsListened.Contains(m))
                {
                    _modelsListened.Add(m);
                    m.PropertyChanged += model_PropertyChanged;
                }
            }
        }

        public void ListenModelsUpdated(TModel model)
        {
            if (!CouldUpdate)
            {
                throw new NotSupportedException("This manager does not support updating now.");
            }

            // As in the overload above, the ModelsListened read creates the list before
            // _modelsListened is used directly.
            if(model != null && !ModelsListened.Contains(model))
            {
                _modelsListened.Add(model);
                model.PropertyChanged += model_PropertyChanged;
            }
        }

        /// <summary>
        /// This only detaches the handlers; the list itself is dropped by Dispose(true).
        /// </summary>
        private void RemoveAllListening()
        {
            if (_modelsListened != null)
            {
                foreach (TModel m in _modelsListened)
                {
                    m.PropertyChanged -= model_PropertyChanged;
                }
            }
        }

        void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only senders of this manager's model type are accepted; a null sender or one of any
            // other type throws.
            TModel m = sender as TModel;
            if (m == null)
            {
                throw new ArgumentNullException("model");
            }

            this.UpdateOnSave(m);
        }

        #endregion
        #endregion

        #region fields,properties

        internal IList<TModel> InsertedList
        {
            get
            {
                if(_insertdList == null)
                {
                    _insertdList = new List<TModel>();
                }
                return _insertdList;
            }
        }
        internal IDictionary<TKey, bool> DeletedList
        {
            get
            {
                if(_deletedList == null)
                {
                    _deletedList = new Dictionary<TKey, bool>();
                }
                return _deletedList;
            }
        }
        internal IList<TModel> UpdatedList
        {
            get
            {
                if(_updatedList == null)
                {
                    _updatedList = new List<TModel>();
                }
                return _updatedList;
            }
        }
        internal IList<TModel> ModelsListened
        {
            get
            {
                if (_modelsListened == null)
                {
                    _modelsListened = new List<TModel>();
                }
                return _modelsListened;
            }
        }

        #endregion

        #region changed collection

        public ChangeCollection<TModel, TKey> GetAllChanges()
        {
            // The three properties create any missing queue, so the collection never receives null
            // lists.
            return new ChangeCollection<TModel, TKey>(InsertedList, DeletedList, UpdatedList);
        }

        #endregion

        public Result SaveAll()
        {
            int sum = 0;
            // sum only needs to show whether any queue is non-empty, so later counts are skipped
            // once it reaches one; for example, two inserts give a sum of 2, and the update and
            // delete counts are never read.
            if (_insertdList != null)
            {
                sum += _insertdList.Count;
            }
            if (sum < 1 && _updatedList != null)
            {
                sum += _updatedList.Count;
            }
            if (sum < 1 && _deletedList != null)
            {
                sum += _deletedList.Count;
            }
            if (sum < 1)
            {
                return new Result(true);
            }//如果都没有，直接返回

            // Inserts are validated with isNew true and updates with false. The first failure is
            // returned before anything is persisted, and queued deletes are not validated.
            if (_insertdList != null)
            {
                foreach (TModel model in _insertdList)
                {
                    Result r = model.OnValidate(true);
                    if (!r.Success)
                        return r;
                }
            }

            if (_updatedList != null)
            {
                foreach (TModel model in _updatedList)
                {
                    Result r = model.OnValidate(false);
                    if (!r.Success)
                        return r;
                }
            }
            // On failure the queues are kept, so the same changes stay pending for another
            // SaveAll.
            Result result = DealWithPersistence();
            if (!result.Success)
            {
                return result;
            }
            if (_insertdList != null)
            {
                _insertdList.Clear();
            }
            if (_updatedList != null)
            {
                _updatedList.Clear();
            }
            if (_deletedList != null)
            {
                _deletedList.Clear();
            }
            return new Result(true);
        }

        #region exception and  other status

        internal Exception _lastException;

        public Exception LastException
        {
            get { return _lastException; }
        }

        #endregion

        #region Disposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Handlers are detached from listened models whatever the value of disposing. Only the
        /// true case drops the queue lists, and the lazy properties recreate empty ones if they are
        /// used later.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            RemoveAllListening();
            if (disposing)
            {
                //释放托管资源
                _deletedList = null;
                _insertdList = null;
                _updatedList = null;
                _modelsListened = null;
            }
        }

        #endregion
    }
}
