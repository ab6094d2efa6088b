// Stand-in store provider: an Npgsql command that takes the stand-in's connection
// and can be cloned, as Entity Framework's command definitions require.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace StoreProvider
{
    public sealed class StandInCommand : DbCommand, ICloneable
    {
        private readonly NpgsqlCommand _inner;
        private DbConnection _connection;

        public StandInCommand(NpgsqlCommand inner)
        {
            _inner = inner;
        }

        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        /// <summary>
        /// The value is kept on this wrapper and is not passed to the inner command.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                _inner.Connection = value == null ? null : ((StandInConnection)value).Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return _inner.Transaction; }
            set { _inner.Transaction = (NpgsqlTransaction)value; }
        }

        public override void Cancel()
        {
            _inner.Cancel();
        }

        public override void Prepare()
        {
            _inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        /// <summary>
        /// SequentialAccess is cleared from the requested behavior, so Npgsql reads in its default,
        /// non-sequential mode even when sequential access is asked for.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _inner.ExecuteReader(behavior & ~CommandBehavior.SequentialAccess);
        }

        public override int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return _inner.ExecuteScalar();
        }

        public object Clone()
        {
            return new StandInCommand(_inner.Clone()) { _connection = _connection };
        }
    }
}
