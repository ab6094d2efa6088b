/*
 * Carries the key of the item to delete and whether the delete cascades. Both values are fixed in
 * the constructor.
 */
using System;

namespace brimebex.Layers
{
    ///<summary>
    /// 删除事件所需的参数。
    ///</summary>
    public class DeleteEventArgs : EventArgs
    {
        private bool _cascade;
        /// <summary>
        /// Typed as object so that a key of any type can be passed.
        /// </summary>
        private object _key;

        ///<summary>
        /// 删除事件所需的参数。
        ///</summary>
        ///<param name="cascade"></param>
        ///<param name="key"></param>
        public DeleteEventArgs(bool cascade, object key)
        {
            this._cascade = cascade;
            this._key = key;
        }

        public bool Cascade
        {
            get { return this._cascade; }
        }

        public object Key
        {
            get { return _key; }
        }
    }
}
