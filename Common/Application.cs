/*
 * A process-wide singleton that hands out manager objects built on an ObjectContext. CreateManager
 * asks the mapper for the concrete type matching the requested interface. It then requests that
 * manager from the current round trip's item store, keyed by the manager type. The fallback
 * factory obtains the context through CreateContext, which goes through the same item store under
 * a fixed string key, so managers in one round trip can share it.
 */
using brimebex.Common.Application;
using brimebex.Common.Application.SimpleImpl;
using System;
using System.Data.Objects;

namespace Common
{
    public class Application : brimebex.Common.Application.SimpleImpl.Application
    {
        private Application() { }

        public static readonly Application Instance = new Application();

        private RoundTripContext _roundTripContext;

        public TIManager CreateManager<TIManager>() where TIManager : class
        {
            var managerType = Framework.Mapper.Instance.FindManagerType(typeof(TIManager));
            return (CurrentRoundTrip as IObjectsContainer).GetFromItems<TIManager>(managerType, () =>
            {
                ObjectContext context = CreateContext();
                // Activator passes the context as the constructor argument, so the mapped type
                // needs a public constructor taking an ObjectContext.
                return Activator.CreateInstance(managerType, context) as TIManager;
            });
        }

        /// <summary>
        /// 当前的往返过程
        /// </summary>
        public IRoundTripContext CurrentRoundTrip
        {
            get
            {
                // Created on first access and then kept for the singleton's lifetime.
                if (_roundTripContext == null)
                {
                    _roundTripContext = new RoundTripContext(this);
                }

                return _roundTripContext;
            }
        }

        /// <summary>
        /// 是否是 Web 应用
        /// </summary>
        public bool IsWebApplication
        {
            get { return false; }
        }

        /// <summary>
        /// 当前的服务器会话信息
        /// </summary>
        public IServerSession Session
        {
            get { return CurrentRoundTrip.Session; }
        }

        private class RoundTripContext : brimebex.Common.Application.SimpleImpl.RoundTripContext
        {
            public RoundTripContext(IServerApplication application)
                : base(application)
            {
            }

            public override IServerSession Session
            {
                get { throw new NotImplementedException(); }
            }
        }

        private ObjectContext CreateContext()
        {
            return (CurrentRoundTrip as IObjectsContainer).GetFromItems<ObjectContext>("Application.CurrentRoundTrip.ObjectContext", () =>
                {
                    // Loads the type by name from the "Models" assembly; Unwrap extracts the
                    // instance from the returned ObjectHandle.
                    return Activator.CreateInstance("Models", "Models.TestEntities").Unwrap() as ObjectContext;
                });
        }
    }
}
