using System.Collections;

/// <summary>
/// The player's character: what it carries.
/// </summary>
public class BBCharacter {

	private Hashtable inventory = new Hashtable();

	public int inventoryItemQuantity(string gameID) {
		return BBSystemHelper.intFromHashObject(inventory[gameID]);
	}

	/// <summary>
	/// A negative count drops items; the quantity never goes below 0.
	/// </summary>
	public void pickupItemWithID(string gameID, int count) {
		int quantity = inventoryItemQuantity(gameID) + count;
		if (quantity < 0) {
			quantity = 0;
		}
		inventory[gameID] = quantity;
	}

	/// <summary>
	/// Posts "BBUpdateStats" so that what shows the character redraws.
	/// </summary>
	public void refreshStats() {
		BBNotificationServer.instance.postNotification("BBUpdateStats");
	}
}
