/*
 * Maps rows of dbo.DM_Quy to objects with an identity key Id and two string columns. Setters skip
 * unchanged values. Otherwise they run hook, PropertyChanging, write, PropertyChanged and hook, in
 * that order.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_Quy")]
	public partial class DM_Quy : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaQuy;
		
		private string _TenQuy;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaQuyChanging(string value);
		partial void OnMaQuyChanged();
		partial void OnTenQuyChanging(string value);
		partial void OnTenQuyChanged();
		#endregion
		
		public DM_Quy()
		{
			OnCreated();
		}
		
		/// <summary>
		/// The database generates Id, so inserts leave _Id out. AutoSync.OnInsert copies the new
		/// key back into _Id afterwards, and before that a new object shows 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaQuy", DbType="NVarChar(50)")]
		public string MaQuy
		{
			get
			{
				return this._MaQuy;
			}
			set
			{
				// String != compares text, not instances. Setting MaQuy to an equal string is a
				// no-op, while replacing text with null fires the full sequence.
				if ((this._MaQuy != value))
				{
					this.OnMaQuyChanging(value);
					this.SendPropertyChanging();
					this._MaQuy = value;
					this.SendPropertyChanged("MaQuy");
					this.OnMaQuyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenQuy", DbType="NVarChar(255)")]
		public string TenQuy
		{
			get
			{
				return this._TenQuy;
			}
			set
			{
				if ((this._TenQuy != value))
				{
					this.OnTenQuyChanging(value);
					this.SendPropertyChanging();
					this._TenQuy = value;
					this.SendPropertyChanged("TenQuy");
					this.OnTenQuyChanged();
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
		/// Fires after the assignment with the property name, for example "TenQuy", so handlers
		/// read the updated value. A null check skips it when there are no subscribers.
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
