/*
 * Maps each row of dbo.DatPhongHop to a change-notifying LINQ to SQL entity built on the same
 * setter sequence as the other entity classes: compare, OnXChanging, PropertyChanging, store,
 * PropertyChanged with the name, OnXChanged. Besides text, date and flag columns, it holds integer
 * and Guid key values such as PhongHopId and IDLichCongTac as ordinary nullable columns with no
 * association or navigation property, so related rows must be queried separately by key. Four
 * NText columns are excluded from update checks, while all other mapped columns take part in the
 * optimistic concurrency comparison when a change is submitted.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DatPhongHop")]
	public partial class DatPhongHop : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across all DatPhongHop instances and reused for every PropertyChanging notice;
		/// its empty name tells listeners only that some property of the object is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Written directly by LINQ to SQL when rows load, through the Storage names in the Column
		/// attributes, so loaded objects fire no events or hooks.
		/// </summary>
		private int _Id;
		
		private string _Ten;
		
		/// <summary>
		/// TuNgay and DenNgay are independent nullable DateTime values; nothing in this class
		/// relates one to the other or requires either to be set.
		/// </summary>
		private System.Nullable<DateTime> _TuNgay;
		
		private System.Nullable<DateTime> _DenNgay;
		
		private string _NguoiChuTri;
		
		/// <summary>
		/// Holds a PhongHopId value only; no EntityRef or association is mapped, so changing it
		/// neither loads nor attaches any other object.
		/// </summary>
		private System.Nullable<int> _PhongHopId;
		
		/// <summary>
		/// Unlike the bit-valued TrangThai of DanhBa, this status is an Int column, stored as int?.
		/// </summary>
		private System.Nullable<int> _TrangThai;
		
		private string _PhongDonViChuanBi;
		
		private string _ThanhPhanThamGiaText;
		
		private string _NguoiDatPhong;
		
		private System.Nullable<int> _STT;
		
		private System.Nullable<bool> _Loai;
		
		private string _ThanhPhanThamGia;
		
		/// <summary>
		/// IDLichCongTac maps to a UniqueIdentifier column as Guid?, which is null when the column
		/// is NULL.
		/// </summary>
		private System.Nullable<Guid> _IDLichCongTac;
		
		private System.Nullable<bool> _HoiNghi;
		
		private System.Nullable<bool> _MayChieu;
		
		private System.Nullable<bool> _NuocUong;
		
		private string _KetQua;
		
		private string _DanhSachNguoiXem;
		
		private string _NguoiPheDuyet;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// OnLoaded and OnValidate take no property value; like the other partial hooks, if nothing
		/// implements them they do not exist at run time, so nothing runs.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		/// <summary>
		/// Every OnXChanging hook sees the new value before the field changes, so an implementation
		/// can reject it by throwing, which leaves the field and the listeners untouched.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenChanging(string value);
		partial void OnTenChanged();
		partial void OnTuNgayChanging(System.Nullable<DateTime> value);
		partial void OnTuNgayChanged();
		partial void OnDenNgayChanging(System.Nullable<DateTime> value);
		partial void OnDenNgayChanged();
		partial void OnNguoiChuTriChanging(string value);
		partial void OnNguoiChuTriChanged();
		partial void OnPhongHopIdChanging(System.Nullable<int> value);
		partial void OnPhongHopIdChanged();
		partial void OnTrangThaiChanging(System.Nullable<int> value);
		partial void OnTrangThaiChanged();
		partial void OnPhongDonViChuanBiChanging(string value);
		partial void OnPhongDonViChuanBiChanged();
		partial void OnThanhPhanThamGiaTextChanging(string value);
		partial void OnThanhPhanThamGiaTextChanged();
		partial void OnNguoiDatPhongChanging(string value);
		partial void OnNguoiDatPhongChanged();
		partial void OnSTTChanging(System.Nullable<int> value);
		partial void OnSTTChanged();
		partial void OnLoaiChanging(System.Nullable<bool> value);
		partial void OnLoaiChanged();
		partial void OnThanhPhanThamGiaChanging(string value);
		partial void OnThanhPhanThamGiaChanged();
		partial void OnIDLichCongTacChanging(System.Nullable<Guid> value);
		partial void OnIDLichCongTacChanged();
		partial void OnHoiNghiChanging(System.Nullable<bool> value);
		partial void OnHoiNghiChanged();
		partial void OnMayChieuChanging(System.Nullable<bool> value);
		partial void OnMayChieuChanged();
		partial void OnNuocUongChanging(System.Nullable<bool> value);
		partial void OnNuocUongChanged();
		partial void OnKetQuaChanging(string value);
		partial void OnKetQuaChanged();
		partial void OnDanhSachNguoiXemChanging(string value);
		partial void OnDanhSachNguoiXemChanged();
		partial void OnNguoiPheDuyetChanging(string value);
		partial void OnNguoiPheDuyetChanged();
		#endregion
		
		/// <summary>
		/// Creates an unsaved object whose fields are all at their defaults, Id 0 and everything
		/// else null, then calls OnCreated.
		/// </summary>
		public DatPhongHop()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Primary key without a database-generated flag, so the caller's Id is the value inserted
		/// and the key the DataContext uses to match this object to its row.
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
				// The same value means no work: setting Id from 7 to 7 skips the hooks and both
				// events.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// Raised before the write so a tracking DataContext can record the original Id
					// ahead of the change.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves Ten out of the WHERE clause that LINQ to SQL builds to detect
		/// concurrent edits on update; ntext values cannot be compared with = in SQL Server, so
		/// such a check could not run.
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
				// String inequality compares text, so assigning an equal string from another
				// source is ignored, while changing null to an empty string is a real change.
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
		
		/// <summary>
		/// A null TuNgay is a valid stored state and is written as NULL.
		/// </summary>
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
		
		/// <summary>
		/// Lifted != on DateTime?: null to null is no change, null to a date is a change, and two
		/// equal dates are no change.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiChuTri", DbType="NVarChar(500)")]
		public string NguoiChuTri
		{
			get
			{
				return this._NguoiChuTri;
			}
			set
			{
				if ((this._NguoiChuTri != value))
				{
					this.OnNguoiChuTriChanging(value);
					this.SendPropertyChanging();
					this._NguoiChuTri = value;
					this.SendPropertyChanged("NguoiChuTri");
					this.OnNguoiChuTriChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhongHopId", DbType="Int")]
		public System.Nullable<int> PhongHopId
		{
			get
			{
				return this._PhongHopId;
			}
			set
			{
				// The comparison is lifted over int?, so setting PhongHopId from null to 0 counts
				// as a change and raises both events.
				if ((this._PhongHopId != value))
				{
					this.OnPhongHopIdChanging(value);
					this.SendPropertyChanging();
					this._PhongHopId = value;
					this.SendPropertyChanged("PhongHopId");
					this.OnPhongHopIdChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhongDonViChuanBi", DbType="NVarChar(500)")]
		public string PhongDonViChuanBi
		{
			get
			{
				return this._PhongDonViChuanBi;
			}
			set
			{
				if ((this._PhongDonViChuanBi != value))
				{
					this.OnPhongDonViChuanBiChanging(value);
					this.SendPropertyChanging();
					this._PhongDonViChuanBi = value;
					this.SendPropertyChanged("PhongDonViChuanBi");
					this.OnPhongDonViChuanBiChanged();
				}
			}
		}
		
		/// <summary>
		/// Also NText with UpdateCheck.Never, so its value is not part of the concurrency check on
		/// update; the same holds for ThanhPhanThamGia and DanhSachNguoiXem below.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThanhPhanThamGiaText", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ThanhPhanThamGiaText
		{
			get
			{
				return this._ThanhPhanThamGiaText;
			}
			set
			{
				if ((this._ThanhPhanThamGiaText != value))
				{
					this.OnThanhPhanThamGiaTextChanging(value);
					this.SendPropertyChanging();
					this._ThanhPhanThamGiaText = value;
					this.SendPropertyChanged("ThanhPhanThamGiaText");
					this.OnThanhPhanThamGiaTextChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiDatPhong", DbType="NVarChar(256)")]
		public string NguoiDatPhong
		{
			get
			{
				return this._NguoiDatPhong;
			}
			set
			{
				if ((this._NguoiDatPhong != value))
				{
					this.OnNguoiDatPhongChanging(value);
					this.SendPropertyChanging();
					this._NguoiDatPhong = value;
					this.SendPropertyChanged("NguoiDatPhong");
					this.OnNguoiDatPhongChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_STT", DbType="Int")]
		public System.Nullable<int> STT
		{
			get
			{
				return this._STT;
			}
			set
			{
				if ((this._STT != value))
				{
					this.OnSTTChanging(value);
					this.SendPropertyChanging();
					this._STT = value;
					this.SendPropertyChanged("STT");
					this.OnSTTChanged();
				}
			}
		}
		
		/// <summary>
		/// Loai and the three flags after IDLichCongTac are Bit columns held as bool?, so each has
		/// three states, including null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loai", DbType="Bit")]
		public System.Nullable<bool> Loai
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IDLichCongTac", DbType="UniqueIdentifier")]
		public System.Nullable<Guid> IDLichCongTac
		{
			get
			{
				return this._IDLichCongTac;
			}
			set
			{
				// Guid? comparison is by value: a new Guid equal to the stored one counts as
				// unchanged.
				if ((this._IDLichCongTac != value))
				{
					this.OnIDLichCongTacChanging(value);
					this.SendPropertyChanging();
					this._IDLichCongTac = value;
					this.SendPropertyChanged("IDLichCongTac");
					this.OnIDLichCongTacChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoiNghi", DbType="Bit")]
		public System.Nullable<bool> HoiNghi
		{
			get
			{
				return this._HoiNghi;
			}
			set
			{
				if ((this._HoiNghi != value))
				{
					this.OnHoiNghiChanging(value);
					this.SendPropertyChanging();
					this._HoiNghi = value;
					this.SendPropertyChanged("HoiNghi");
					this.OnHoiNghiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MayChieu", DbType="Bit")]
		public System.Nullable<bool> MayChieu
		{
			get
			{
				return this._MayChieu;
			}
			set
			{
				if ((this._MayChieu != value))
				{
					this.OnMayChieuChanging(value);
					this.SendPropertyChanging();
					this._MayChieu = value;
					this.SendPropertyChanged("MayChieu");
					this.OnMayChieuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NuocUong", DbType="Bit")]
		public System.Nullable<bool> NuocUong
		{
			get
			{
				return this._NuocUong;
			}
			set
			{
				if ((this._NuocUong != value))
				{
					this.OnNuocUongChanging(value);
					this.SendPropertyChanging();
					this._NuocUong = value;
					this.SendPropertyChanged("NuocUong");
					this.OnNuocUongChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiPheDuyet", DbType="NVarChar(256)")]
		public string NguoiPheDuyet
		{
			get
			{
				return this._NguoiPheDuyet;
			}
			set
			{
				if ((this._NguoiPheDuyet != value))
				{
					this.OnNguoiPheDuyetChanging(value);
					this.SendPropertyChanging();
					this._NguoiPheDuyet = value;
					this.SendPropertyChanged("NguoiPheDuyet");
					this.OnNguoiPheDuyetChanged();
				}
			}
		}
		
		/// <summary>
		/// PropertyChanging is the event a DataContext subscribes to for change tracking;
		/// PropertyChanged below serves other listeners such as data binding.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when there are no subscribers; otherwise it passes the shared empty-name
		/// arguments, so handlers cannot tell which property is changing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates fresh arguments on each call so handlers receive the exact name each setter
		/// passes, such as "KetQua".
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
