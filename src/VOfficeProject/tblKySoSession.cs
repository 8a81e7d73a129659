/*
 * Maps dbo.tblKySoSession for LINQ to SQL as a row keyed by the string SessionID, with an optional
 * FileId, LoaiVB, SignStatus and EndTime. Each setter checks for an actual difference first. Only
 * then does it run the Changing hook, raise PropertyChanging with an empty name, store the value,
 * raise PropertyChanged with the property name and run the Changed hook. No setter checks values
 * against any range or against each other, so any combination of the nullable fields can be
 * stored.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblKySoSession")]
	public partial class tblKySoSession : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// The changing event carries this empty name, so a listener cannot tell which of the five
		/// properties is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The key starts as null and has to be set to a string of at most 50 characters before
		/// insert.
		/// </summary>
		private string _SessionID;
		
		/// <summary>
		/// A nullable BigInt with no association attached, so nothing confirms that the value
		/// matches an existing row.
		/// </summary>
		private System.Nullable<long> _FileId;
		
		/// <summary>
		/// Both LoaiVB and SignStatus are nullable ints stored as given. Null and 0 are different
		/// values and count as a change between them.
		/// </summary>
		private System.Nullable<int> _LoaiVB;
		
		private System.Nullable<int> _SignStatus;
		
		private System.Nullable<DateTime> _EndTime;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnSessionIDChanging(string value);
		partial void OnSessionIDChanged();
		partial void OnFileIdChanging(System.Nullable<long> value);
		partial void OnFileIdChanged();
		partial void OnLoaiVBChanging(System.Nullable<int> value);
		partial void OnLoaiVBChanged();
		partial void OnSignStatusChanging(System.Nullable<int> value);
		partial void OnSignStatusChanged();
		partial void OnEndTimeChanging(System.Nullable<DateTime> value);
		partial void OnEndTimeChanged();
		#endregion
		
		/// <summary>
		/// Every property starts at its default: a null key and null nullable values.
		/// </summary>
		public tblKySoSession()
		{
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SessionID", DbType="NVarChar(50) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				// Ordinal comparison, so IDs that differ only in case count as different keys.
				if ((this._SessionID != value))
				{
					this.OnSessionIDChanging(value);
					this.SendPropertyChanging();
					this._SessionID = value;
					this.SendPropertyChanged("SessionID");
					this.OnSessionIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileId", DbType="BigInt")]
		public System.Nullable<long> FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.OnFileIdChanging(value);
					this.SendPropertyChanging();
					this._FileId = value;
					this.SendPropertyChanged("FileId");
					this.OnFileIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVB", DbType="Int")]
		public System.Nullable<int> LoaiVB
		{
			get
			{
				return this._LoaiVB;
			}
			set
			{
				if ((this._LoaiVB != value))
				{
					this.OnLoaiVBChanging(value);
					this.SendPropertyChanging();
					this._LoaiVB = value;
					this.SendPropertyChanged("LoaiVB");
					this.OnLoaiVBChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignStatus", DbType="Int")]
		public System.Nullable<int> SignStatus
		{
			get
			{
				return this._SignStatus;
			}
			set
			{
				// A move from null to a number, or between two numbers, raises both events.
				// Re-setting the same number does not.
				if ((this._SignStatus != value))
				{
					this.OnSignStatusChanging(value);
					this.SendPropertyChanging();
					this._SignStatus = value;
					this.SendPropertyChanged("SignStatus");
					this.OnSignStatusChanged();
				}
			}
		}
		
		/// <summary>
		/// A DateTime column that allows NULL. A new session starts with no EndTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndTime", DbType="DateTime")]
		public System.Nullable<DateTime> EndTime
		{
			get
			{
				return this._EndTime;
			}
			set
			{
				// DateTime equality compares ticks only, so a value that differs only in its Kind
				// counts as unchanged and raises no events.
				if ((this._EndTime != value))
				{
					this.OnEndTimeChanging(value);
					this.SendPropertyChanging();
					this._EndTime = value;
					this.SendPropertyChanged("EndTime");
					this.OnEndTimeChanged();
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
