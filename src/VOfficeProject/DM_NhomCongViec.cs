/*
 * Maps rows of dbo.DM_NhomCongViec to objects with three LINQ to SQL columns, where Id is an
 * identity key filled by the database. A setter given its current value does nothing. Otherwise it
 * runs the changing hook, PropertyChanging, the assignment, PropertyChanged and the changed hook,
 * in that order.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_NhomCongViec")]
	public partial class DM_NhomCongViec : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _TenNhomCongViec;
		
		private string _MoTa;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenNhomCongViecChanging(string value);
		partial void OnTenNhomCongViecChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		#endregion
		
		public DM_NhomCongViec()
		{
			OnCreated();
		}
		
		/// <summary>
		/// IsDbGenerated keeps _Id out of the insert. AutoSync.OnInsert then reads the generated
		/// value back into _Id after the row is inserted, so a new object holds 0 until then.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenNhomCongViec", DbType="NVarChar(255)")]
		public string TenNhomCongViec
		{
			get
			{
				return this._TenNhomCongViec;
			}
			set
			{
				// String != compares contents, not references. Assigning an equal string from
				// another instance therefore raises no events, while assigning null over a stored
				// name counts as a change.
				if ((this._TenNhomCongViec != value))
				{
					this.OnTenNhomCongViecChanging(value);
					this.SendPropertyChanging();
					this._TenNhomCongViec = value;
					this.SendPropertyChanged("TenNhomCongViec");
					this.OnTenNhomCongViecChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoTa", DbType="NVarChar(500)")]
		public string MoTa
		{
			get
			{
				return this._MoTa;
			}
			set
			{
				if ((this._MoTa != value))
				{
					this.OnMoTaChanging(value);
					this.SendPropertyChanging();
					this._MoTa = value;
					this.SendPropertyChanged("MoTa");
					this.OnMoTaChanged();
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
		/// A new PropertyChangedEventArgs is built on each call so it can carry the property name.
		/// This differs from the shared, empty-named args used for PropertyChanging.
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
