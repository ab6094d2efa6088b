/*
 * Treats one XML element's attributes as a row of fields that can be read by position or name and
 * written through SetValue. Every access re-enumerates the attributes, so positions follow
 * document order and reflect any changes since the last call. Typed reads parse the attribute text
 * with Convert for a fixed set of types, and the overloads with a default return it when lookup or
 * parsing fails. Reset lets one instance be pointed at another element.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace brimebex.Layers.DAL
{
    /// <summary>
    /// 访问XML节点的关于列的信息
    /// </summary>
    public class XElementAccessor : IReadableRow, ISetableRow
    {
        //存储节点自身
        private XElement _element;

        //构造:初始化内部值
        public XElementAccessor(XElement element)
        {
            Reset(element);
        }
        //重置
        public void Reset(XElement element)
        {
            brimebex.Common.Assert.IsNotNull(element);
            _element = element;
        }

        //帮助方法封装了LINQ语句的访问属性
        private System.Collections.Generic.IEnumerable<XAttribute> Attributes { get { return _element.Attributes(); } }

        /// <summary>
        /// 节点属性的个数
        /// </summary>
        public int FieldCount { get { return Attributes.Count(); } }

        /// <summary>
        /// 通过索引得到节点属性的值
        /// </summary>
        /// <param name="i">节点属性的索引</param>
        /// <returns>值</returns>
        public object this[int i]
        {
            get 
            {
                // ElementAt walks the attributes on every call and throws
                // ArgumentOutOfRangeException past the last one.
                return Attributes.ElementAt(i).Value;
            }
        }

        /// <summary>
        /// 通过属性名得到节点属性的值
        /// </summary>
        /// <param name="name">属性名称</param>
        /// <returns>值，如果没有name属性则返回null值</returns>
        public object this[string name]
        {
            get 
            {
                // The string converts to an XName with no namespace, so a namespaced attribute is
                // not found this way.
                XAttribute attribute = Attributes.FirstOrDefault(a => a.Name == name);
                return attribute == null ? null : attribute.Value;
            }
        }

        /// <summary>
        /// 获取确定类型的值
        /// </summary>
        /// <typeparam name="T">类型，@see Convert.ToXXXX</typeparam>
        /// <param name="i">节点属性的索引</param>
        /// <returns>得到的值</returns>
        public T GetValue<T>(int i)
        {
            return _Convert<T>(this[i] as string);
        }
        
        public T GetValue<T>(string name)
        {
            // A missing attribute reaches _Convert as null, and Convert.ToInt32(null) then yields
            // 0 rather than throwing.
            return _Convert<T>(this[name] as string);
        }

        public T GetValue<T>(int i, T defaultValue)
        {
            try
            {
                // Any exception, such as a bad index or text that cannot be parsed, yields the
                // default; for example, the text "abc" read as int returns defaultValue.
                return GetValue<T>(i);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public T GetValue<T>(string name, T defaultValue)
        {
            // Checking for absence first matters here: without it, a missing attribute read as int
            // would return 0 instead of defaultValue.
            if (this[name] == null)
            {
                return defaultValue;
            }
            try
            {
                return GetValue<T>(name);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void GetValues(object[] values)
        {
            // values must hold at least FieldCount items, because CopyTo starts at index 0 and
            // throws when the array is too short.
            Attributes.Select(a => a.Value).ToArray().CopyTo(values, 0);
        }

        public bool IsDBNull(int i)
        {
            object o = this[i];
            return (o == Convert.DBNull);
        }

        public void SetValue<T>(int index, T value)
        {
            // Writes value.ToString() into the attribute at that position, which must already
            // exist.
            Attributes.ElementAt(index).Value = value.ToString();
        }

        public void SetValue<T>(string name, T value)
        {
            // SetAttributeValue adds the attribute if it is missing and removes it when value is
            // null.
            _element.SetAttributeValue(name, value);
        }

        private T _Convert<T>(string strValue)
        {
            Type tType = typeof(T);
            object o = null;
            // Only int, string, bool, double, long, char and decimal are handled. For example,
            // "12" read as int gives 12, while a request for DateTime throws
            // NotSupportedException. Double and decimal parsing follow the current culture.
            if (typeof(int) == tType)
            {
                o = Convert.ToInt32(strValue);
            }
            else if (typeof(string) == tType)
            {
                o = strValue;
            }
            else if (typeof(Boolean) == tType)
            {
                o = Convert.ToBoolean(strValue);
            }
            else if (typeof(double) == tType)
            {
                o = Convert.ToDouble(strValue);
            }
            else if (typeof(long) == tType)
            {
                o = Convert.ToInt64(strValue);
            }
            else if (typeof(char) == tType)
            {
                o = Convert.ToChar(strValue);
            }
            else if (typeof(decimal) == tType)
            {
                o = Convert.ToDecimal(strValue);
            }
            else
            {
                throw new NotSupportedException();
            }
            return (T)o;
        }
    }
}
