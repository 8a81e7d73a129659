/*
 * LINQ to SQL entity for dbo.RolesGroups, where each row links one role to one group under the
 * composite key RoleId plus GroupId. The Role reference and the RoleId key are kept consistent.
 * The reference setter writes the key and updates the role's RolesGroups collection, and the key
 * setter refuses to run once a reference is present.
 */
#pragma warning disable 1591

namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RolesGroups")]
	public partial class RolesGroup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _RoleId;
		
		private int _GroupId;
		
		/// <summary>
		/// Holds the associated Role, either loaded on demand or assigned. HasLoadedOrAssignedValue
		/// tells whether either has happened.
		/// </summary>
		private EntityRef<Role> _Role;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnRoleIdChanging(int value);
		partial void OnRoleIdChanged();
		partial void OnGroupIdChanging(int value);
		partial void OnGroupIdChanged();
		#endregion
		
		public RolesGroup()
		{
			this._Role = default(EntityRef<Role>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoleId", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int RoleId
		{
			get
			{
				return this._RoleId;
			}
			set
			{
				if ((this._RoleId != value))
				{
					// Once Role is loaded or assigned, RoleId can change only through the Role
					// property, so the key and the reference cannot disagree.
					if (this._Role.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnRoleIdChanging(value);
					this.SendPropertyChanging();
					this._RoleId = value;
					this.SendPropertyChanged("RoleId");
					this.OnRoleIdChanged();
				}
			}
		}
		
		/// <summary>
		/// GroupId has no association here and can be set freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupId", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int GroupId
		{
			get
			{
				return this._GroupId;
			}
			set
			{
				if ((this._GroupId != value))
				{
					this.OnGroupIdChanging(value);
					this.SendPropertyChanging();
					this._GroupId = value;
					this.SendPropertyChanged("GroupId");
					this.OnGroupIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Role_RolesGroup", Storage="_Role", ThisKey="RoleId", OtherKey="Id", IsForeignKey=true)]
		public Role Role
		{
			get
			{
				return this._Role.Entity;
			}
			set
			{
				Role previousValue = this._Role.Entity;
				// The setter also runs when the value is the same but nothing has been loaded yet,
				// so a first assignment of null still marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Role.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Role.Entity = null;
						// Both sides of the link are updated: this row is removed from the old
						// role's RolesGroups and added to the new one's.
						previousValue.RolesGroups.Remove(this);
					}
					this._Role.Entity = value;
					if ((value != null))
					{
						value.RolesGroups.Add(this);
						// The key field is written directly because going through RoleId would
						// throw now that a reference is assigned.
						this._RoleId = value.Id;
					}
					else
					{
						// A null role sets RoleId to 0.
						this._RoleId = default(int);
					}
					this.SendPropertyChanged("Role");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
