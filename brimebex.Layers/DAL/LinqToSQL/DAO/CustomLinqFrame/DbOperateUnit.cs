/*
 * Holds one generated SQL statement together with the ordered properties whose values feed its
 * parameters. Properties is created empty on first read, and assigning null makes the next read
 * create a fresh empty list.
 */
using System.Collections.Generic;
using System.Reflection;

namespace brimebex.Layers.DAL.LinqToSQL.DAO.CustomLinqFrame
{
    /// <summary>
    /// 维护生成的Sql语句及其所需的属性
    /// </summary>
    class DbOperateUnit
    {
        List<PropertyInfo> _properties = null;

        public string Sql { get; set; }

        public List<PropertyInfo> Properties
        {
            get
            {
                if(this._properties == null)
                {
                    this._properties = new List<PropertyInfo>();
                }
                return this._properties;
            }
            set
            {
                this._properties = value;
            }
        }
    }
}
