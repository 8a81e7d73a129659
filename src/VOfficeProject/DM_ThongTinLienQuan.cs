/*
 * Maps rows of dbo.DM_ThongTinLienQuan to LINQ to SQL objects with an identity key id, a name and
 * a nullable ordering number. Each setter compares first and, only on a real change, runs the
 * Changing hook, PropertyChanging, the store, PropertyChanged and the Changed hook in that order.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_ThongTinLienQuan")]
	public partial class DM_ThongTinLienQuan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-named args instance serves every PropertyChanging event from this class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _id;
		
		private string _TenLienQuan;
		
		private System.Nullable<int> _ThuTu;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnidChanging(int value);
		partial void OnidChanged();
		partial void OnTenLienQuanChanging(string value);
		partial void OnTenLienQuanChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		#endregion
		
		public DM_ThongTinLienQuan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Database identity, copied back after insert by AutoSync.OnInsert. Changing it on a
		/// tracked object is rejected by LINQ to SQL at submit time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				if ((this._id != value))
				{
					this.OnidChanging(value);
					this.SendPropertyChanging();
					this._id = value;
					this.SendPropertyChanged("id");
					this.OnidChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLienQuan", DbType="NVarChar(255)")]
		public string TenLienQuan
		{
			get
			{
				return this._TenLienQuan;
			}
			set
			{
				// Equal strings by content do nothing; null and empty string are treated as
				// different values.
				if ((this._TenLienQuan != value))
				{
					this.OnTenLienQuanChanging(value);
					this.SendPropertyChanging();
					this._TenLienQuan = value;
					this.SendPropertyChanged("TenLienQuan");
					this.OnTenLienQuanChanged();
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
				// With int?, going from 4 to null counts as a change and raises both events, while
				// null to null returns early.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before the field changes, so tracking sees the old value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates args with the property name for each change.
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
