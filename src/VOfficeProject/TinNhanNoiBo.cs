/*
 * Maps one row of dbo.TinNhanNoiBo to an object that LINQ to SQL can load, track and save. The
 * Storage field named in each ColumnAttribute lets LINQ to SQL fill the backing field directly
 * when it loads a row, so no change events fire while loading. Every property setter follows the
 * same order: return if the value is unchanged, call the partial OnXChanging hook, raise
 * PropertyChanging, store the field, raise PropertyChanged with the property name, then call
 * OnXChanged. The DataContext listens to PropertyChanging to keep original values before the first
 * edit, so an attached object must be changed through its properties, not its fields.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TinNhanNoiBo")]
	public partial class TinNhanNoiBo : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every property. The event carries an empty property name,
		/// so listeners learn only that something on this object is about to change, not what.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Chude;
		
		private string _NoiDung;
		
		private string _Loai;
		
		private System.Nullable<DateTime> _NgayGui;
		
		private string _NguoiGui;
		
		private string _NguoiNhan;
		
		private string _NhomNhan;
		
		private string _DanhSachNguoiXem;
		
		private string _DanhSachHoSo;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Another part of this partial class may implement these hooks. A call to a partial method
		/// that has no body is dropped, so the calls below cost nothing until a body exists. LINQ
		/// to SQL itself calls OnLoaded after it materialises a row and OnValidate before it
		/// submits.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnChudeChanging(string value);
		partial void OnChudeChanged();
		partial void OnNoiDungChanging(string value);
		partial void OnNoiDungChanged();
		partial void OnLoaiChanging(string value);
		partial void OnLoaiChanged();
		partial void OnNgayGuiChanging(System.Nullable<DateTime> value);
		partial void OnNgayGuiChanged();
		partial void OnNguoiGuiChanging(string value);
		partial void OnNguoiGuiChanged();
		partial void OnNguoiNhanChanging(string value);
		partial void OnNguoiNhanChanged();
		partial void OnNhomNhanChanging(string value);
		partial void OnNhomNhanChanged();
		partial void OnDanhSachNguoiXemChanging(string value);
		partial void OnDanhSachNguoiXemChanged();
		partial void OnDanhSachHoSoChanging(string value);
		partial void OnDanhSachHoSoChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public TinNhanNoiBo()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The key has no IsDbGenerated flag, so the caller must give each new object a unique Id
		/// before inserting it. An object left at 0 is sent with Id 0.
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
				// String and nullable comparisons here are by value. Assigning the same text, or
				// null over null, raises no events and marks nothing changed.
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
		
		/// <summary>
		/// NText columns are marked UpdateCheck.Never, so their original values are left out of the
		/// concurrency WHERE clause on update. The NVarChar, DateTime and Bit columns keep the
		/// default check, and a concurrent change to any of them makes SubmitChanges report a
		/// conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Chude", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string Chude
		{
			get
			{
				return this._Chude;
			}
			set
			{
				if ((this._Chude != value))
				{
					this.OnChudeChanging(value);
					this.SendPropertyChanging();
					this._Chude = value;
					this.SendPropertyChanged("Chude");
					this.OnChudeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiDung", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NoiDung
		{
			get
			{
				return this._NoiDung;
			}
			set
			{
				if ((this._NoiDung != value))
				{
					this.OnNoiDungChanging(value);
					this.SendPropertyChanging();
					this._NoiDung = value;
					this.SendPropertyChanged("NoiDung");
					this.OnNoiDungChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(256) is the column size. Nothing in this class checks the length, so an
		/// overlong string is only met by the database's limit at SubmitChanges.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loai", DbType="NVarChar(256)")]
		public string Loai
		{
			get
			{
				return this._Loai;
			}
			set
			{
				if ((this._Loai != value))
				{
					this.OnLoaiChanging(value);
					this.SendPropertyChanging();
					this._Loai = value;
					this.SendPropertyChanged("Loai");
					this.OnLoaiChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so an unset date stays null and is written as NULL instead of
		/// DateTime.MinValue, which the SQL DateTime type cannot hold.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayGui", DbType="DateTime")]
		public System.Nullable<DateTime> NgayGui
		{
			get
			{
				return this._NgayGui;
			}
			set
			{
				if ((this._NgayGui != value))
				{
					this.OnNgayGuiChanging(value);
					this.SendPropertyChanging();
					this._NgayGui = value;
					this.SendPropertyChanged("NgayGui");
					this.OnNgayGuiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiGui", DbType="NVarChar(256)")]
		public string NguoiGui
		{
			get
			{
				return this._NguoiGui;
			}
			set
			{
				if ((this._NguoiGui != value))
				{
					this.OnNguoiGuiChanging(value);
					this.SendPropertyChanging();
					this._NguoiGui = value;
					this.SendPropertyChanged("NguoiGui");
					this.OnNguoiGuiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiNhan", DbType="NVarChar(256)")]
		public string NguoiNhan
		{
			get
			{
				return this._NguoiNhan;
			}
			set
			{
				if ((this._NguoiNhan != value))
				{
					this.OnNguoiNhanChanging(value);
					this.SendPropertyChanging();
					this._NguoiNhan = value;
					this.SendPropertyChanged("NguoiNhan");
					this.OnNguoiNhanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NhomNhan", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NhomNhan
		{
			get
			{
				return this._NhomNhan;
			}
			set
			{
				if ((this._NhomNhan != value))
				{
					this.OnNhomNhanChanging(value);
					this.SendPropertyChanging();
					this._NhomNhan = value;
					this.SendPropertyChanged("NhomNhan");
					this.OnNhomNhanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiXem", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiXem
		{
			get
			{
				return this._DanhSachNguoiXem;
			}
			set
			{
				if ((this._DanhSachNguoiXem != value))
				{
					this.OnDanhSachNguoiXemChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiXem = value;
					this.SendPropertyChanged("DanhSachNguoiXem");
					this.OnDanhSachNguoiXemChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachHoSo", DbType="NVarChar(500)")]
		public string DanhSachHoSo
		{
			get
			{
				return this._DanhSachHoSo;
			}
			set
			{
				if ((this._DanhSachHoSo != value))
				{
					this.OnDanhSachHoSoChanging(value);
					this.SendPropertyChanging();
					this._DanhSachHoSo = value;
					this.SendPropertyChanged("DanhSachHoSo");
					this.OnDanhSachHoSoChanged();
				}
			}
		}
		
		/// <summary>
		/// A nullable Bit gives three states: null, true and false. Moving from null to false
		/// counts as a change and is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Bit")]
		public System.Nullable<bool> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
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
		/// Raised before the field is overwritten. The null check skips the call when no one is
		/// subscribed, for example on a new object that no DataContext tracks and no UI has bound
		/// to.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments for every change, using the name the setter passes. That string
		/// must equal the property name, or bound controls will not refresh.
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
