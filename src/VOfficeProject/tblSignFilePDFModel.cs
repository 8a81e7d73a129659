/*
 * LINQ to SQL entity for table dbo.tblSignFilePDFModel, keyed by MaDanhBa, with two image path
 * columns and a nullable int flag. Every setter follows one sequence, and only when the new value
 * differs from the stored one: run the partial Changing hook, raise PropertyChanging, store the
 * value, raise PropertyChanged with the property name, then run the partial Changed hook. A data
 * context attached to these events uses them to track edits.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblSignFilePDFModel")]
	public partial class tblSignFilePDFModel : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so listeners learn that something will change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _MaDanhBa;
		
		private string _ImagePath;
		
		private string _ImagePathKyDuyet;
		
		private System.Nullable<int> _isVisible;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Calls to these partial hooks are removed at compile time unless another part of the
		/// class implements them.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnMaDanhBaChanging(string value);
		partial void OnMaDanhBaChanged();
		partial void OnImagePathChanging(string value);
		partial void OnImagePathChanged();
		partial void OnImagePathKyDuyetChanging(string value);
		partial void OnImagePathKyDuyetChanged();
		partial void OnisVisibleChanging(System.Nullable<int> value);
		partial void OnisVisibleChanged();
		#endregion
		
		public tblSignFilePDFModel()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Primary key column declared NOT NULL with CanBeNull=false, so MaDanhBa must be set
		/// before the row is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaDanhBa", DbType="NVarChar(256) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string MaDanhBa
		{
			get
			{
				return this._MaDanhBa;
			}
			set
			{
				// Strings are compared by value, so assigning an equal string raises no events and
				// marks nothing as changed.
				if ((this._MaDanhBa != value))
				{
					this.OnMaDanhBaChanging(value);
					// Runs before the field is written, so a listener sees the old value still in
					// place.
					this.SendPropertyChanging();
					this._MaDanhBa = value;
					this.SendPropertyChanged("MaDanhBa");
					this.OnMaDanhBaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImagePath", DbType="NVarChar(500)")]
		public string ImagePath
		{
			get
			{
				return this._ImagePath;
			}
			set
			{
				if ((this._ImagePath != value))
				{
					this.OnImagePathChanging(value);
					this.SendPropertyChanging();
					this._ImagePath = value;
					this.SendPropertyChanged("ImagePath");
					this.OnImagePathChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImagePathKyDuyet", DbType="NVarChar(500)")]
		public string ImagePathKyDuyet
		{
			get
			{
				return this._ImagePathKyDuyet;
			}
			set
			{
				if ((this._ImagePathKyDuyet != value))
				{
					this.OnImagePathKyDuyetChanging(value);
					this.SendPropertyChanging();
					this._ImagePathKyDuyet = value;
					this.SendPropertyChanged("ImagePathKyDuyet");
					this.OnImagePathKyDuyetChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isVisible", DbType="Int")]
		public System.Nullable<int> isVisible
		{
			get
			{
				return this._isVisible;
			}
			set
			{
				// Nullable comparison: null against 0 counts as a change, while null against null
				// does not.
				if ((this._isVisible != value))
				{
					this.OnisVisibleChanging(value);
					this.SendPropertyChanging();
					this._isVisible = value;
					this.SendPropertyChanged("isVisible");
					this.OnisVisibleChanged();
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
