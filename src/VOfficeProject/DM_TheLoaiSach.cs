/*
 * Maps rows of dbo.DM_TheLoaiSach to LINQ to SQL objects with an identity key and three text
 * columns. Each setter ignores an equal value; otherwise it raises PropertyChanging, stores the
 * value, raises PropertyChanged with the property's name, and calls the matching partial hooks
 * before and after. A tracking DataContext uses these events to record original values.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_TheLoaiSach")]
	public partial class DM_TheLoaiSach : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging event; its empty name means the event only signals
		/// that something will change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaTheLoaiSach;
		
		private string _TenTheLoai;
		
		private string _MoTa;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Bodiless partial hooks are dropped by the language. OnLoaded and OnValidate are called
		/// by LINQ to SQL after a row is read and during SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaTheLoaiSachChanging(string value);
		partial void OnMaTheLoaiSachChanged();
		partial void OnTenTheLoaiChanging(string value);
		partial void OnTenTheLoaiChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		#endregion
		
		public DM_TheLoaiSach()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The value is database-generated and copied back after insert by AutoSync.OnInsert. Until
		/// SubmitChanges succeeds, a new object keeps 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaTheLoaiSach", DbType="NVarChar(50)")]
		public string MaTheLoaiSach
		{
			get
			{
				return this._MaTheLoaiSach;
			}
			set
			{
				// Content comparison of strings: "A1" over "A1" does nothing, while null over ""
				// counts as a change and fires both events.
				if ((this._MaTheLoaiSach != value))
				{
					this.OnMaTheLoaiSachChanging(value);
					this.SendPropertyChanging();
					this._MaTheLoaiSach = value;
					this.SendPropertyChanged("MaTheLoaiSach");
					this.OnMaTheLoaiSachChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenTheLoai", DbType="NVarChar(255)")]
		public string TenTheLoai
		{
			get
			{
				return this._TenTheLoai;
			}
			set
			{
				if ((this._TenTheLoai != value))
				{
					this.OnTenTheLoaiChanging(value);
					this.SendPropertyChanging();
					this._TenTheLoai = value;
					this.SendPropertyChanged("TenTheLoai");
					this.OnTenTheLoaiChanged();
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Must run before the field is overwritten, or a tracking DataContext would not capture
		/// the old value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, each call allocates args carrying the property name, so a
		/// binding can refresh just that property.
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
