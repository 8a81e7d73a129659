/*
 * Maps rows of the dbo.ThongBao table onto objects for LINQ to SQL. Each Column attribute names a
 * private field as Storage, so LINQ to SQL reads and writes rows straight into the fields without
 * running the setters. Code that goes through the properties takes one fixed path: skip equal
 * values, call the partial Changing hook, raise PropertyChanging, store, raise PropertyChanged
 * with the property name, then call the partial Changed hook. A DataContext learns of edits
 * through PropertyChanging, so that order must be kept for SubmitChanges to see a change.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ThongBao")]
	public partial class ThongBao : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance serves every change on every ThongBao. Sharing it works because it carries
		/// no property name, and it saves an allocation on each setter call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// This is the primary key, and the database does not generate it, so the caller must
		/// assign it before insert. New objects left at 0 all go in as key 0 and clash with each
		/// other, and LINQ to SQL refuses a key change on an object it already tracks.
		/// </summary>
		private int _Id;
		
		private string _TieuDe;
		
		private string _NoiDung;
		
		/// <summary>
		/// This DateTime is NOT NULL, so a value never assigned stays at DateTime.MinValue, year 1.
		/// That is below the range SQL datetime accepts, so submitting fails; TuNgay and DenNgay
		/// must both be set before insert.
		/// </summary>
		private DateTime _TuNgay;
		
		private DateTime _DenNgay;
		
		private string _NguoiPhatHanh;
		
		private string _DanhSachNguoiDaXem;
		
		/// <summary>
		/// Nullable, so null stands for an empty column and is distinct from 0.
		/// </summary>
		private System.Nullable<int> _TrangThai;
		
		private bool _IsNew;
		
		private System.Nullable<DateTime> _SubmitDate;
		
		private System.Nullable<DateTime> _LastEdited;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// LINQ to SQL finds these two hooks by name. If another part of the class implements them,
		/// it calls OnLoaded after filling an object from a row and OnValidate with the pending
		/// action during SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		/// <summary>
		/// OnCreated runs from the constructor, which LINQ to SQL also uses when building objects
		/// from query results, before any column value is stored.
		/// </summary>
		partial void OnCreated();
		/// <summary>
		/// If no part of the class gives one of these hooks a body, the language drops every call
		/// to it, arguments included.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTieuDeChanging(string value);
		partial void OnTieuDeChanged();
		partial void OnNoiDungChanging(string value);
		partial void OnNoiDungChanged();
		partial void OnTuNgayChanging(DateTime value);
		partial void OnTuNgayChanged();
		partial void OnDenNgayChanging(DateTime value);
		partial void OnDenNgayChanged();
		partial void OnNguoiPhatHanhChanging(string value);
		partial void OnNguoiPhatHanhChanged();
		partial void OnDanhSachNguoiDaXemChanging(string value);
		partial void OnDanhSachNguoiDaXemChanged();
		partial void OnTrangThaiChanging(System.Nullable<int> value);
		partial void OnTrangThaiChanged();
		partial void OnIsNewChanging(bool value);
		partial void OnIsNewChanged();
		partial void OnSubmitDateChanging(System.Nullable<DateTime> value);
		partial void OnSubmitDateChanged();
		partial void OnLastEditedChanging(System.Nullable<DateTime> value);
		partial void OnLastEditedChanged();
		#endregion
		
		public ThongBao()
		{
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Skipping equal values keeps an untouched object out of the change set, so
				// assigning Id its current value fires nothing.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// This is raised before the field is written because the change tracker
					// answers the first PropertyChanging by copying the object's current values.
					// If the store came first, the copy would already hold the new value and the
					// edit would go unnoticed.
					this.SendPropertyChanging();
					this._Id = value;
					// The name must match the property exactly, since listeners use it to know
					// which value to reread.
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TieuDe", DbType="NVarChar(500)")]
		public string TieuDe
		{
			get
			{
				return this._TieuDe;
			}
			set
			{
				if ((this._TieuDe != value))
				{
					this.OnTieuDeChanging(value);
					this.SendPropertyChanging();
					this._TieuDe = value;
					this.SendPropertyChanged("TieuDe");
					this.OnTieuDeChanged();
				}
			}
		}
		
		/// <summary>
		/// NText cannot be compared in SQL, so UpdateCheck.Never leaves this column out of the
		/// optimistic concurrency check. The other columns keep the default check, so an UPDATE
		/// reports a change conflict if any of them changed in the database since the row was read.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiDung", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NoiDung
		{
			get
			{
				return this._NoiDung;
			}
			set
			{
				if ((this._NoiDung != value))
				{
					this.OnNoiDungChanging(value);
					this.SendPropertyChanging();
					this._NoiDung = value;
					this.SendPropertyChanged("NoiDung");
					this.OnNoiDungChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TuNgay", DbType="DateTime NOT NULL")]
		public DateTime TuNgay
		{
			get
			{
				return this._TuNgay;
			}
			set
			{
				if ((this._TuNgay != value))
				{
					this.OnTuNgayChanging(value);
					this.SendPropertyChanging();
					this._TuNgay = value;
					this.SendPropertyChanged("TuNgay");
					this.OnTuNgayChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DenNgay", DbType="DateTime NOT NULL")]
		public DateTime DenNgay
		{
			get
			{
				return this._DenNgay;
			}
			set
			{
				if ((this._DenNgay != value))
				{
					this.OnDenNgayChanging(value);
					this.SendPropertyChanging();
					this._DenNgay = value;
					this.SendPropertyChanged("DenNgay");
					this.OnDenNgayChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter checks no length, so text longer than 256 characters is rejected only by the
		/// database at submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiPhatHanh", DbType="NVarChar(256)")]
		public string NguoiPhatHanh
		{
			get
			{
				return this._NguoiPhatHanh;
			}
			set
			{
				if ((this._NguoiPhatHanh != value))
				{
					this.OnNguoiPhatHanhChanging(value);
					this.SendPropertyChanging();
					this._NguoiPhatHanh = value;
					this.SendPropertyChanged("NguoiPhatHanh");
					this.OnNguoiPhatHanhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiDaXem", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiDaXem
		{
			get
			{
				return this._DanhSachNguoiDaXem;
			}
			set
			{
				if ((this._DanhSachNguoiDaXem != value))
				{
					this.OnDanhSachNguoiDaXemChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiDaXem = value;
					this.SendPropertyChanged("DanhSachNguoiDaXem");
					this.OnDanhSachNguoiDaXemChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Int")]
		public System.Nullable<int> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
				// The != on nullable ints is lifted: null to 0 fires both events, while null to
				// null or 0 to 0 fires none.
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
		
		/// <summary>
		/// Bit NOT NULL maps onto a plain bool, so a new object is saved with false unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsNew", DbType="Bit NOT NULL")]
		public bool IsNew
		{
			get
			{
				return this._IsNew;
			}
			set
			{
				if ((this._IsNew != value))
				{
					this.OnIsNewChanging(value);
					this.SendPropertyChanging();
					this._IsNew = value;
					this.SendPropertyChanged("IsNew");
					this.OnIsNewChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SubmitDate", DbType="DateTime")]
		public System.Nullable<DateTime> SubmitDate
		{
			get
			{
				return this._SubmitDate;
			}
			set
			{
				// Nothing shown here fills SubmitDate or LastEdited, so they stay null unless the
				// caller assigns them.
				if ((this._SubmitDate != value))
				{
					this.OnSubmitDateChanging(value);
					this.SendPropertyChanging();
					this._SubmitDate = value;
					this.SendPropertyChanged("SubmitDate");
					this.OnSubmitDateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastEdited", DbType="DateTime")]
		public System.Nullable<DateTime> LastEdited
		{
			get
			{
				return this._LastEdited;
			}
			set
			{
				if ((this._LastEdited != value))
				{
					this.OnLastEditedChanging(value);
					this.SendPropertyChanging();
					this._LastEdited = value;
					this.SendPropertyChanged("LastEdited");
					this.OnLastEditedChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can add work to every change. The null check stops a setter from
		/// throwing when nobody has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this builds new args on each call because they carry the
		/// property name.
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
