/*
 * Maps dbo.tblALLCV for LINQ to SQL as a row keyed by the string MaDinhDanhDonVi, with an optional
 * Title. Each setter ignores a value equal to the current one. Otherwise it runs the Changing
 * hook, raises PropertyChanging with an empty name, stores the value, raises PropertyChanged with
 * the property name and runs the Changed hook.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblALLCV")]
	public partial class tblALLCV : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _MaDinhDanhDonVi;
		
		private string _Title;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnMaDinhDanhDonViChanging(string value);
		partial void OnMaDinhDanhDonViChanged();
		partial void OnTitleChanging(string value);
		partial void OnTitleChanged();
		#endregion
		
		/// <summary>
		/// Both strings start as null, so the key must be set before insert to meet its NOT NULL
		/// rule.
		/// </summary>
		public tblALLCV()
		{
			OnCreated();
		}
		
		/// <summary>
		/// CanBeNull=false matches the NOT NULL column. The setter itself still accepts null, so
		/// the rule is left to LINQ to SQL and the database.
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
				// Ordinal string comparison: "a" to "A" counts as a change, and null to an empty
				// string also does.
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
		
		/// <summary>
		/// Title maps to a nullable NVarChar(500) column. The setter does not check length.
		/// </summary>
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
		/// Called once per real change, after the field holds the new value, so listeners read the
		/// updated property.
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
