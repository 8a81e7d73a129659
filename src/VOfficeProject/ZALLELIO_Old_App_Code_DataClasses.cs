/*
 * Maps the dbo.ConfigurationSetting and dbo.VanBanNoiBonqtfile tables to entity classes and
 * exposes them, with many other entity tables, through a LINQ to SQL DataContext. Every property
 * setter compares the new value with the stored one. Only on a real change does it run, in order,
 * a partial Changing hook, PropertyChanging, the assignment, PropertyChanged and a partial Changed
 * hook. Because the entities implement INotifyPropertyChanging, the context subscribes to these
 * events to record edits, and SubmitChanges then writes the changed members of tracked rows. Each
 * Table property returns the table that belongs to the context instance it is read from, so
 * queries and saves made through one instance share its change tracking.
 */
namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ConfigurationSetting")]
	public partial class ConfigurationSetting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name is reused for every PropertyChanging
		/// event. Handlers therefore cannot learn from these args which property is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The Column attributes below name these fields as Storage. LINQ to SQL writes them
		/// directly when it materializes rows, so loading a row raises no change events. Only
		/// writes through the setters are tracked.
		/// </summary>
		private int _Id;
		
		private string _UserName;
		
		private string _ChucNang;
		
		private System.Nullable<int> _Loai;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// These partial hooks have no body here. If no other part of the class implements one, the
		/// compiler removes its calls, so the setters carry no extra cost. Each Changing hook sees
		/// the new value before it is stored, and each Changed hook runs after the events.
		/// </summary>
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnUserNameChanging(string value);
		partial void OnUserNameChanged();
		partial void OnChucNangChanging(string value);
		partial void OnChucNangChanged();
		partial void OnLoaiChanging(System.Nullable<int> value);
		partial void OnLoaiChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
    public ConfigurationSetting()
		{
			// OnCreated runs at the end of each constructor of this class, and also of each entity
			// and context constructor below. It gives other partial parts one place to set
			// defaults.
			OnCreated();
		}
		
		/// <summary>
		/// Id is the primary key and has no IsDbGenerated flag, so callers must assign it before an
		/// insert. LINQ to SQL uses it to identify the row for identity caching, updates and
		/// deletes.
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
				// Assigning the value already held does nothing: no hooks run and no events fire,
				// so the context does not mark the row dirty. PropertyChanging must fire before
				// the field changes, because that is when the context can still capture the
				// original value to compare against at submit time.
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
		/// NVarChar(256). The setter does not check length, so the only limit is the column's own
		/// limit when the row is written.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChucNang", DbType="NVarChar(256)")]
		public string ChucNang
		{
			get
			{
				return this._ChucNang;
			}
			set
			{
				if ((this._ChucNang != value))
				{
					this.OnChucNangChanging(value);
					this.SendPropertyChanging();
					this._ChucNang = value;
					this.SendPropertyChanged("ChucNang");
					this.OnChucNangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loai", DbType="Int")]
		public System.Nullable<int> Loai
		{
			get
			{
				return this._Loai;
			}
			set
			{
				// This uses the lifted nullable comparison. Null to null counts as equal and
				// raises nothing, while null to 5 or 5 to null counts as a change and goes through
				// the full hook and event sequence.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuTu", DbType="Int")]
		public System.Nullable<int> ThuTu
		{
			get
			{
				return this._ThuTu;
			}
			set
			{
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
		
		/// <summary>
		/// Nullable bit, so TrangThai holds true, false or null. Only a move between these three
		/// states raises events.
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
		/// Raised before each change. The null check skips the call when there are no subscribers,
		/// for example on an entity that no context tracks.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, each call builds a new args object that carries the property
		/// name. PropertyChanged handlers can therefore react to a specific property.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanNoiBonqtfile")]
	public partial class VanBanNoiBonqtfile : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// BigInt primary key, again without IsDbGenerated, so callers assign Id themselves before
		/// an insert.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// No association attribute is declared on this column here. It is a plain nullable value,
		/// and no related row is loaded through it.
		/// </summary>
		private System.Nullable<long> _VanBanFileId;
		
		/// <summary>
		/// Name and Path are NVarChar(500) and Title is NVarChar(256). None of the setters checks
		/// these lengths.
		/// </summary>
		private string _Name;
		
		private string _Title;
		
		private string _Path;
		
		#region Extensibility Method Definitions
		partial void OnCreated();
		partial void OnIdChanging(long value);
		partial void OnIdChanged();
		partial void OnVanBanFileIdChanging(System.Nullable<long> value);
		partial void OnVanBanFileIdChanged();
		partial void OnNameChanging(string value);
		partial void OnNameChanged();
		partial void OnTitleChanging(string value);
		partial void OnTitleChanged();
		partial void OnPathChanging(string value);
		partial void OnPathChanged();
		#endregion
		
    public VanBanNoiBonqtfile()
		{
			OnCreated();
		}
		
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
				// This follows the same change-only pattern as ConfigurationSetting, here
				// comparing long? values. A move from 0 to null therefore counts as a change,
				// while null to null does not.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(500)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(256)")]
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
		/// This class keeps its own shared empty args and its own event helpers. A change to one
		/// entity's helpers does not carry over to the other.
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
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="ZALLELIO")]
	public partial class DataClassesDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Static, so every context instance shares one attribute-based mapping, built from the
		/// Table, Column and Database attributes. The attributes are not read again for each new
		/// context.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		#region Extensibility Method Definitions
		partial void OnCreated();
		
    /// <summary>
    /// This reads the connection string named ZALLELIOConnectionString from configuration on every
    /// construction. If that entry is missing, the indexer returns null and this line throws
    /// NullReferenceException before the context exists.
    /// </summary>
    public DataClassesDataContext() : 
				base(ConnectionFactory.Create(global::System.Configuration.ConfigurationManager.ConnectionStrings["ZALLELIOConnectionString"]), mappingSource)
		{
			OnCreated();
		}
		
    /// <summary>
    /// The remaining constructors take a connection string or an IDbConnection. The two without a
    /// MappingSource parameter use the shared static mapping. In the last two, the parameter named
    /// mappingSource hides the static field, so the caller's mapping is passed to the base instead.
    /// </summary>
    public DataClassesDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
    public DataClassesDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
    public DataClassesDataContext(string connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
    public DataClassesDataContext(System.Data.IDbConnection connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		#endregion
		
		/// <summary>
		/// Each Table property calls GetTable on every access. The returned table belongs to this
		/// context, so rows queried through it are tracked by this context and saved by its
		/// SubmitChanges.
		/// </summary>
		public System.Data.Linq.Table<ConfigurationSetting> ConfigurationSettings
		{
			get
			{
				return this.GetTable<ConfigurationSetting>();
			}
		}
		
		public System.Data.Linq.Table<VanBanNoiBonqtfile> VanBanNoiBonqtfiles
		{
			get
			{
				return this.GetTable<VanBanNoiBonqtfile>();
			}
		}
		
		public System.Data.Linq.Table<DanhBa> DanhBas
		{
			get
			{
				return this.GetTable<DanhBa>();
			}
		}
		
		public System.Data.Linq.Table<DatPhongHop> DatPhongHops
		{
			get
			{
				return this.GetTable<DatPhongHop>();
			}
		}
		
		public System.Data.Linq.Table<DatXe> DatXes
		{
			get
			{
				return this.GetTable<DatXe>();
			}
		}
		
		public System.Data.Linq.Table<DM_CapGui> DM_CapGuis
		{
			get
			{
				return this.GetTable<DM_CapGui>();
			}
		}
		
		public System.Data.Linq.Table<DM_CapKy> DM_CapKies
		{
			get
			{
				return this.GetTable<DM_CapKy>();
			}
		}
		
		public System.Data.Linq.Table<DM_ChucVu> DM_ChucVus
		{
			get
			{
				return this.GetTable<DM_ChucVu>();
			}
		}
		
		public System.Data.Linq.Table<DM_CoQuanGuiVB> DM_CoQuanGuiVBs
		{
			get
			{
				return this.GetTable<DM_CoQuanGuiVB>();
			}
		}
		
		public System.Data.Linq.Table<DM_CoQuanNhanVB> DM_CoQuanNhanVBs
		{
			get
			{
				return this.GetTable<DM_CoQuanNhanVB>();
			}
		}
		
		public System.Data.Linq.Table<DM_DoKhan> DM_DoKhans
		{
			get
			{
				return this.GetTable<DM_DoKhan>();
			}
		}
		
		public System.Data.Linq.Table<DM_DoMat> DM_DoMats
		{
			get
			{
				return this.GetTable<DM_DoMat>();
			}
		}
		
		public System.Data.Linq.Table<DM_Function> DM_Functions
		{
			get
			{
				return this.GetTable<DM_Function>();
			}
		}
		
		public System.Data.Linq.Table<DM_HangHangKhong> DM_HangHangKhongs
		{
			get
			{
				return this.GetTable<DM_HangHangKhong>();
			}
		}
		
		public System.Data.Linq.Table<DM_HinhThucChuyen> DM_HinhThucChuyens
		{
			get
			{
				return this.GetTable<DM_HinhThucChuyen>();
			}
		}
		
		public System.Data.Linq.Table<DM_KieuGiaoBan> DM_KieuGiaoBans
		{
			get
			{
				return this.GetTable<DM_KieuGiaoBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_KyHieuChamCong> DM_KyHieuChamCongs
		{
			get
			{
				return this.GetTable<DM_KyHieuChamCong>();
			}
		}
		
		public System.Data.Linq.Table<DM_LaiXe> DM_LaiXes
		{
			get
			{
				return this.GetTable<DM_LaiXe>();
			}
		}
		
		public System.Data.Linq.Table<DM_LinhVuc> DM_LinhVucs
		{
			get
			{
				return this.GetTable<DM_LinhVuc>();
			}
		}
		
		public System.Data.Linq.Table<DM_LinhVucCaNhan> DM_LinhVucCaNhans
		{
			get
			{
				return this.GetTable<DM_LinhVucCaNhan>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiCongViec> DM_LoaiCongViecs
		{
			get
			{
				return this.GetTable<DM_LoaiCongViec>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiGiaoBan> DM_LoaiGiaoBans
		{
			get
			{
				return this.GetTable<DM_LoaiGiaoBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiHoSo> DM_LoaiHoSos
		{
			get
			{
				return this.GetTable<DM_LoaiHoSo>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiSoPhatHanh> DM_LoaiSoPhatHanhs
		{
			get
			{
				return this.GetTable<DM_LoaiSoPhatHanh>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiSoVanBan> DM_LoaiSoVanBans
		{
			get
			{
				return this.GetTable<DM_LoaiSoVanBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiToTrinh> DM_LoaiToTrinhs
		{
			get
			{
				return this.GetTable<DM_LoaiToTrinh>();
			}
		}
		
		public System.Data.Linq.Table<DM_LoaiVanBan> DM_LoaiVanBans
		{
			get
			{
				return this.GetTable<DM_LoaiVanBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_Module> DM_Modules
		{
			get
			{
				return this.GetTable<DM_Module>();
			}
		}
		
		public System.Data.Linq.Table<DM_NhomCong> DM_NhomCongs
		{
			get
			{
				return this.GetTable<DM_NhomCong>();
			}
		}
		
		public System.Data.Linq.Table<DM_NhomCongViec> DM_NhomCongViecs
		{
			get
			{
				return this.GetTable<DM_NhomCongViec>();
			}
		}
		
		public System.Data.Linq.Table<DM_NhomKieuVanBan> DM_NhomKieuVanBans
		{
			get
			{
				return this.GetTable<DM_NhomKieuVanBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_NhomNguoiDung> DM_NhomNguoiDungs
		{
			get
			{
				return this.GetTable<DM_NhomNguoiDung>();
			}
		}
		
		public System.Data.Linq.Table<DM_PhongBan> DM_PhongBans
		{
			get
			{
				return this.GetTable<DM_PhongBan>();
			}
		}
		
		public System.Data.Linq.Table<DM_PhongHop> DM_PhongHops
		{
			get
			{
				return this.GetTable<DM_PhongHop>();
			}
		}
		
		public System.Data.Linq.Table<DM_Quy> DM_Quys
		{
			get
			{
				return this.GetTable<DM_Quy>();
			}
		}
		
		public System.Data.Linq.Table<DM_Role> DM_Roles
		{
			get
			{
				return this.GetTable<DM_Role>();
			}
		}
		
		public System.Data.Linq.Table<DM_TaiLieu> DM_TaiLieus
		{
			get
			{
				return this.GetTable<DM_TaiLieu>();
			}
		}
		
		public System.Data.Linq.Table<DM_TheLoai> DM_TheLoais
		{
			get
			{
				return this.GetTable<DM_TheLoai>();
			}
		}
		
		public System.Data.Linq.Table<DM_TheLoaiSach> DM_TheLoaiSaches
		{
			get
			{
				return this.GetTable<DM_TheLoaiSach>();
			}
		}
		
		public System.Data.Linq.Table<DM_ThongTinHieuLuc> DM_ThongTinHieuLucs
		{
			get
			{
				return this.GetTable<DM_ThongTinHieuLuc>();
			}
		}
		
		public System.Data.Linq.Table<DM_ThongTinLienQuan> DM_ThongTinLienQuans
		{
			get
			{
				return this.GetTable<DM_ThongTinLienQuan>();
			}
		}
		
		public System.Data.Linq.Table<DM_TinhThanh> DM_TinhThanhs
		{
			get
			{
				return this.GetTable<DM_TinhThanh>();
			}
		}
		
		public System.Data.Linq.Table<DM_TinhTrangSachThuVien> DM_TinhTrangSachThuViens
		{
			get
			{
				return this.GetTable<DM_TinhTrangSachThuVien>();
			}
		}
		
		public System.Data.Linq.Table<DM_TrangThai> DM_TrangThais
		{
			get
			{
				return this.GetTable<DM_TrangThai>();
			}
		}
		
		public System.Data.Linq.Table<DM_XeDiCongTac> DM_XeDiCongTacs
		{
			get
			{
				return this.GetTable<DM_XeDiCongTac>();
			}
		}
		
		public System.Data.Linq.Table<Group> Groups
		{
			get
			{
				return this.GetTable<Group>();
			}
		}
		
		public System.Data.Linq.Table<HoSoLuuTru> HoSoLuuTrus
		{
			get
			{
				return this.GetTable<HoSoLuuTru>();
			}
		}
		
		public System.Data.Linq.Table<LichCongTac> LichCongTacs
		{
			get
			{
				return this.GetTable<LichCongTac>();
			}
		}
		
		public System.Data.Linq.Table<LuuTruCaNhan> LuuTruCaNhans
		{
			get
			{
				return this.GetTable<LuuTruCaNhan>();
			}
		}
		
		/// <summary>
		/// The password page reads and updates this table, looking up the row whose Ma equals
		/// cvAccount by calling FirstOrDefault on it.
		/// </summary>
		public System.Data.Linq.Table<ManualSetting> ManualSettings
		{
			get
			{
				return this.GetTable<ManualSetting>();
			}
		}
		
		public System.Data.Linq.Table<QuanLy_SoVanBan> QuanLy_SoVanBans
		{
			get
			{
				return this.GetTable<QuanLy_SoVanBan>();
			}
		}
		
		public System.Data.Linq.Table<QuanLyCongViec> QuanLyCongViecs
		{
			get
			{
				return this.GetTable<QuanLyCongViec>();
			}
		}
		
		public System.Data.Linq.Table<QuanLyCongViecFile> QuanLyCongViecFiles
		{
			get
			{
				return this.GetTable<QuanLyCongViecFile>();
			}
		}
		
		public System.Data.Linq.Table<Role> Roles
		{
			get
			{
				return this.GetTable<Role>();
			}
		}
		
		public System.Data.Linq.Table<RolesGroup> RolesGroups
		{
			get
			{
				return this.GetTable<RolesGroup>();
			}
		}
		
		public System.Data.Linq.Table<tblAgency> tblAgencies
		{
			get
			{
				return this.GetTable<tblAgency>();
			}
		}
		
		public System.Data.Linq.Table<tblALLCV> tblALLCVs
		{
			get
			{
				return this.GetTable<tblALLCV>();
			}
		}
		
		public System.Data.Linq.Table<tblDMLoaiNghiepVu> tblDMLoaiNghiepVus
		{
			get
			{
				return this.GetTable<tblDMLoaiNghiepVu>();
			}
		}
		
		public System.Data.Linq.Table<tblDMTrangThai> tblDMTrangThais
		{
			get
			{
				return this.GetTable<tblDMTrangThai>();
			}
		}
		
		public System.Data.Linq.Table<tblKySoSession> tblKySoSessions
		{
			get
			{
				return this.GetTable<tblKySoSession>();
			}
		}
		
		public System.Data.Linq.Table<tblSession> tblSessions
		{
			get
			{
				return this.GetTable<tblSession>();
			}
		}
		
		public System.Data.Linq.Table<tblSignFilePDFModel> tblSignFilePDFModels
		{
			get
			{
				return this.GetTable<tblSignFilePDFModel>();
			}
		}
		
		public System.Data.Linq.Table<ThongBao> ThongBaos
		{
			get
			{
				return this.GetTable<ThongBao>();
			}
		}
		
		public System.Data.Linq.Table<ThongBaofile> ThongBaofiles
		{
			get
			{
				return this.GetTable<ThongBaofile>();
			}
		}
		
		public System.Data.Linq.Table<ThongTin> ThongTins
		{
			get
			{
				return this.GetTable<ThongTin>();
			}
		}
		
		public System.Data.Linq.Table<ThongTinfile> ThongTinfiles
		{
			get
			{
				return this.GetTable<ThongTinfile>();
			}
		}
		
		public System.Data.Linq.Table<ThongTinLienQuan> ThongTinLienQuans
		{
			get
			{
				return this.GetTable<ThongTinLienQuan>();
			}
		}
		
		public System.Data.Linq.Table<TinNhanNoiBo> TinNhanNoiBos
		{
			get
			{
				return this.GetTable<TinNhanNoiBo>();
			}
		}
		
		public System.Data.Linq.Table<TinNhanNoiBofile> TinNhanNoiBofiles
		{
			get
			{
				return this.GetTable<TinNhanNoiBofile>();
			}
		}
		
		public System.Data.Linq.Table<User> Users
		{
			get
			{
				return this.GetTable<User>();
			}
		}
		
		public System.Data.Linq.Table<UsersGroup> UsersGroups
		{
			get
			{
				return this.GetTable<UsersGroup>();
			}
		}
		
		/// <summary>
		/// The property name VanBanDen_nqts differs from its entity type VanBanDen_garlero. Query
		/// code must use the property name, while the rows it returns are of the _garlero type.
		/// </summary>
		public System.Data.Linq.Table<VanBanDen_garlero> VanBanDen_nqts
		{
			get
			{
				return this.GetTable<VanBanDen_garlero>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDen_garlero_Log> VanBanDen_garlero_Logs
		{
			get
			{
				return this.GetTable<VanBanDen_garlero_Log>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDennqtfile> VanBanDennqtfiles
		{
			get
			{
				return this.GetTable<VanBanDennqtfile>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDennqtLogfile> VanBanDennqtLogfiles
		{
			get
			{
				return this.GetTable<VanBanDennqtLogfile>();
			}
		}
		
		/// <summary>
		/// Like VanBanDen_nqts above, this property ends in _nqts while the rows it returns are
		/// VanBanDi_garlero.
		/// </summary>
		public System.Data.Linq.Table<VanBanDi_garlero> VanBanDi_nqts
		{
			get
			{
				return this.GetTable<VanBanDi_garlero>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDi_garlero_Log> VanBanDi_garlero_Logs
		{
			get
			{
				return this.GetTable<VanBanDi_garlero_Log>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDi_TraLoi_Link> VanBanDi_TraLoi_Links
		{
			get
			{
				return this.GetTable<VanBanDi_TraLoi_Link>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDinqtfile> VanBanDinqtfiles
		{
			get
			{
				return this.GetTable<VanBanDinqtfile>();
			}
		}
		
		public System.Data.Linq.Table<VanBanDinqtLogfile> VanBanDinqtLogfiles
		{
			get
			{
				return this.GetTable<VanBanDinqtLogfile>();
			}
		}
		
		/// <summary>
		/// The last table follows the same naming split: the property is VanBanNoiBo_nqts and its
		/// rows are VanBanNoiBo_garlero.
		/// </summary>
		public System.Data.Linq.Table<VanBanNoiBo_garlero> VanBanNoiBo_nqts
		{
			get
			{
				return this.GetTable<VanBanNoiBo_garlero>();
			}
		}
	}
}
