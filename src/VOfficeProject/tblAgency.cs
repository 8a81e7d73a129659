/*
 * Maps dbo.tblAgency for LINQ to SQL as a row keyed by the string MaDinhDanhDonVi, with optional
 * Title, Email, Fax and Phone strings. The setters all share one pattern. Only a value that
 * differs from the stored one runs the Changing hook, raises PropertyChanging with an empty name,
 * stores the value, raises PropertyChanged with the property name and runs the Changed hook. No
 * setter trims, validates or checks lengths, so values are stored exactly as given.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblAgency")]
	public partial class tblAgency : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Static and shared, so this one object is passed for every changing event of every
		/// tblAgency instance.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _MaDinhDanhDonVi;
		
		private string _Title;
		
		private string _Email;
		
		private string _Fax;
		
		private string _Phone;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnMaDinhDanhDonViChanging(string value);
		partial void OnMaDinhDanhDonViChanged();
		partial void OnTitleChanging(string value);
		partial void OnTitleChanged();
		partial void OnEmailChanging(string value);
		partial void OnEmailChanged();
		partial void OnFaxChanging(string value);
		partial void OnFaxChanged();
		partial void OnPhoneChanging(string value);
		partial void OnPhoneChanged();
		#endregion
		
		/// <summary>
		/// All five strings start as null, and OnCreated runs once they are in that state.
		/// </summary>
		public tblAgency()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The only key column, and it is NOT NULL. Changing it on a row already tracked alters the
		/// row's identity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaDinhDanhDonVi", DbType="NVarChar(256) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string MaDinhDanhDonVi
		{
			get
			{
				return this._MaDinhDanhDonVi;
			}
			set
			{
				// The comparison is ordinal, so "HN" and "hn" are different keys and setting one
				// over the other raises both events.
				if ((this._MaDinhDanhDonVi != value))
				{
					this.OnMaDinhDanhDonViChanging(value);
					this.SendPropertyChanging();
					this._MaDinhDanhDonVi = value;
					this.SendPropertyChanged("MaDinhDanhDonVi");
					this.OnMaDinhDanhDonViChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(500)")]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.OnTitleChanging(value);
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
					this.OnTitleChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as given, with no format check. The NVarChar(256) limit is not checked here
		/// either.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(256)")]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.OnEmailChanging(value);
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
					this.OnEmailChanged();
				}
			}
		}
		
		/// <summary>
		/// Fax and Phone are plain strings up to 50 characters, so leading zeros and symbols are
		/// kept as entered.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fax", DbType="NVarChar(50)")]
		public string Fax
		{
			get
			{
				return this._Fax;
			}
			set
			{
				if ((this._Fax != value))
				{
					this.OnFaxChanging(value);
					this.SendPropertyChanging();
					this._Fax = value;
					this.SendPropertyChanged("Fax");
					this.OnFaxChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Phone", DbType="NVarChar(50)")]
		public string Phone
		{
			get
			{
				return this._Phone;
			}
			set
			{
				if ((this._Phone != value))
				{
					this.OnPhoneChanging(value);
					this.SendPropertyChanging();
					this._Phone = value;
					this.SendPropertyChanged("Phone");
					this.OnPhoneChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Without a subscriber nothing is raised. LINQ to SQL then cannot see the change as it
		/// happens.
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
