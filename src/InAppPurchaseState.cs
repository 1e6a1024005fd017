using UnityEngine;

/// <summary>
/// Represent a state of a transaction
/// </summary>
public enum InAppPurchaseState {
		/// <summary>
		/// Explicit values fix the numbers; default 0 reads as Purchased.
		/// </summary>
		Purchased = 0,
		Failed = 1,
		Deferred = 2,
		Restored = 3
}
