/*
 * Maps one row of dbo.VanBanDi_TraLoi_Link for LINQ to SQL: a pair of long keys, each also held as
 * a reference to a VanBanDen_garlero or VanBanDi_garlero entity. Each scalar setter runs its
 * Changing hook, raises PropertyChanging, stores the value, raises PropertyChanged and then runs
 * its Changed hook, always in that order. The two association setters keep each key, its reference
 * and the other side's VanBanDi_TraLoi_Links collection in step. Once a reference is loaded or
 * assigned, the key can only change through the reference.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanDi_TraLoi_Link")]
	public partial class VanBanDi_TraLoi_Link : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, so every changing event reports no
		/// particular property and no new args object is made per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _DenId;
		
		private long _DiId;
		
		/// <summary>
		/// Holds the VanBanDen_garlero row matched through DenId. HasLoadedOrAssignedValue stays
		/// false until LINQ to SQL loads it or the setter below assigns it.
		/// </summary>
		private EntityRef<VanBanDen_garlero> _VanBanDen_garlero;
		
		private EntityRef<VanBanDi_garlero> _VanBanDi_garlero;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnDenIdChanging(long value);
		partial void OnDenIdChanged();
		partial void OnDiIdChanging(long value);
		partial void OnDiIdChanged();
		#endregion
		
		/// <summary>
		/// Both references start empty and unassigned, so DenId and DiId can be set directly until
		/// a reference is filled. OnCreated runs last so that an implementation sees that state.
		/// </summary>
		public VanBanDi_TraLoi_Link()
		{
			this._VanBanDen_garlero = default(EntityRef<VanBanDen_garlero>);
			this._VanBanDi_garlero = default(EntityRef<VanBanDi_garlero>);
			OnCreated();
		}
		
		/// <summary>
		/// DenId and DiId together form the primary key, so one pair of values can appear in only
		/// one row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DenId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long DenId
		{
			get
			{
				return this._DenId;
			}
			set
			{
				// Setting the value it already holds raises no events and skips the reference
				// check.
				if ((this._DenId != value))
				{
					// After the reference is filled, a changed DenId would no longer match its Id.
					// The setter throws before any hook or event runs, so the object stays
					// unchanged.
					if (this._VanBanDen_garlero.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// The hook runs before the changing event, so an implementation can still
					// throw while listeners have heard nothing. LINQ to SQL records original
					// values on that event.
					this.OnDenIdChanging(value);
					this.SendPropertyChanging();
					this._DenId = value;
					this.SendPropertyChanged("DenId");
					this.OnDenIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long DiId
		{
			get
			{
				return this._DiId;
			}
			set
			{
				if ((this._DiId != value))
				{
					if (this._VanBanDi_garlero.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnDiIdChanging(value);
					this.SendPropertyChanging();
					this._DiId = value;
					this.SendPropertyChanged("DiId");
					this.OnDiIdChanged();
				}
			}
		}
		
		/// <summary>
		/// ThisKey DenId joins to Id on VanBanDen_garlero, and IsForeignKey marks this row as the
		/// dependent side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VanBanDen_garlero_VanBanDi_TraLoi_Link", Storage="_VanBanDen_garlero", ThisKey="DenId", OtherKey="Id", IsForeignKey=true)]
		public VanBanDen_garlero VanBanDen_garlero
		{
			get
			{
				return this._VanBanDen_garlero.Entity;
			}
			set
			{
				VanBanDen_garlero previousValue = this._VanBanDen_garlero.Entity;
				// The block also runs when the value is the same but the reference was never
				// filled. Assigning null to a fresh object therefore still marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._VanBanDen_garlero.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so any callback from the old
						// parent's collection sees this row as already detached.
						this._VanBanDen_garlero.Entity = null;
						previousValue.VanBanDi_TraLoi_Links.Remove(this);
					}
					this._VanBanDen_garlero.Entity = value;
					if ((value != null))
					{
						value.VanBanDi_TraLoi_Links.Add(this);
						// The key is written to the field, not through DenId, which avoids the
						// throw above and raises no DenId events. For example, a value whose Id is
						// 42 leaves DenId at 42.
						this._DenId = value.Id;
					}
					else
					{
						// Assigning null sets DenId to 0, not to an empty value, because the
						// column is NOT NULL.
						this._DenId = default(long);
					}
					this.SendPropertyChanged("VanBanDen_garlero");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VanBanDi_garlero_VanBanDi_TraLoi_Link", Storage="_VanBanDi_garlero", ThisKey="DiId", OtherKey="Id", IsForeignKey=true)]
		public VanBanDi_garlero VanBanDi_garlero
		{
			get
			{
				return this._VanBanDi_garlero.Entity;
			}
			set
			{
				VanBanDi_garlero previousValue = this._VanBanDi_garlero.Entity;
				if (((previousValue != value) 
							|| (this._VanBanDi_garlero.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VanBanDi_garlero.Entity = null;
						previousValue.VanBanDi_TraLoi_Links.Remove(this);
					}
					this._VanBanDi_garlero.Entity = value;
					if ((value != null))
					{
						value.VanBanDi_TraLoi_Links.Add(this);
						// This mirrors the DenId case. For example, a value with Id 7 sets DiId to
						// 7 and raises only the VanBanDi_garlero changed event.
						this._DiId = value.Id;
					}
					else
					{
						this._DiId = default(long);
					}
					this.SendPropertyChanged("VanBanDi_garlero");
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
		/// A new args object is built for each call because, unlike the changing event, it carries
		/// the property name.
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
