/*
 * Maps rows of dbo.DM_TinhThanh to LINQ to SQL objects holding a key, a code, a name, a nullable
 * ordering number and a nullable bit. Unlike the identity-keyed tables, the database does not
 * generate the key, so callers supply Id before inserting. Each setter skips equal values;
 * otherwise it calls the Changing hook, raises PropertyChanging, stores the value, raises
 * PropertyChanged with the property's name and calls the Changed hook.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_TinhThanh")]
	public partial class DM_TinhThanh : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared empty-named args, so no allocation happens when PropertyChanging is raised.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Ma_TinhThanh;
		
		private string _TenTinhThanh;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// The language removes calls to these hooks when no part of the class implements them;
		/// LINQ to SQL calls OnLoaded and OnValidate itself.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMa_TinhThanhChanging(string value);
		partial void OnMa_TinhThanhChanged();
		partial void OnTenTinhThanhChanging(string value);
		partial void OnTenTinhThanhChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_TinhThanh()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Not an identity column: LINQ to SQL sends whatever _Id holds on insert, so an unset key
		/// goes in as 0. Two new rows with the same Id collide on the primary key when submitted.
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
				// Only a different value gets past here; once the object is tracked, LINQ to SQL
				// refuses a changed key when submitting.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ma_TinhThanh", DbType="NVarChar(50)")]
		public string Ma_TinhThanh
		{
			get
			{
				return this._Ma_TinhThanh;
			}
			set
			{
				// String content comparison; no length check against the 50-character column is
				// made in the setter.
				if ((this._Ma_TinhThanh != value))
				{
					this.OnMa_TinhThanhChanging(value);
					this.SendPropertyChanging();
					this._Ma_TinhThanh = value;
					this.SendPropertyChanged("Ma_TinhThanh");
					this.OnMa_TinhThanhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenTinhThanh", DbType="NVarChar(255)")]
		public string TenTinhThanh
		{
			get
			{
				return this._TenTinhThanh;
			}
			set
			{
				if ((this._TenTinhThanh != value))
				{
					this.OnTenTinhThanhChanging(value);
					this.SendPropertyChanging();
					this._TenTinhThanh = value;
					this.SendPropertyChanged("TenTinhThanh");
					this.OnTenTinhThanhChanged();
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
				// Lifted comparison: null and 0 differ, so setting 0 on an empty value fires the
				// events.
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
				// Moving between true, false and null in any direction counts as a change.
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
		/// Called before the store so a tracking DataContext can record the original value.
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
