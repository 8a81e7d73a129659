/*
 * Maps a dbo.LuuTruCaNhan row to a LINQ to SQL entity whose Id the database assigns. The other
 * columns are a bigint IDVanBan, the integers Id_LinhVucCaNhan and LoaiVB, and the text columns
 * MaDanhBa and GhiChu. Every setter skips an equal value; otherwise it calls its Changing hook,
 * raises PropertyChanging, writes the field, raises PropertyChanged and calls its Changed hook.
 * Loading fills the Storage fields directly, so rows read from the database raise none of these
 * events.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LuuTruCaNhan")]
	public partial class LuuTruCaNhan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<long> _IDVanBan;
		
		private System.Nullable<int> _Id_LinhVucCaNhan;
		
		private string _MaDanhBa;
		
		private System.Nullable<int> _LoaiVB;
		
		private string _GhiChu;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnIDVanBanChanging(System.Nullable<long> value);
		partial void OnIDVanBanChanged();
		partial void OnId_LinhVucCaNhanChanging(System.Nullable<int> value);
		partial void OnId_LinhVucCaNhanChanged();
		partial void OnMaDanhBaChanging(string value);
		partial void OnMaDanhBaChanged();
		partial void OnLoaiVBChanging(System.Nullable<int> value);
		partial void OnLoaiVBChanged();
		partial void OnGhiChuChanging(string value);
		partial void OnGhiChuChanged();
		#endregion
		
		public LuuTruCaNhan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// IDENTITY with IsDbGenerated means the value is left out of the INSERT. AutoSync.OnInsert
		/// then reads the database's new value back into _Id after SubmitChanges, so any Id set on
		/// a new object before the insert is replaced.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		/// The BigInt column maps to a long, so copying it into an int overflows for values above
		/// int.MaxValue.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IDVanBan", DbType="BigInt")]
		public System.Nullable<long> IDVanBan
		{
			get
			{
				return this._IDVanBan;
			}
			set
			{
				// Lifted comparison on Nullable<long>: null to 5 is a change and raises both
				// events, while 5 to 5 or null to null raises none.
				if ((this._IDVanBan != value))
				{
					this.OnIDVanBanChanging(value);
					this.SendPropertyChanging();
					this._IDVanBan = value;
					this.SendPropertyChanged("IDVanBan");
					this.OnIDVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id_LinhVucCaNhan", DbType="Int")]
		public System.Nullable<int> Id_LinhVucCaNhan
		{
			get
			{
				return this._Id_LinhVucCaNhan;
			}
			set
			{
				if ((this._Id_LinhVucCaNhan != value))
				{
					this.OnId_LinhVucCaNhanChanging(value);
					this.SendPropertyChanging();
					this._Id_LinhVucCaNhan = value;
					this.SendPropertyChanged("Id_LinhVucCaNhan");
					this.OnId_LinhVucCaNhanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaDanhBa", DbType="NVarChar(256)")]
		public string MaDanhBa
		{
			get
			{
				return this._MaDanhBa;
			}
			set
			{
				if ((this._MaDanhBa != value))
				{
					this.OnMaDanhBaChanging(value);
					this.SendPropertyChanging();
					this._MaDanhBa = value;
					this.SendPropertyChanged("MaDanhBa");
					this.OnMaDanhBaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVB", DbType="Int")]
		public System.Nullable<int> LoaiVB
		{
			get
			{
				return this._LoaiVB;
			}
			set
			{
				if ((this._LoaiVB != value))
				{
					this.OnLoaiVBChanging(value);
					this.SendPropertyChanging();
					this._LoaiVB = value;
					this.SendPropertyChanged("LoaiVB");
					this.OnLoaiVBChanged();
				}
			}
		}
		
		/// <summary>
		/// GhiChu allows 500 characters against the 256 of MaDanhBa; the setter enforces neither
		/// limit, leaving that to the column.
		/// </summary>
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// With no subscriber the event is skipped. A tracking DataContext relies on this call
		/// coming before the field write so it can copy the original values.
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
