/*
 * Maps dbo.tblDMTrangThai for LINQ to SQL as a row with an int key Id and optional MaTrangThai,
 * TenTrangThai and GhiChu strings. Every setter returns early when the value is unchanged.
 * Otherwise it runs the Changing hook, raises PropertyChanging with an empty name, writes the
 * field, raises PropertyChanged with the property name and runs the Changed hook. No setter
 * validates its input.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblDMTrangThai")]
	public partial class tblDMTrangThai : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// An int key, unlike the long keys on the other row types here. Values beyond int's range
		/// cannot be held.
		/// </summary>
		private int _Id;
		
		private string _MaTrangThai;
		
		private string _TenTrangThai;
		
		private string _GhiChu;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaTrangThaiChanging(string value);
		partial void OnMaTrangThaiChanged();
		partial void OnTenTrangThaiChanging(string value);
		partial void OnTenTrangThaiChanged();
		partial void OnGhiChuChanging(string value);
		partial void OnGhiChuChanged();
		#endregion
		
		/// <summary>
		/// Id starts at 0 and the strings at null, and OnCreated can change them after that.
		/// </summary>
		public tblDMTrangThai()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The key is not marked as database generated, so the value set here is the one inserted.
		/// Two new objects left at 0 would share a key.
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
				// Setting 0 on a new object raises nothing, because 0 is already the stored value.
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
		/// MaTrangThai is not a key, so nothing here stops two rows from sharing it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaTrangThai", DbType="NVarChar(50)")]
		public string MaTrangThai
		{
			get
			{
				return this._MaTrangThai;
			}
			set
			{
				if ((this._MaTrangThai != value))
				{
					this.OnMaTrangThaiChanging(value);
					this.SendPropertyChanging();
					this._MaTrangThai = value;
					this.SendPropertyChanged("MaTrangThai");
					this.OnMaTrangThaiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenTrangThai", DbType="NVarChar(256)")]
		public string TenTrangThai
		{
			get
			{
				return this._TenTrangThai;
			}
			set
			{
				if ((this._TenTrangThai != value))
				{
					this.OnTenTrangThaiChanging(value);
					this.SendPropertyChanging();
					this._TenTrangThai = value;
					this.SendPropertyChanged("TenTrangThai");
					this.OnTenTrangThaiChanged();
				}
			}
		}
		
		/// <summary>
		/// Up to 500 characters and nullable. The setter stores null or an empty string as given.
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
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Listeners get the exact property name, which the changing event leaves empty.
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
