/*
 * Maps rows of dbo.ThongTinLienQuan onto objects for LINQ to SQL. The key is an identity column
 * filled by the database; the other columns are ints, two of them nullable and one NOT NULL.
 * Setters run the usual path: equal check, Changing hook, PropertyChanging, store,
 * PropertyChanged, Changed hook. This lets a DataContext track edits for SubmitChanges.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ThongTinLienQuan")]
	public partial class ThongTinLienQuan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances since it names no property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The value comes from the database, not the caller; see the Id column mapping.
		/// </summary>
		private int _Id;
		
		private System.Nullable<int> _Id_VanBan;
		
		private System.Nullable<int> _Id_VanBanCha;
		
		/// <summary>
		/// This int is not nullable, so a value never assigned is saved as 0.
		/// </summary>
		private int _Id_ThongTinLienQuan;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnId_VanBanChanging(System.Nullable<int> value);
		partial void OnId_VanBanChanged();
		partial void OnId_VanBanChaChanging(System.Nullable<int> value);
		partial void OnId_VanBanChaChanged();
		partial void OnId_ThongTinLienQuanChanging(int value);
		partial void OnId_ThongTinLienQuanChanged();
		#endregion
		
		public ThongTinLienQuan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// This is an IDENTITY column. LINQ to SQL leaves it out of the INSERT, and
		/// AutoSync.OnInsert copies the new value back after SubmitChanges, so Id reads 0 until
		/// then. The copy goes straight into _Id through Storage, so it raises no property events.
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
		/// A nullable int: null is kept apart from 0, and the value is checked against nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id_VanBan", DbType="Int")]
		public System.Nullable<int> Id_VanBan
		{
			get
			{
				return this._Id_VanBan;
			}
			set
			{
				if ((this._Id_VanBan != value))
				{
					this.OnId_VanBanChanging(value);
					this.SendPropertyChanging();
					this._Id_VanBan = value;
					this.SendPropertyChanged("Id_VanBan");
					this.OnId_VanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id_VanBanCha", DbType="Int")]
		public System.Nullable<int> Id_VanBanCha
		{
			get
			{
				return this._Id_VanBanCha;
			}
			set
			{
				if ((this._Id_VanBanCha != value))
				{
					this.OnId_VanBanChaChanging(value);
					this.SendPropertyChanging();
					this._Id_VanBanCha = value;
					this.SendPropertyChanged("Id_VanBanCha");
					this.OnId_VanBanChaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id_ThongTinLienQuan", DbType="Int NOT NULL")]
		public int Id_ThongTinLienQuan
		{
			get
			{
				return this._Id_ThongTinLienQuan;
			}
			set
			{
				// For a plain int this is a value comparison, so 0 to 0 does nothing while 0 to 5
				// fires both events.
				if ((this._Id_ThongTinLienQuan != value))
				{
					this.OnId_ThongTinLienQuanChanging(value);
					this.SendPropertyChanging();
					this._Id_ThongTinLienQuan = value;
					this.SendPropertyChanged("Id_ThongTinLienQuan");
					this.OnId_ThongTinLienQuanChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The null check lets setters run when nothing subscribes. It is virtual so a subclass can
		/// extend every change notice.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args per call because each carries the changed property's name.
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
