/*
 * Maps dbo.tblSessions, with a trailing s unlike the class name, for LINQ to SQL. Each row is
 * keyed by the string SessionID and has an optional UserName, IpAddress and LastClick time. The
 * setters share one path: they compare the new value with the stored one and leave at once if they
 * match. Otherwise they run the Changing hook, raise PropertyChanging with an empty name, store
 * the value, raise PropertyChanged with the property name and run the Changed hook.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblSessions")]
	public partial class tblSession : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _SessionID;
		
		private string _UserName;
		
		private string _IpAddress;
		
		private System.Nullable<DateTime> _LastClick;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnSessionIDChanging(string value);
		partial void OnSessionIDChanged();
		partial void OnUserNameChanging(string value);
		partial void OnUserNameChanged();
		partial void OnIpAddressChanging(string value);
		partial void OnIpAddressChanged();
		partial void OnLastClickChanging(System.Nullable<DateTime> value);
		partial void OnLastClickChanged();
		#endregion
		
		/// <summary>
		/// All four values start as null before OnCreated runs.
		/// </summary>
		public tblSession()
		{
			OnCreated();
		}
		
		/// <summary>
		/// NOT NULL and limited to 50 characters, and it is the row's only identity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SessionID", DbType="NVarChar(50) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				// Ordinal comparison, so IDs that differ only in case are distinct keys.
				if ((this._SessionID != value))
				{
					this.OnSessionIDChanging(value);
					this.SendPropertyChanging();
					this._SessionID = value;
					this.SendPropertyChanged("SessionID");
					this.OnSessionIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", DbType="NVarChar(256)")]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this.OnUserNameChanging(value);
					this.SendPropertyChanging();
					this._UserName = value;
					this.SendPropertyChanged("UserName");
					this.OnUserNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as plain text up to 50 characters, with no format check in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IpAddress", DbType="NVarChar(50)")]
		public string IpAddress
		{
			get
			{
				return this._IpAddress;
			}
			set
			{
				if ((this._IpAddress != value))
				{
					this.OnIpAddressChanging(value);
					this.SendPropertyChanging();
					this._IpAddress = value;
					this.SendPropertyChanged("IpAddress");
					this.OnIpAddressChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so a session that has never been updated can keep null here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastClick", DbType="DateTime")]
		public System.Nullable<DateTime> LastClick
		{
			get
			{
				return this._LastClick;
			}
			set
			{
				// Writing the same time again raises nothing. Equality ignores DateTime Kind, so
				// only a different tick count counts as a change.
				if ((this._LastClick != value))
				{
					this.OnLastClickChanging(value);
					this.SendPropertyChanging();
					this._LastClick = value;
					this.SendPropertyChanged("LastClick");
					this.OnLastClickChanged();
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
		
		/// <summary>
		/// Called after the store, so the PropertyChanged listener reads the new value from the
		/// property.
		/// </summary>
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
