/*
 * Maps dbo.tblDMLoaiNghiepVu for LINQ to SQL as a row keyed by the string Ma, with an optional
 * TenLoaiNghiepVu and a nullable idActive flag. Each setter acts only when the value differs from
 * the stored one. It then runs the Changing hook, raises PropertyChanging with an empty name,
 * stores the value, raises PropertyChanged with the property name and runs the Changed hook.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblDMLoaiNghiepVu")]
	public partial class tblDMLoaiNghiepVu : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _Ma;
		
		/// <summary>
		/// Stays null when no value is assigned, which matches the nullable NVarChar(256) column.
		/// </summary>
		private string _TenLoaiNghiepVu;
		
		/// <summary>
		/// Three states: null, false and true. A new object starts at null, not false.
		/// </summary>
		private System.Nullable<bool> _idActive;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnMaChanging(string value);
		partial void OnMaChanged();
		partial void OnTenLoaiNghiepVuChanging(string value);
		partial void OnTenLoaiNghiepVuChanged();
		partial void OnidActiveChanging(System.Nullable<bool> value);
		partial void OnidActiveChanged();
		#endregion
		
		public tblDMLoaiNghiepVu()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Up to 50 characters, and it must be set because the column is NOT NULL. The setter
		/// itself does not reject null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ma", DbType="NVarChar(50) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string Ma
		{
			get
			{
				return this._Ma;
			}
			set
			{
				// Ordinal comparison, so a change of case alone is reported as a change.
				if ((this._Ma != value))
				{
					this.OnMaChanging(value);
					this.SendPropertyChanging();
					this._Ma = value;
					this.SendPropertyChanged("Ma");
					this.OnMaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLoaiNghiepVu", DbType="NVarChar(256)")]
		public string TenLoaiNghiepVu
		{
			get
			{
				return this._TenLoaiNghiepVu;
			}
			set
			{
				if ((this._TenLoaiNghiepVu != value))
				{
					this.OnTenLoaiNghiepVuChanging(value);
					this.SendPropertyChanging();
					this._TenLoaiNghiepVu = value;
					this.SendPropertyChanged("TenLoaiNghiepVu");
					this.OnTenLoaiNghiepVuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_idActive", DbType="Bit")]
		public System.Nullable<bool> idActive
		{
			get
			{
				return this._idActive;
			}
			set
			{
				// Lifted comparison: null to false counts as a change and raises events, while
				// false to false does not.
				if ((this._idActive != value))
				{
					this.OnidActiveChanging(value);
					this.SendPropertyChanging();
					this._idActive = value;
					this.SendPropertyChanged("idActive");
					this.OnidActiveChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised just before the store so LINQ to SQL can record the original value first.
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
