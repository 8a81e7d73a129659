#pragma warning disable 1591

namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DatXe")]
	public partial class DatXe : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single empty-name PropertyChanging argument reused by every setter on every DatXe,
		/// which saves an allocation per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// LINQ to SQL fills these fields directly through the Storage mapping when loading rows,
		/// so no setter logic, event or hook runs during a load.
		/// </summary>
		private int _Id;
		
		private string _Ten;
		
		private System.Nullable<DateTime> _TuNgay;
		
		private System.Nullable<DateTime> _DenNgay;
		
		private string _DiemDon;
		
		private string _DiemDen;
		
		/// <summary>
		/// SoLuongNguoi is an int? count with no range check here; negative or null values are
		/// stored as given.
		/// </summary>
		private System.Nullable<int> _SoLuongNguoi;
		
		private string _NoiDung;
		
		private string _ThanhPhanThamGia;
		
		private string _NguoiDatXe;
		
		private System.Nullable<int> _XeId;
		
		private System.Nullable<int> _LaiXeId;
		
		private string _KetQua;
		
		private System.Nullable<int> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Partial hooks: without an implementing declaration in another part of DatXe they are
		/// removed along with their calls, leaving the setters to compare, store and notify.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenChanging(string value);
		partial void OnTenChanged();
		partial void OnTuNgayChanging(System.Nullable<DateTime> value);
		partial void OnTuNgayChanged();
		partial void OnDenNgayChanging(System.Nullable<DateTime> value);
		partial void OnDenNgayChanged();
		partial void OnDiemDonChanging(string value);
		partial void OnDiemDonChanged();
		partial void OnDiemDenChanging(string value);
		partial void OnDiemDenChanged();
		partial void OnSoLuongNguoiChanging(System.Nullable<int> value);
		partial void OnSoLuongNguoiChanged();
		partial void OnNoiDungChanging(string value);
		partial void OnNoiDungChanged();
		partial void OnThanhPhanThamGiaChanging(string value);
		partial void OnThanhPhanThamGiaChanged();
		partial void OnNguoiDatXeChanging(string value);
		partial void OnNguoiDatXeChanged();
		partial void OnXeIdChanging(System.Nullable<int> value);
		partial void OnXeIdChanged();
		partial void OnLaiXeIdChanging(System.Nullable<int> value);
		partial void OnLaiXeIdChanged();
		partial void OnKetQuaChanging(string value);
		partial void OnKetQuaChanged();
		partial void OnTrangThaiChanging(System.Nullable<int> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		/// <summary>
		/// Calls OnCreated and nothing else, so a new DatXe has Id 0 and all other fields null.
		/// </summary>
		public DatXe()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Id is the key the DataContext uses to match objects to rows; it is not flagged as
		/// generated by the database, so the value held is the one inserted.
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
				// Setting the value already held returns with no effect, so repeated assignments
				// of the same Id never mark the object as changed.
				if ((this._Id != value))
				{
					// The hook runs first, then PropertyChanging, then the write: if the hook
					// throws, the field keeps its old value and no listener is told anything.
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this NText value out of the WHERE clause used to detect
		/// concurrent edits, since ntext cannot be compared with = in SQL Server.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ten", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string Ten
		{
			get
			{
				return this._Ten;
			}
			set
			{
				if ((this._Ten != value))
				{
					this.OnTenChanging(value);
					this.SendPropertyChanging();
					this._Ten = value;
					this.SendPropertyChanged("Ten");
					this.OnTenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TuNgay", DbType="DateTime")]
		public System.Nullable<DateTime> TuNgay
		{
			get
			{
				return this._TuNgay;
			}
			set
			{
				if ((this._TuNgay != value))
				{
					this.OnTuNgayChanging(value);
					this.SendPropertyChanging();
					this._TuNgay = value;
					this.SendPropertyChanged("TuNgay");
					this.OnTuNgayChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DenNgay", DbType="DateTime")]
		public System.Nullable<DateTime> DenNgay
		{
			get
			{
				return this._DenNgay;
			}
			set
			{
				if ((this._DenNgay != value))
				{
					this.OnDenNgayChanging(value);
					this.SendPropertyChanging();
					this._DenNgay = value;
					this.SendPropertyChanged("DenNgay");
					this.OnDenNgayChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiemDon", DbType="NVarChar(500)")]
		public string DiemDon
		{
			get
			{
				return this._DiemDon;
			}
			set
			{
				// String != compares text: changing DiemDon from "A" to "A" does nothing, while
				// changing null to "" raises both events.
				if ((this._DiemDon != value))
				{
					this.OnDiemDonChanging(value);
					this.SendPropertyChanging();
					this._DiemDon = value;
					this.SendPropertyChanged("DiemDon");
					this.OnDiemDonChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiemDen", DbType="NVarChar(500)")]
		public string DiemDen
		{
			get
			{
				return this._DiemDen;
			}
			set
			{
				if ((this._DiemDen != value))
				{
					this.OnDiemDenChanging(value);
					this.SendPropertyChanging();
					this._DiemDen = value;
					this.SendPropertyChanged("DiemDen");
					this.OnDiemDenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoLuongNguoi", DbType="Int")]
		public System.Nullable<int> SoLuongNguoi
		{
			get
			{
				return this._SoLuongNguoi;
			}
			set
			{
				if ((this._SoLuongNguoi != value))
				{
					this.OnSoLuongNguoiChanging(value);
					this.SendPropertyChanging();
					this._SoLuongNguoi = value;
					this.SendPropertyChanged("SoLuongNguoi");
					this.OnSoLuongNguoiChanged();
				}
			}
		}
		
		/// <summary>
		/// Same NText mapping and UpdateCheck.Never as Ten, as is ThanhPhanThamGia below.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThanhPhanThamGia", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ThanhPhanThamGia
		{
			get
			{
				return this._ThanhPhanThamGia;
			}
			set
			{
				if ((this._ThanhPhanThamGia != value))
				{
					this.OnThanhPhanThamGiaChanging(value);
					this.SendPropertyChanging();
					this._ThanhPhanThamGia = value;
					this.SendPropertyChanged("ThanhPhanThamGia");
					this.OnThanhPhanThamGiaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiDatXe", DbType="NVarChar(256)")]
		public string NguoiDatXe
		{
			get
			{
				return this._NguoiDatXe;
			}
			set
			{
				if ((this._NguoiDatXe != value))
				{
					this.OnNguoiDatXeChanging(value);
					this.SendPropertyChanging();
					this._NguoiDatXe = value;
					this.SendPropertyChanged("NguoiDatXe");
					this.OnNguoiDatXeChanged();
				}
			}
		}
		
		/// <summary>
		/// XeId is a raw int? column value; no association is mapped, so assigning it neither loads
		/// nor checks any related row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_XeId", DbType="Int")]
		public System.Nullable<int> XeId
		{
			get
			{
				return this._XeId;
			}
			set
			{
				if ((this._XeId != value))
				{
					this.OnXeIdChanging(value);
					this.SendPropertyChanging();
					this._XeId = value;
					this.SendPropertyChanged("XeId");
					this.OnXeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LaiXeId", DbType="Int")]
		public System.Nullable<int> LaiXeId
		{
			get
			{
				return this._LaiXeId;
			}
			set
			{
				if ((this._LaiXeId != value))
				{
					this.OnLaiXeIdChanging(value);
					this.SendPropertyChanging();
					this._LaiXeId = value;
					this.SendPropertyChanged("LaiXeId");
					this.OnLaiXeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KetQua", DbType="NVarChar(500)")]
		public string KetQua
		{
			get
			{
				return this._KetQua;
			}
			set
			{
				if ((this._KetQua != value))
				{
					this.OnKetQuaChanging(value);
					this.SendPropertyChanging();
					this._KetQua = value;
					this.SendPropertyChanged("KetQua");
					this.OnKetQuaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Int")]
		public System.Nullable<int> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
				// Lifted int? comparison: null to null is no change, while null to 0 is a change.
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
		/// Skips the call when nothing subscribes; a DataContext tracking this object relies on
		/// receiving it before each field write.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new arguments each time so the name the setter passed, such as "TrangThai",
		/// reaches handlers.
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
