/*
 * Maps rows of dbo.DM_PhongBan to objects with fourteen LINQ to SQL columns: a primary key Id that
 * the database does not generate, strings with declared lengths, nullable ints and nullable bits.
 * Each setter compares the new value with its field. Only when they differ does it run
 * OnXChanging, PropertyChanging, the write, PropertyChanged with the property's name, and
 * OnXChanged. ParentID is a plain nullable int column; no association is declared here, so this
 * class never links it to another object or checks that a matching row exists. The partial hooks
 * do nothing unless another part of the class supplies bodies.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_PhongBan")]
	public partial class DM_PhongBan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single static args object with an empty property name serves every PropertyChanging
		/// raise in this class. Listeners cannot tell from it which of the fourteen properties is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaPhongBan;
		
		private string _TenPhongBan;
		
		private System.Nullable<int> _ParentID;
		
		private System.Nullable<bool> _IsDang;
		
		private string _DienThoai;
		
		private string _Fax;
		
		private string _Email;
		
		private string _Websites;
		
		private string _GhiChu;
		
		private string _TenNguoiLienHe;
		
		private string _DsLanhDaoPhongBan;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaPhongBanChanging(string value);
		partial void OnMaPhongBanChanged();
		partial void OnTenPhongBanChanging(string value);
		partial void OnTenPhongBanChanged();
		partial void OnParentIDChanging(System.Nullable<int> value);
		partial void OnParentIDChanged();
		partial void OnIsDangChanging(System.Nullable<bool> value);
		partial void OnIsDangChanged();
		partial void OnDienThoaiChanging(string value);
		partial void OnDienThoaiChanged();
		partial void OnFaxChanging(string value);
		partial void OnFaxChanged();
		partial void OnEmailChanging(string value);
		partial void OnEmailChanged();
		partial void OnWebsitesChanging(string value);
		partial void OnWebsitesChanged();
		partial void OnGhiChuChanging(string value);
		partial void OnGhiChuChanged();
		partial void OnTenNguoiLienHeChanging(string value);
		partial void OnTenNguoiLienHeChanged();
		partial void OnDsLanhDaoPhongBanChanging(string value);
		partial void OnDsLanhDaoPhongBanChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_PhongBan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Because the key is not database-generated, an insert writes the current _Id. That is 0
		/// unless the caller sets Id first.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaPhongBan", DbType="NVarChar(50)")]
		public string MaPhongBan
		{
			get
			{
				return this._MaPhongBan;
			}
			set
			{
				// The comparison is by string contents. Re-assigning the same text, even as a
				// different string instance, leaves the field alone and raises no events.
				if ((this._MaPhongBan != value))
				{
					this.OnMaPhongBanChanging(value);
					this.SendPropertyChanging();
					this._MaPhongBan = value;
					this.SendPropertyChanged("MaPhongBan");
					this.OnMaPhongBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenPhongBan", DbType="NVarChar(255)")]
		public string TenPhongBan
		{
			get
			{
				return this._TenPhongBan;
			}
			set
			{
				if ((this._TenPhongBan != value))
				{
					this.OnTenPhongBanChanging(value);
					this.SendPropertyChanging();
					this._TenPhongBan = value;
					this.SendPropertyChanged("TenPhongBan");
					this.OnTenPhongBanChanged();
				}
			}
		}
		
		/// <summary>
		/// Any int or null is stored as given. Nothing here checks the value against other rows or
		/// against this object's own Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentID", DbType="Int")]
		public System.Nullable<int> ParentID
		{
			get
			{
				return this._ParentID;
			}
			set
			{
				if ((this._ParentID != value))
				{
					this.OnParentIDChanging(value);
					this.SendPropertyChanging();
					this._ParentID = value;
					this.SendPropertyChanged("ParentID");
					this.OnParentIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDang", DbType="Bit")]
		public System.Nullable<bool> IsDang
		{
			get
			{
				return this._IsDang;
			}
			set
			{
				// IsDang has three states. Moving from null to false counts as a change because
				// the lifted != treats null and false as different, while false to false raises
				// nothing.
				if ((this._IsDang != value))
				{
					this.OnIsDangChanging(value);
					this.SendPropertyChanging();
					this._IsDang = value;
					this.SendPropertyChanged("IsDang");
					this.OnIsDangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DienThoai", DbType="NVarChar(100)")]
		public string DienThoai
		{
			get
			{
				return this._DienThoai;
			}
			set
			{
				// The setter checks neither format nor length. The 100-character size is only
				// declared for the column, and DienThoai, Fax and Email all follow this rule.
				if ((this._DienThoai != value))
				{
					this.OnDienThoaiChanging(value);
					this.SendPropertyChanging();
					this._DienThoai = value;
					this.SendPropertyChanged("DienThoai");
					this.OnDienThoaiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fax", DbType="NVarChar(100)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(100)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Websites", DbType="NVarChar(255)")]
		public string Websites
		{
			get
			{
				return this._Websites;
			}
			set
			{
				// Websites is stored as one string up to the declared 255 characters. The setter
				// does not split or parse it.
				if ((this._Websites != value))
				{
					this.OnWebsitesChanging(value);
					this.SendPropertyChanging();
					this._Websites = value;
					this.SendPropertyChanged("Websites");
					this.OnWebsitesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GhiChu", DbType="NVarChar(500)")]
		public string GhiChu
		{
			get
			{
				return this._GhiChu;
			}
			set
			{
				if ((this._GhiChu != value))
				{
					this.OnGhiChuChanging(value);
					this.SendPropertyChanging();
					this._GhiChu = value;
					this.SendPropertyChanged("GhiChu");
					this.OnGhiChuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenNguoiLienHe", DbType="NVarChar(256)")]
		public string TenNguoiLienHe
		{
			get
			{
				return this._TenNguoiLienHe;
			}
			set
			{
				if ((this._TenNguoiLienHe != value))
				{
					this.OnTenNguoiLienHeChanging(value);
					this.SendPropertyChanging();
					this._TenNguoiLienHe = value;
					this.SendPropertyChanged("TenNguoiLienHe");
					this.OnTenNguoiLienHeChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) is the only string column here without a fixed declared length. Whatever
		/// text is assigned is kept as one value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DsLanhDaoPhongBan", DbType="NVarChar(MAX)")]
		public string DsLanhDaoPhongBan
		{
			get
			{
				return this._DsLanhDaoPhongBan;
			}
			set
			{
				if ((this._DsLanhDaoPhongBan != value))
				{
					this.OnDsLanhDaoPhongBanChanging(value);
					this.SendPropertyChanging();
					this._DsLanhDaoPhongBan = value;
					this.SendPropertyChanged("DsLanhDaoPhongBan");
					this.OnDsLanhDaoPhongBanChanged();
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
				// This uses nullable int comparison. For example, ThuTu going from 3 to 3 is
				// ignored, from 3 to null raises both events, and from null to null is ignored.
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
				// TrangThai follows the same three-state rule as IsDang. A null stored in the
				// field is a value of its own, distinct from false.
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
		/// This runs before the field write in every setter, so a subscriber can still read the old
		/// value of whichever property is changing. When no handler is attached, the null test
		/// skips the call.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// This runs after the write and gets a fresh args object carrying the name passed by the
		/// setter, such as "ParentID". Handlers can therefore tell which property changed.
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
