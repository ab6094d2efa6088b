/*
 * Event data carrying the inserted model, typed only as object.
 */
using System;

namespace brimebex.Layers
{
    /// <summary>
    /// 插入事件参数
    /// </summary>
    public class InsertEventArgs : EventArgs
    {
        public object Model { get; set; }
    }
}
