/*
 * Maps a dbo.LichCongTac row to an object that LINQ to SQL loads into the private fields and
 * tracks through the change events. The row holds an Id key, a date, three text columns and three
 * nullable flag or count columns. Each setter compares the old and new values. Only when they
 * differ does it run its Changing hook, raise PropertyChanging, write the field, raise
 * PropertyChanged with the property's name and run its Changed hook. PropertyChanging fires before
 * the write so that a tracker can record the original value.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LichCongTac")]
	public partial class LichCongTac : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<DateTime> _Ngay;
		
		private string _TenLanhDao;
		
		private string _ChucVu;
		
		private string _ChiTiet;
		
		private System.Nullable<bool> _NghiPhep;
		
		private System.Nullable<bool> _NghiKhongLuong;
		
		private System.Nullable<int> _SoNgayNghi;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnNgayChanging(System.Nullable<DateTime> value);
		partial void OnNgayChanged();
		partial void OnTenLanhDaoChanging(string value);
		partial void OnTenLanhDaoChanged();
		partial void OnChucVuChanging(string value);
		partial void OnChucVuChanged();
		partial void OnChiTietChanging(string value);
		partial void OnChiTietChanged();
		partial void OnNghiPhepChanging(System.Nullable<bool> value);
		partial void OnNghiPhepChanged();
		partial void OnNghiKhongLuongChanging(System.Nullable<bool> value);
		partial void OnNghiKhongLuongChanged();
		partial void OnSoNgayNghiChanging(System.Nullable<int> value);
		partial void OnSoNgayNghiChanged();
		#endregion
		
		public LichCongTac()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The caller assigns Id, not the database, so a new row inserted without setting it tries
		/// key 0.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ngay", DbType="DateTime")]
		public System.Nullable<DateTime> Ngay
		{
			get
			{
				return this._Ngay;
			}
			set
			{
				// Nullable fields use the lifted != operator. Null to null counts as equal and
				// fires nothing, while null to a value, for example NghiPhep going from null to
				// false, counts as a change and fires both events.
				if ((this._Ngay != value))
				{
					this.OnNgayChanging(value);
					this.SendPropertyChanging();
					this._Ngay = value;
					this.SendPropertyChanged("Ngay");
					this.OnNgayChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLanhDao", DbType="NVarChar(256)")]
		public string TenLanhDao
		{
			get
			{
				return this._TenLanhDao;
			}
			set
			{
				// String != compares text, not references, so assigning an equal string from
				// another source raises no events.
				if ((this._TenLanhDao != value))
				{
					this.OnTenLanhDaoChanging(value);
					this.SendPropertyChanging();
					this._TenLanhDao = value;
					this.SendPropertyChanged("TenLanhDao");
					this.OnTenLanhDaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChucVu", DbType="NVarChar(256)")]
		public string ChucVu
		{
			get
			{
				return this._ChucVu;
			}
			set
			{
				if ((this._ChucVu != value))
				{
					this.OnChucVuChanging(value);
					this.SendPropertyChanging();
					this._ChucVu = value;
					this.SendPropertyChanged("ChucVu");
					this.OnChucVuChanged();
				}
			}
		}
		
		/// <summary>
		/// SQL Server cannot compare NText with =, so UpdateCheck.Never keeps ChiTiet out of the
		/// optimistic concurrency check that the other columns take part in when an update is sent.
		/// A concurrent edit that touches only ChiTiet therefore raises no conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChiTiet", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ChiTiet
		{
			get
			{
				return this._ChiTiet;
			}
			set
			{
				if ((this._ChiTiet != value))
				{
					this.OnChiTietChanging(value);
					this.SendPropertyChanging();
					this._ChiTiet = value;
					this.SendPropertyChanged("ChiTiet");
					this.OnChiTietChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NghiPhep", DbType="Bit")]
		public System.Nullable<bool> NghiPhep
		{
			get
			{
				return this._NghiPhep;
			}
			set
			{
				if ((this._NghiPhep != value))
				{
					this.OnNghiPhepChanging(value);
					this.SendPropertyChanging();
					this._NghiPhep = value;
					this.SendPropertyChanged("NghiPhep");
					this.OnNghiPhepChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NghiKhongLuong", DbType="Bit")]
		public System.Nullable<bool> NghiKhongLuong
		{
			get
			{
				return this._NghiKhongLuong;
			}
			set
			{
				if ((this._NghiKhongLuong != value))
				{
					this.OnNghiKhongLuongChanging(value);
					this.SendPropertyChanging();
					this._NghiKhongLuong = value;
					this.SendPropertyChanged("NghiKhongLuong");
					this.OnNghiKhongLuongChanged();
				}
			}
		}
		
		/// <summary>
		/// SoNgayNghi is a nullable Int that the setter does not relate to NghiPhep or
		/// NghiKhongLuong, so any combination of the three can be stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoNgayNghi", DbType="Int")]
		public System.Nullable<int> SoNgayNghi
		{
			get
			{
				return this._SoNgayNghi;
			}
			set
			{
				if ((this._SoNgayNghi != value))
				{
					this.OnSoNgayNghiChanging(value);
					this.SendPropertyChanging();
					this._SoNgayNghi = value;
					this.SendPropertyChanged("SoNgayNghi");
					this.OnSoNgayNghiChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised only when something has subscribed; a DataContext tracking this object subscribes
		/// to it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the Changing event, this allocates new arguments on each call, because it carries
		/// the name of the property that changed.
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
