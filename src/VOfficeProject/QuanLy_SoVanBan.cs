/*
 * LINQ to SQL entity for rows of dbo.QuanLy_SoVanBan, keyed by Id, with Module, LoaiVanBan, Year
 * and SoVanBan columns. Each setter does nothing when the value is unchanged. Otherwise it raises
 * PropertyChanging before storing and PropertyChanged after, which tells a DataContext tracking
 * the object that the row needs updating on SubmitChanges.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuanLy_SoVanBan")]
	public partial class QuanLy_SoVanBan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty name serves every PropertyChanging event, since that
		/// event here never names the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Module;
		
		private string _LoaiVanBan;
		
		private System.Nullable<int> _Year;
		
		private System.Nullable<int> _SoVanBan;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// These hooks have no effect unless another part of this partial class implements them.
		/// Each setter calls its Changing hook with the new value before storing it and its Changed
		/// hook afterwards.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnModuleChanging(string value);
		partial void OnModuleChanged();
		partial void OnLoaiVanBanChanging(string value);
		partial void OnLoaiVanBanChanged();
		partial void OnYearChanging(System.Nullable<int> value);
		partial void OnYearChanged();
		partial void OnSoVanBanChanging(System.Nullable<int> value);
		partial void OnSoVanBanChanged();
		#endregion
		
		public QuanLy_SoVanBan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Primary key, declared NOT NULL, so it is a plain int with no null state.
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
		/// Module and LoaiVanBan map to NVarChar(256) columns, and their setters compare strings by
		/// value, so assigning an equal string raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Module", DbType="NVarChar(256)")]
		public string Module
		{
			get
			{
				return this._Module;
			}
			set
			{
				if ((this._Module != value))
				{
					this.OnModuleChanging(value);
					this.SendPropertyChanging();
					this._Module = value;
					this.SendPropertyChanged("Module");
					this.OnModuleChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVanBan", DbType="NVarChar(256)")]
		public string LoaiVanBan
		{
			get
			{
				return this._LoaiVanBan;
			}
			set
			{
				if ((this._LoaiVanBan != value))
				{
					this.OnLoaiVanBanChanging(value);
					this.SendPropertyChanging();
					this._LoaiVanBan = value;
					this.SendPropertyChanged("LoaiVanBan");
					this.OnLoaiVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Year", DbType="Int")]
		public System.Nullable<int> Year
		{
			get
			{
				return this._Year;
			}
			set
			{
				// Nullable comparison: null to null counts as unchanged and raises nothing, while
				// null to 5 counts as a change.
				if ((this._Year != value))
				{
					this.OnYearChanging(value);
					this.SendPropertyChanging();
					this._Year = value;
					this.SendPropertyChanged("Year");
					this.OnYearChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoVanBan", DbType="Int")]
		public System.Nullable<int> SoVanBan
		{
			get
			{
				return this._SoVanBan;
			}
			set
			{
				if ((this._SoVanBan != value))
				{
					this.OnSoVanBanChanging(value);
					this.SendPropertyChanging();
					this._SoVanBan = value;
					this.SendPropertyChanged("SoVanBan");
					this.OnSoVanBanChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each assignment, so listeners still see the old value in place.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each call builds new event args that name the property that changed.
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
