/*
 * Maps dbo.VanBanDinqtfile for LINQ to SQL as a row with a long key, an optional VanBanFileId, and
 * Name and Path strings. Every setter compares the new value with the stored one first. Only on a
 * difference does it run the Changing hook, the PropertyChanging event, the store, the
 * PropertyChanged event and the Changed hook, in that order. No association properties exist here,
 * so VanBanFileId is a plain value with nothing kept in step with it.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanDinqtfile")]
	public partial class VanBanDinqtfile : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		/// <summary>
		/// Nullable because the BigInt column allows NULL. A new object starts with null here, not
		/// 0.
		/// </summary>
		private System.Nullable<long> _VanBanFileId;
		
		private string _Name;
		
		private string _Path;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(long value);
		partial void OnIdChanged();
		partial void OnVanBanFileIdChanging(System.Nullable<long> value);
		partial void OnVanBanFileIdChanged();
		partial void OnNameChanging(string value);
		partial void OnNameChanged();
		partial void OnPathChanging(string value);
		partial void OnPathChanged();
		#endregion
		
		public VanBanDinqtfile()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The primary key has no database-generated flag, so the caller must set Id before insert.
		/// Otherwise it stays 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanFileId", DbType="BigInt")]
		public System.Nullable<long> VanBanFileId
		{
			get
			{
				return this._VanBanFileId;
			}
			set
			{
				// The comparison uses lifted operators: null to 0 counts as a change and raises
				// events, while null to null does not.
				if ((this._VanBanFileId != value))
				{
					this.OnVanBanFileIdChanging(value);
					this.SendPropertyChanging();
					this._VanBanFileId = value;
					this.SendPropertyChanged("VanBanFileId");
					this.OnVanBanFileIdChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the 500-character length. A longer Name is held in memory as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(500)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				// String != compares by ordinal value, so a change in letter case alone still
				// raises events.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Path", DbType="NVarChar(500)")]
		public string Path
		{
			get
			{
				return this._Path;
			}
			set
			{
				if ((this._Path != value))
				{
					// The hook sees the incoming value while the field still holds the old one.
					this.OnPathChanging(value);
					this.SendPropertyChanging();
					this._Path = value;
					this.SendPropertyChanged("Path");
					this.OnPathChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Listeners receive an empty property name, so they cannot tell which of the four
		/// properties is about to change.
		/// </summary>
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
