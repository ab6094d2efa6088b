/*
 * Keeps an identity's roles as a comma-separated string of role ids in the Roles column, and
 * offers them through IIdentity as a live list of IRole objects. The list is built once, on first
 * access, by parsing the string and fetching the roles through the IMgrOfIRole manager. From then
 * on, each Modified event from the list rewrites Roles from the ids of its members. Because the
 * list is cached in a field, assigning Roles directly after that first access does not reload it.
 */
using ConceptualModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;
using ConceptualManagers;
using System.Runtime.Serialization;


using Common;
using brimebex.Common;


namespace Models
{
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(User))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [Serializable]
    public partial class Identity : ConceptualModels.IIdentity
    {
        #region simple architecture
        /// <summary>
        /// Null means the list has not been built yet. The field carries no DataMember, so data
        /// contract serialization leaves it out and a deserialized identity rebuilds the list from
        /// Roles.
        /// </summary>
        private IList<IRole> _roles = null;

        IList<IRole> IIdentity.Roles
        {
            get
            {
                if (this._roles == null)
                {
                    _roles = new brimebex.Common.NotifyModifiedList<IRole>();
                    // An empty Roles string yields an empty list and never calls the manager.
                    if (!String.IsNullOrEmpty(Roles))
                    {
                        // Empty entries are dropped, so "3,,7," gives the ids 3 and 7. The query
                        // is deferred, so a non-numeric entry makes Convert.ToInt32 throw a
                        // FormatException only when ToArray runs below.
                        IEnumerable<int> ids = from strId in Roles.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries) select Convert.ToInt32(strId);
                        var mgr = Application.Instance.CreateManager<IMgrOfIRole>();
                        foreach (IRole role in mgr.GetInIds(ids.ToArray()))
                        {
                            _roles.Add(role);
                        }
                    }

                    (_roles as brimebex.Common.NotifyModifiedList<IRole>).Modified += (object o, brimebex.Common.ListModifiedEventArgs e) =>
                    {
                        this.Roles = _roles.AggregateString(r => r.Id.ToString());
                    };
                }
                return _roles;
            }
        }
        #endregion


        #region Factory Method
        /// <summary>
        /// Create a new Identity object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="roles">Initial value of the Roles property.</param>
        public static Identity CreateIdentity(global::System.Int32 id, global::System.String roles)
        {
            Identity identity = new Identity();
            // Roles is set as a plain string here; the IRole list is not built until
            // IIdentity.Roles is first read.
            identity.Id = id;
            identity.Roles = roles;
            return identity;
        }

        #endregion


        #region Primitive Properties
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
        private global::System.Int32 _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Roles
        {
            get
            {
                return _Roles;
            }
            set
            {
                this.ReportPropertyChanging("Roles");
                // SetValidValue with false refuses null, so Roles is never null once assigned; its
                // initial empty value means no roles.
                this._Roles = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Roles");
            }
        }
        private global::System.String _Roles = string.Empty;

        #endregion
     }
}
