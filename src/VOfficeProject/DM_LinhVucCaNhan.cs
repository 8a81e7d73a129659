/*
 * Maps one row of dbo.DM_LinhVucCaNhan for LINQ to SQL: an Id key, a name and a MaDanhBa string.
 * Setters act only on a different value. They call a Changing hook and raise PropertyChanging
 * before the write, then raise PropertyChanged and call a Changed hook after it.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_LinhVucCaNhan")]
	public partial class DM_LinhVucCaNhan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This instance is shared by all objects; its empty name hides which property is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Ten;
		
		private string _MaDanhBa;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenChanging(string value);
		partial void OnTenChanged();
		partial void OnMaDanhBaChanging(string value);
		partial void OnMaDanhBaChanged();
		#endregion
		
		public DM_LinhVucCaNhan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// This primary key is caller-assigned: the database does not generate it, so a new object
		/// stays at 0 until it is set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ten", DbType="NVarChar(255)")]
		public string Ten
		{
			get
			{
				return this._Ten;
			}
			set
			{
				if ((this._Ten != value))
				{
					this.OnTenChanging(value);
					this.SendPropertyChanging();
					this._Ten = value;
					this.SendPropertyChanged("Ten");
					this.OnTenChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the 256-character limit, so longer text is rejected only when
		/// the database writes it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaDanhBa", DbType="NVarChar(256)")]
		public string MaDanhBa
		{
			get
			{
				return this._MaDanhBa;
			}
			set
			{
				if ((this._MaDanhBa != value))
				{
					this.OnMaDanhBaChanging(value);
					this.SendPropertyChanging();
					this._MaDanhBa = value;
					this.SendPropertyChanged("MaDanhBa");
					this.OnMaDanhBaChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The method is virtual and null-checked: with no handler attached nothing happens, and a
		/// derived class may override the notification.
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
