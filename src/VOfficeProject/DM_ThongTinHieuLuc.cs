/*
 * Maps rows of dbo.DM_ThongTinHieuLuc to LINQ to SQL objects: an identity key named id in lower
 * case, a name, a nullable ordering integer and a nullable bit. All setters follow the same
 * guarded sequence of hook, PropertyChanging, store, PropertyChanged and hook. The change
 * notifications let a tracking DataContext detect edits.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_ThongTinHieuLuc")]
	public partial class DM_ThongTinHieuLuc : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances; PropertyChanging always carries an empty name, so the args
		/// object is never allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _id;
		
		private string _TenHieuLuc;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// With no body supplied elsewhere these calls vanish. LINQ to SQL invokes OnLoaded after
		/// materializing a row and OnValidate during SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnidChanging(int value);
		partial void OnidChanged();
		partial void OnTenHieuLucChanging(string value);
		partial void OnTenHieuLucChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_ThongTinHieuLuc()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Generated by the database on insert and read back into _id through AutoSync.OnInsert, so
		/// it is 0 on a new, unsubmitted object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				if ((this._id != value))
				{
					this.OnidChanging(value);
					this.SendPropertyChanging();
					this._id = value;
					// The name passed must match the property name id exactly, including case, for
					// listeners that look the property up by name.
					this.SendPropertyChanged("id");
					this.OnidChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenHieuLuc", DbType="NVarChar(255)")]
		public string TenHieuLuc
		{
			get
			{
				return this._TenHieuLuc;
			}
			set
			{
				if ((this._TenHieuLuc != value))
				{
					this.OnTenHieuLucChanging(value);
					this.SendPropertyChanging();
					this._TenHieuLuc = value;
					this.SendPropertyChanged("TenHieuLuc");
					this.OnTenHieuLucChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuTu", DbType="Int")]
		public System.Nullable<int> ThuTu
		{
			get
			{
				return this._ThuTu;
			}
			set
			{
				// Nullable comparison treats null as a value: null to 2 fires the events, null to
				// null does not.
				if ((this._ThuTu != value))
				{
					this.OnThuTuChanging(value);
					this.SendPropertyChanging();
					this._ThuTu = value;
					this.SendPropertyChanged("ThuTu");
					this.OnThuTuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Bit")]
		public System.Nullable<bool> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
				// A change between true, false and null in any direction passes this check.
				if ((this._TrangThai != value))
				{
					this.OnTrangThaiChanging(value);
					this.SendPropertyChanging();
					this._TrangThai = value;
					this.SendPropertyChanged("TrangThai");
					this.OnTrangThaiChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before the store, so a tracking DataContext can copy the old value first.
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
