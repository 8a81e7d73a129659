/*
 * Binds the dbo.DM_LoaiVanBan table to LINQ to SQL, with one property per column and Id as the
 * application-assigned key. Every setter compares the incoming value with the stored one. Only on
 * a difference does it run the Changing hook, announce the coming change, store the value,
 * announce the finished change and run the Changed hook. A DataContext uses the first announcement
 * to keep the original values of a tracked instance and compares them on SubmitChanges to build
 * the UPDATE. Rows loaded from queries fill the backing fields directly, so hooks and events fire
 * only for edits made in code.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_LoaiVanBan")]
	public partial class DM_LoaiVanBan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single cached args object with an empty name, reused by SendPropertyChanging for every
		/// member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaLoaiVanBan;
		
		private string _TenLoaiVanBan;
		
		private string _MoTaLoaiVanBan;
		
		private string _KieuLoaiVBValue;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// These are declarations without bodies. If no other part of the class implements one,
		/// calls to it compile away entirely.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaLoaiVanBanChanging(string value);
		partial void OnMaLoaiVanBanChanged();
		partial void OnTenLoaiVanBanChanging(string value);
		partial void OnTenLoaiVanBanChanged();
		partial void OnMoTaLoaiVanBanChanging(string value);
		partial void OnMoTaLoaiVanBanChanged();
		partial void OnKieuLoaiVBValueChanging(string value);
		partial void OnKieuLoaiVBValueChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_LoaiVanBan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// This is an application-assigned key. Nothing here or in the mapping generates it, so Id
		/// stays 0 until set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaLoaiVanBan", DbType="NVarChar(50)")]
		public string MaLoaiVanBan
		{
			get
			{
				return this._MaLoaiVanBan;
			}
			set
			{
				if ((this._MaLoaiVanBan != value))
				{
					this.OnMaLoaiVanBanChanging(value);
					this.SendPropertyChanging();
					this._MaLoaiVanBan = value;
					this.SendPropertyChanged("MaLoaiVanBan");
					this.OnMaLoaiVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLoaiVanBan", DbType="NVarChar(255)")]
		public string TenLoaiVanBan
		{
			get
			{
				return this._TenLoaiVanBan;
			}
			set
			{
				if ((this._TenLoaiVanBan != value))
				{
					this.OnTenLoaiVanBanChanging(value);
					this.SendPropertyChanging();
					this._TenLoaiVanBan = value;
					this.SendPropertyChanged("TenLoaiVanBan");
					this.OnTenLoaiVanBanChanged();
				}
			}
		}
		
		/// <summary>
		/// Unlike the other catalog types, the description column here is named MoTaLoaiVanBan, so
		/// code copied from them must use this property name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoTaLoaiVanBan", DbType="NVarChar(500)")]
		public string MoTaLoaiVanBan
		{
			get
			{
				return this._MoTaLoaiVanBan;
			}
			set
			{
				if ((this._MoTaLoaiVanBan != value))
				{
					this.OnMoTaLoaiVanBanChanging(value);
					this.SendPropertyChanging();
					this._MoTaLoaiVanBan = value;
					this.SendPropertyChanged("MoTaLoaiVanBan");
					this.OnMoTaLoaiVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KieuLoaiVBValue", DbType="NVarChar(100)")]
		public string KieuLoaiVBValue
		{
			get
			{
				return this._KieuLoaiVBValue;
			}
			set
			{
				if ((this._KieuLoaiVBValue != value))
				{
					// This runs before PropertyChanging, so the hook sees the old value in the
					// property and the proposed value as its argument.
					this.OnKieuLoaiVBValueChanging(value);
					this.SendPropertyChanging();
					this._KieuLoaiVBValue = value;
					this.SendPropertyChanged("KieuLoaiVBValue");
					this.OnKieuLoaiVBValueChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Bit")]
		public System.Nullable<bool> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
				// In this bool? comparison, changing true to null, false to null or null to false
				// each counts as a change. Only identical states return early.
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
		/// This is called after the field is updated, so handlers that read the property see the
		/// new value.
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
