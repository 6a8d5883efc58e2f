using System;

namespace GARRALIA.DataInterchange.Base {

	/// <summary>
	/// A single transferable item.
	/// </summary>
	public abstract class TransferMergeItem : MarshalByRefObject, ITransferMergeItem, IComparable {
		protected string _name;
		protected string _queryName;
		protected string _cpName;
		protected bool _isChangedFromAutoScan;

		public abstract string QualifiedQueryName { get; }
		public abstract IComparable ComparableParent { get; }

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TransferMergeItem(string name, string queryName) {
			// A null name or query name is not checked here; Trim on a null name throws
			// NullReferenceException.
			_name=name.Trim();
			_queryName=queryName;
			// The output name is derived from the trimmed name; setting CPName later marks the
			// item as changed.
			_cpName=CustomConversions.GetCPAllowedName(name.Trim());

		}

		/// <summary>
		/// The item's name.
		/// </summary>
		public virtual string Name {
			get {
				return _name;
			}
		}

		/// <summary>
		/// The item's query name, fully qualified as possible.
		/// </summary>
		public string QueryName {
			get {
				return _queryName;
			}
		}


		/// <summary>
		/// The item's CP name, i.e. the output name.
		/// </summary>
		public virtual string CPName {
			get {
				return _cpName;
			}
			set {
				// The value is trimmed before and after conversion, so surrounding spaces never
				// reach the output name.
				_cpName=CustomConversions.GetCPAllowedName(value.Trim()).Trim();
				_isChangedFromAutoScan=true;
			}
		}
		
		/// <summary>
		/// Indicates the item's transferability, possibly bitwise.
		/// </summary>
		private TransferFlags _transferConfiguration=TransferFlags.ExportAndMerge;


		// Implements ITransferMergeItem.
		public virtual TransferFlags TransferConfiguration {
			get {
				return _transferConfiguration;
			}
			set {
				_transferConfiguration=value;
				_isChangedFromAutoScan=true;
			}
		}
			
		// Implements ITransferMergeItem.
		public string TransferConfigurationString {
			get {
				// Only defined names round-trip; a combined value such as Export|Merge prints as
				// ExportAndMerge because 3 is named.
				return Enum.GetName(typeof(TransferFlags), _transferConfiguration);
			}
			set {
				// Matching is exact and case-sensitive, so "export" is rejected.
				foreach (TransferFlags flag in Enum.GetValues(typeof(TransferFlags))) {
					if (value==Enum.GetName(typeof(TransferFlags), flag)) {
						TransferConfiguration=flag;
						return;
					}
				}
				throw new ArgumentException("Unknown transfer configuration: "+value);
			}
		}
		
		
		/// <summary>
		/// Access/assign the item's transfer configuration signature as an unsigned integer value.
		/// </summary>
		public uint TransferConfigurationUint {
			get {
				return (uint)_transferConfiguration;
			}
			set {
				TransferConfiguration=(TransferFlags)(value);
			}
		}
		
		// Implements ITransferMergeItem.
		public bool Export { 
			get { 
				// Reads the live flags, so a subclass override of TransferConfiguration is
				// honoured.
				return (TransferConfigurationUint & (uint)TransferFlags.Export) == (uint)TransferFlags.Export;
			} 
			set {
				if (value) {
					// Setting goes through TransferConfigurationUint, so even a no-op change marks
					// the item as changed.
					TransferConfigurationUint |= (uint)TransferFlags.Export;
				} else {
					// For example, 3 with Export cleared gives 2 (Merge only).
					TransferConfigurationUint &= ~((uint)TransferFlags.Export);
				}
			} 
		}
		
		// Implements ITransferMergeItem.
		public bool Merge { 
			get { 
				return (TransferConfigurationUint & (uint)TransferFlags.Merge) == (uint)TransferFlags.Merge;
			} 
			set {
				if (value) {
					TransferConfigurationUint |= (uint)TransferFlags.Merge;
				} else {
					TransferConfigurationUint &= ~((uint)TransferFlags.Merge);
				}
			} 
		}
		
		/// <summary>
		/// Indicates if the item's output name or transfer configuration has been changed
		/// since it was scanned.
		/// </summary>
		public virtual bool IsChangedFromAutoScan {
			get {
				return _isChangedFromAutoScan;
			}
		}
		
		#region IComparable Members
		
		public virtual int CompareTo(object obj) {
			if (obj == this) {
				return 0;
			}
			if (!(obj is TransferMergeItem))
				throw new InvalidCastException("Cannot compare items of different types.");
			// Equal names fall back to the parent comparison, so items with the same name under
			// different parents still sort apart.
			int ret=System.Collections.Comparer.Default.Compare(_name, ((TransferMergeItem)obj)._name);
			return (ret==0 ? this.ComparableParent.CompareTo(((TransferMergeItem)obj).ComparableParent) : ret);
		}
		
		#endregion

		/// <summary>
		/// Transfer options of an item.
		/// </summary>
		public enum TransferFlags : uint {
			None = 0u,
			Export = 1u,
			Merge = 2u,
			/// <summary>
			/// ExportAndMerge must stay equal to Export|Merge for the bitwise properties to agree
			/// with it.
			/// </summary>
			ExportAndMerge = 3u,
		}

	} // End of class TransferMergeItem
	
} // End of namespace GARRALIA.DataInterchange.Base
