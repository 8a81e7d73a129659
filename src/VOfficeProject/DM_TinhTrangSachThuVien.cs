/*
 * Maps rows of dbo.DM_TinhTrangSachThuVien to LINQ to SQL objects with an identity key and three
 * text columns. Every setter shares one pattern: an equality guard, then the Changing hook,
 * PropertyChanging, assignment, PropertyChanged and the Changed hook. The PropertyChanging event
 * is what lets a tracking DataContext snapshot values before they change.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_TinhTrangSachThuVien")]
	public partial class DM_TinhTrangSachThuVien : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-named instance reused for all PropertyChanging events, so listeners learn only
		/// that some property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaTinhTrang;
		
		private string _TenTinhTrang;
		
		private string _MoTa;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Bodiless partial methods compile to nothing at their call sites. OnLoaded and OnValidate
		/// are invoked by LINQ to SQL after loading and while submitting.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaTinhTrangChanging(string value);
		partial void OnMaTinhTrangChanged();
		partial void OnTenTinhTrangChanging(string value);
		partial void OnTenTinhTrangChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		#endregion
		
		public DM_TinhTrangSachThuVien()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Filled by the database on insert and written back by AutoSync.OnInsert, so it stays 0
		/// until the insert succeeds.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaTinhTrang", DbType="NVarChar(50)")]
		public string MaTinhTrang
		{
			get
			{
				return this._MaTinhTrang;
			}
			set
			{
				// Setting the same code twice raises nothing; null versus empty string counts as a
				// change.
				if ((this._MaTinhTrang != value))
				{
					this.OnMaTinhTrangChanging(value);
					this.SendPropertyChanging();
					this._MaTinhTrang = value;
					this.SendPropertyChanged("MaTinhTrang");
					this.OnMaTinhTrangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenTinhTrang", DbType="NVarChar(255)")]
		public string TenTinhTrang
		{
			get
			{
				return this._TenTinhTrang;
			}
			set
			{
				if ((this._TenTinhTrang != value))
				{
					this.OnTenTinhTrangChanging(value);
					this.SendPropertyChanging();
					this._TenTinhTrang = value;
					this.SendPropertyChanged("TenTinhTrang");
					this.OnTenTinhTrangChanged();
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
				// The column allows 500 characters, but nothing here enforces that limit.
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
		/// Fires before the field is overwritten, so a tracking DataContext can capture the prior
		/// value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Args carrying the name are created per call, letting a binding refresh only that
		/// property.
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
