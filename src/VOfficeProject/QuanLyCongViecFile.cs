/*
 * Maps rows of dbo.QuanLyCongViecFile to objects for LINQ to SQL using four columns. Every setter
 * follows the same order of hooks and events as the other mapped classes: skip when the value is
 * equal, run the Changing hook, raise PropertyChanging, store, raise PropertyChanged with the
 * name, then run the Changed hook.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuanLyCongViecFile")]
	public partial class QuanLyCongViecFile : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Name;
		
		private System.Nullable<int> _CongViecFileId;
		
		private string _Path;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnNameChanging(string value);
		partial void OnNameChanged();
		partial void OnCongViecFileIdChanging(System.Nullable<int> value);
		partial void OnCongViecFileIdChanged();
		partial void OnPathChanging(string value);
		partial void OnPathChanged();
		#endregion
		
		public QuanLyCongViecFile()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The primary key is not marked IsDbGenerated, so the Id held by the object (0 unless set)
		/// is the one inserted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(256)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.OnNameChanging(value);
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
					this.OnNameChanged();
				}
			}
		}
		
		/// <summary>
		/// A plain nullable Int column with no AssociationAttribute, so no navigation property
		/// links it to another entity in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CongViecFileId", DbType="Int")]
		public System.Nullable<int> CongViecFileId
		{
			get
			{
				return this._CongViecFileId;
			}
			set
			{
				if ((this._CongViecFileId != value))
				{
					this.OnCongViecFileIdChanging(value);
					this.SendPropertyChanging();
					this._CongViecFileId = value;
					this.SendPropertyChanged("CongViecFileId");
					this.OnCongViecFileIdChanged();
				}
			}
		}
		
		/// <summary>
		/// The column holds up to 300 characters, but the setter checks neither length nor format;
		/// the value is stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Path", DbType="NVarChar(300)")]
		public string Path
		{
			get
			{
				return this._Path;
			}
			set
			{
				if ((this._Path != value))
				{
					this.OnPathChanging(value);
					this.SendPropertyChanging();
					this._Path = value;
					this.SendPropertyChanged("Path");
					this.OnPathChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared empty-name args, so a handler learns only that this object is about to
		/// change, and only when someone is subscribed.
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
