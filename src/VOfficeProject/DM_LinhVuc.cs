/*
 * Represents a row of dbo.DM_LinhVuc in LINQ to SQL with an Id key, a code, a name, a description,
 * an ordering number and a status. All setters share one guarded sequence of hooks and
 * notifications, so bound code and any DataContext that tracks these objects see only real value
 * changes.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_LinhVuc")]
	public partial class DM_LinhVuc : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single reusable argument carries an empty property name, so changing events never say
		/// which property is affected.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaLinhVuc;
		
		private string _TenLinhVuc;
		
		private string _MoTaLinhVuc;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaLinhVucChanging(string value);
		partial void OnMaLinhVucChanged();
		partial void OnTenLinhVucChanging(string value);
		partial void OnTenLinhVucChanged();
		partial void OnMoTaLinhVucChanging(string value);
		partial void OnMoTaLinhVucChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_LinhVuc()
		{
			// OnCreated runs for objects made with new and for those LINQ to SQL builds from rows,
			// before their fields are filled.
			OnCreated();
		}
		
		/// <summary>
		/// The database does not generate this key, so the caller chooses Id; a value already in
		/// the table makes the insert fail on the key.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaLinhVuc", DbType="NVarChar(50)")]
		public string MaLinhVuc
		{
			get
			{
				return this._MaLinhVuc;
			}
			set
			{
				if ((this._MaLinhVuc != value))
				{
					this.OnMaLinhVucChanging(value);
					this.SendPropertyChanging();
					this._MaLinhVuc = value;
					this.SendPropertyChanged("MaLinhVuc");
					this.OnMaLinhVucChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLinhVuc", DbType="NVarChar(255)")]
		public string TenLinhVuc
		{
			get
			{
				return this._TenLinhVuc;
			}
			set
			{
				if ((this._TenLinhVuc != value))
				{
					this.OnTenLinhVucChanging(value);
					this.SendPropertyChanging();
					this._TenLinhVuc = value;
					this.SendPropertyChanged("TenLinhVuc");
					this.OnTenLinhVucChanged();
				}
			}
		}
		
		/// <summary>
		/// Storage points at _MoTaLinhVuc, which LINQ to SQL writes directly when loading, so no
		/// hooks or events fire for loaded values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoTaLinhVuc", DbType="NVarChar(500)")]
		public string MoTaLinhVuc
		{
			get
			{
				return this._MoTaLinhVuc;
			}
			set
			{
				// An equal string, even a different instance, ends the setter here, so saving a
				// form with unchanged text raises nothing.
				if ((this._MoTaLinhVuc != value))
				{
					this.OnMoTaLinhVucChanging(value);
					this.SendPropertyChanging();
					this._MoTaLinhVuc = value;
					this.SendPropertyChanged("MoTaLinhVuc");
					this.OnMoTaLinhVucChanged();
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
				// The value has three states, true, false and null, and this comparison treats
				// null as different from false.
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
		/// Nothing is raised when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// New arguments naming the property are allocated each time a change is stored.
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
