/*
 * Maps rows of dbo.DM_ChucVu to objects for LINQ to SQL, with one private field per column and a
 * public property over each. Every setter follows one path: it returns at once on an equal value,
 * then calls the matching partial Changing hook, raises PropertyChanging, writes the field, raises
 * PropertyChanged with the property name and calls the Changed hook. Because each ColumnAttribute
 * names its Storage field, LINQ to SQL fills those fields directly when it loads a row, so loading
 * raises none of these events.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_ChucVu")]
	public partial class DM_ChucVu : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging, so
		/// no allocation happens per change; listeners learn that the object is about to change but
		/// not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaChucVu;
		
		private string _TenChucVu;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// LINQ to SQL looks up OnLoaded and OnValidate itself: the first runs after a row has been
		/// read into the object, the second before the entity is inserted, updated or deleted on
		/// submit. Any hook left without a body in another part of this class makes its call do
		/// nothing.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaChucVuChanging(string value);
		partial void OnMaChucVuChanged();
		partial void OnTenChucVuChanging(string value);
		partial void OnTenChucVuChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		/// <summary>
		/// The constructor only calls OnCreated, so every field keeps its default: Id starts at 0
		/// and the other columns at null.
		/// </summary>
		public DM_ChucVu()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Id is the primary key and is not produced by the database, so the caller must assign a
		/// distinct value before inserting; the DataContext uses this value to find the row for
		/// updates and deletes.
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
				// Equal values return early, so assigning the current value raises no events and
				// does not mark the entity as changed.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// PropertyChanging must be raised before the field is written, because a
					// DataContext tracking this entity copies its original values on that event;
					// raised afterwards, the new value would be recorded as the original.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not enforce the 50-character size of the column; that limit only applies
		/// where the database stores the value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaChucVu", DbType="NVarChar(50)")]
		public string MaChucVu
		{
			get
			{
				return this._MaChucVu;
			}
			set
			{
				if ((this._MaChucVu != value))
				{
					this.OnMaChucVuChanging(value);
					this.SendPropertyChanging();
					this._MaChucVu = value;
					this.SendPropertyChanged("MaChucVu");
					this.OnMaChucVuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenChucVu", DbType="NVarChar(255)")]
		public string TenChucVu
		{
			get
			{
				return this._TenChucVu;
			}
			set
			{
				if ((this._TenChucVu != value))
				{
					this.OnTenChucVuChanging(value);
					this.SendPropertyChanging();
					this._TenChucVu = value;
					this.SendPropertyChanged("TenChucVu");
					this.OnTenChucVuChanged();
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
				// Nullable comparison is lifted: null against null counts as equal and is skipped,
				// while null against 0 differs and fires both events.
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
