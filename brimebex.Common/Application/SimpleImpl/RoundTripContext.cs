/*
 * Base for round-trip contexts that keeps per-request items in a dictionary; subclasses supply the
 * session.
 */
using System;
using System.Collections.Generic;

namespace brimebex.Common.Application.SimpleImpl
{
    public abstract class RoundTripContext : IRoundTripContext, IObjectsContainer
    {
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        protected RoundTripContext(IServerApplication application)
        {
        }

        public abstract IServerSession Session { get; }

        /// <summary>
        /// Under a lock, returns the item stored for the key, or runs the factory inside the lock
        /// and stores its result. A factory that throws stores nothing, a null key throws
        /// ArgumentNullException, and an item of another type makes the cast throw.
        /// </summary>
        public T GetFromItems<T>(object key, Func<T> factory)
        {
            lock (_items)
            {
                object item;
                if (!_items.TryGetValue(key, out item))
                {
                    item = factory();
                    _items.Add(key, item);
                }
                return (T)item;
            }
        }
    }
}
