#pragma warning disable 1591

namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_HangHangKhong")]
	public partial class DM_HangHangKhong : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance with an empty property name is shared by every property and every object,
		/// so a PropertyChanging listener learns which object is about to change but not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _TenHangHangKhong;
		
		private string _DiaChi;
		
		private string _Hotline;
		
		private string _SoDienThoaiDatVe;
		
		private string _Website;
		
		private string _MoTa;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// The compiler removes any partial hook that has no implementing declaration elsewhere in
		/// the class, along with its calls and argument evaluation, so unimplemented hooks cost
		/// nothing in the setters.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenHangHangKhongChanging(string value);
		partial void OnTenHangHangKhongChanged();
		partial void OnDiaChiChanging(string value);
		partial void OnDiaChiChanged();
		partial void OnHotlineChanging(string value);
		partial void OnHotlineChanged();
		partial void OnSoDienThoaiDatVeChanging(string value);
		partial void OnSoDienThoaiDatVeChanged();
		partial void OnWebsiteChanging(string value);
		partial void OnWebsiteChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_HangHangKhong()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The key is neither IDENTITY nor IsDbGenerated, so the database does not supply it: a new
		/// object keeps 0 until the caller assigns a unique value, and LINQ to SQL rejects a change
		/// to the key of an object it already tracks.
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
					// PropertyChanging is raised before the field is written, so a change tracker
					// can copy the original values while they are still intact.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Storage names the field that LINQ to SQL fills when it loads a row, so loading bypasses
		/// this setter and raises no events. The 255-character limit is not checked here and only
		/// matters when the database writes the value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenHangHangKhong", DbType="NVarChar(255)")]
		public string TenHangHangKhong
		{
			get
			{
				return this._TenHangHangKhong;
			}
			set
			{
				if ((this._TenHangHangKhong != value))
				{
					this.OnTenHangHangKhongChanging(value);
					this.SendPropertyChanging();
					this._TenHangHangKhong = value;
					this.SendPropertyChanged("TenHangHangKhong");
					this.OnTenHangHangKhongChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiaChi", DbType="NVarChar(500)")]
		public string DiaChi
		{
			get
			{
				return this._DiaChi;
			}
			set
			{
				if ((this._DiaChi != value))
				{
					this.OnDiaChiChanging(value);
					this.SendPropertyChanging();
					this._DiaChi = value;
					this.SendPropertyChanged("DiaChi");
					this.OnDiaChiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hotline", DbType="NVarChar(100)")]
		public string Hotline
		{
			get
			{
				return this._Hotline;
			}
			set
			{
				if ((this._Hotline != value))
				{
					this.OnHotlineChanging(value);
					this.SendPropertyChanging();
					this._Hotline = value;
					this.SendPropertyChanged("Hotline");
					this.OnHotlineChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoDienThoaiDatVe", DbType="NVarChar(100)")]
		public string SoDienThoaiDatVe
		{
			get
			{
				return this._SoDienThoaiDatVe;
			}
			set
			{
				if ((this._SoDienThoaiDatVe != value))
				{
					this.OnSoDienThoaiDatVeChanging(value);
					this.SendPropertyChanging();
					this._SoDienThoaiDatVe = value;
					this.SendPropertyChanged("SoDienThoaiDatVe");
					this.OnSoDienThoaiDatVeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Website", DbType="NVarChar(255)")]
		public string Website
		{
			get
			{
				return this._Website;
			}
			set
			{
				if ((this._Website != value))
				{
					this.OnWebsiteChanging(value);
					this.SendPropertyChanging();
					this._Website = value;
					this.SendPropertyChanged("Website");
					this.OnWebsiteChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoTa", DbType="NVarChar(500)")]
		public string MoTa
		{
			get
			{
				return this._MoTa;
			}
			set
			{
				if ((this._MoTa != value))
				{
					this.OnMoTaChanging(value);
					this.SendPropertyChanging();
					this._MoTa = value;
					this.SendPropertyChanged("MoTa");
					this.OnMoTaChanged();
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
		/// This nullable bool has three states. Going from null to false makes null != false true,
		/// so the hooks and events fire, while assigning false over false is ignored.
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
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument object carries each property name, unlike the shared one used for
		/// PropertyChanging.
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
