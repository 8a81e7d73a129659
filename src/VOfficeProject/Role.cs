/*
 * Maps rows of dbo.Roles to Role objects for LINQ to SQL and exposes the related RolesGroup rows
 * through an EntitySet. Scalar setters use the same equality check, hooks and change events as the
 * other mapped classes. Adding or removing a group in the set triggers callbacks that set or clear
 * that group's Role.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Roles")]
	public partial class Role : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Name;
		
		private string _Description;
		
		/// <summary>
		/// Holds the RolesGroup rows whose RoleId equals this Id. LINQ to SQL fills it when it is
		/// first read, unless loading is configured otherwise.
		/// </summary>
		private EntitySet<RolesGroup> _RolesGroups;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnNameChanging(string value);
		partial void OnNameChanged();
		partial void OnDescriptionChanging(string value);
		partial void OnDescriptionChanged();
		#endregion
		
		public Role()
		{
			// The set is built before OnCreated with callbacks wired in, so a hook sees a usable,
			// empty collection. Adding or removing items later runs attach_RolesGroups or
			// detach_RolesGroups.
			this._RolesGroups = new EntitySet<RolesGroup>(new Action<RolesGroup>(this.attach_RolesGroups), new Action<RolesGroup>(this.detach_RolesGroups));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.OnNameChanging(value);
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
					this.OnNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(256)")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.OnDescriptionChanging(value);
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
					this.OnDescriptionChanged();
				}
			}
		}
		
		/// <summary>
		/// ThisKey Id and OtherKey RoleId define the join: a group belongs to this role when its
		/// RoleId equals this Role's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Role_RolesGroup", Storage="_RolesGroups", ThisKey="Id", OtherKey="RoleId")]
		public EntitySet<RolesGroup> RolesGroups
		{
			get
			{
				return this._RolesGroups;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the
				// instance, so the attach and detach callbacks stay wired.
				this._RolesGroups.Assign(value);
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
		
		/// <summary>
		/// PropertyChanging is raised before the group's Role is set, so the tracker records this
		/// role before the link is made.
		/// </summary>
		private void attach_RolesGroups(RolesGroup entity)
		{
			this.SendPropertyChanging();
			entity.Role = this;
		}
		
		/// <summary>
		/// Clears the group's Role when it leaves the set, after first notifying the tracker that
		/// this role is changing.
		/// </summary>
		private void detach_RolesGroups(RolesGroup entity)
		{
			this.SendPropertyChanging();
			entity.Role = null;
		}
	}
}
#pragma warning restore 1591
