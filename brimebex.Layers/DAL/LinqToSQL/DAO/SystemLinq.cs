using System.Collections.Generic;
using System.Data.Linq;
using brimebex.Common;
using System;
using brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame;

namespace brimebex.Layers.DAL.LinqToSQL.DAO
{
    /// <summary>
    /// System Linq Data Access Object
    /// </summary>
    /// <typeparam name="TModel">本质是 dbml 文件中定义的 TPOCO。</typeparam>
    public class SystemLinq<TModel> : LinqDAO<TModel>
        where TModel : class, new()
    {

        #region Overrides of DAOBase<TModel>

        public SystemLinq(DataContext db) : base(db)
        {
        }

        #region SQL 执行方法

        ///<summary>
        ///Executes the command  (DataContext对象的方法), the command could be a regular SQL command or a deletion command with a subselect.
        ///</summary>
        ///<param name="command">执行的 sql 语句.</param>
        ///<param name="parameters">Command 中的参数</param>
        ///<returns>返回影响的行数</returns>
        public override int ExecuteCommand(string command, params object[] parameters)
        {
            // Runs immediately against the database, without waiting for SaveAll.
            return _context.ExecuteCommand(command, parameters);
        }

        #endregion

        #region SubmitChanges

        /// <summary>
        /// Calls the <see cref="DataContext.SubmitChanges()"/> method.
        /// </summary>
        /// <returns>true-成功.</returns>
        public override bool SaveAll()
        {
            // Any exception is kept in _lastExeption and turned into a false return, so callers
            // must check the result.
            try
            {
                _context.SubmitChanges();
                return true;
            }
            catch (Exception ex)
            {
                _lastExeption = ex;
            }

            return false;
        }

    	#endregion

        #region InsertOnSave

    	///<summary>
        /// 此方法 表示 向 context 添加 insert命令。执行此命令后，必须 执行 SubmitChanges 命令，才可真正地执行insert。
        ///</summary>
        ///<param name="model">要 被 insert 的 tpoco.</param>
        public override void InsertOnSave(TModel model)
        {
            // Queued only. Nothing reaches the database until SaveAll succeeds.
            _context.GetTable<TModel>().InsertOnSubmit(model);
        }

        public void InsertOnSave(IEnumerable<TModel> models)
        {
            _context.GetTable<TModel>().InsertAllOnSubmit<TModel>(models);
        }
        #endregion

		#region UpdateOnSave

        ///<summary>
        /// 当前不支持此方法。
        ///</summary>
        ///<param name="model"></param>
        public override void UpdateOnSave(TModel model)
        {
            throw new NotSupportedException("This method is not supportted now.");
        }

        #endregion

        #region DeleteOnSave

        protected override void AddToDeletes(object model)
        {
            // Uses the model's runtime type to pick the table, so that type must be mapped in the
            // DataContext.
            _context.GetTable(model.GetType()).DeleteOnSubmit(model);
        }

        #endregion

    	#endregion

    }
}
