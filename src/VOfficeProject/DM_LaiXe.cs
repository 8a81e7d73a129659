/*
 * Stores one row of dbo.DM_LaiXe for LINQ to SQL with a caller-assigned Id, a code, a name, an
 * address, a phone number, an ordering number and a status. Each setter is a guarded pipeline: an
 * equality check, the Changing hook, PropertyChanging, the field write, PropertyChanged with the
 * name, and the Changed hook. A DataContext observing PropertyChanging learns of edits this way.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_LaiXe")]
	public partial class DM_LaiXe : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// All properties raise PropertyChanging with this one shared instance, so its empty name
		/// never identifies the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Ma;
		
		private string _TenLaiXe;
		
		private string _DiaChi;
		
		private string _DienThoai;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Each property pairs a Changing hook, which receives the new value before it is stored,
		/// with a Changed hook that runs after both events.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaChanging(string value);
		partial void OnMaChanged();
		partial void OnTenLaiXeChanging(string value);
		partial void OnTenLaiXeChanged();
		partial void OnDiaChiChanging(string value);
		partial void OnDiaChiChanged();
		partial void OnDienThoaiChanging(string value);
		partial void OnDienThoaiChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_LaiXe()
		{
			OnCreated();
		}
		
		/// <summary>
		/// This primary key has no database generation: a new object starts at 0 and must receive a
		/// unique value before insert, or inserting a second row left at 0 fails on the key.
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
		
		/// <summary>
		/// The setter does not enforce the 50-character limit from DbType, so a longer value fails
		/// only when it is written to the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ma", DbType="NVarChar(50)")]
		public string Ma
		{
			get
			{
				return this._Ma;
			}
			set
			{
				if ((this._Ma != value))
				{
					this.OnMaChanging(value);
					// PropertyChanging is raised before the write, so a change tracker can still
					// read the old value of the field.
					this.SendPropertyChanging();
					this._Ma = value;
					this.SendPropertyChanged("Ma");
					this.OnMaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLaiXe", DbType="NVarChar(255)")]
		public string TenLaiXe
		{
			get
			{
				return this._TenLaiXe;
			}
			set
			{
				if ((this._TenLaiXe != value))
				{
					this.OnTenLaiXeChanging(value);
					this.SendPropertyChanging();
					this._TenLaiXe = value;
					this.SendPropertyChanged("TenLaiXe");
					this.OnTenLaiXeChanged();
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
		
		/// <summary>
		/// The value is stored as text of up to 100 characters, so leading zeros or symbols in a
		/// number are kept as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DienThoai", DbType="NVarChar(100)")]
		public string DienThoai
		{
			get
			{
				return this._DienThoai;
			}
			set
			{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuTu", DbType="Int")]
		public System.Nullable<int> ThuTu
		{
			get
			{
				return this._ThuTu;
			}
			set
			{
				// This is a nullable comparison: null to 0 counts as a change because null != 0,
				// while assigning 3 over 3 does nothing.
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
		/// The method does nothing when no handler is attached.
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
