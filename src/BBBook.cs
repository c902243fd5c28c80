using System.Collections;

/// <summary>
/// A gamebook read from its JSON text: "items" (the item ids), "sections" (each section id's
/// tokens), and the optional image directories "imagesDirectory", "imagesDirectoryLowrez" and
/// "imagesDirectoryHighrez".
/// </summary>
public class BBBook {

	private Hashtable bookTable;

	public BBBook(string json) {
		bookTable = BBJSONParser.JsonDecode(json) as Hashtable;
	}

	public ArrayList allGameIDs() {
		return new ArrayList(bookTable["items"] as ArrayList);
	}

	/// <summary>
	/// The section's tokens, empty when the book has no such section.
	/// </summary>
	public ArrayList sectionTokensWithID(int sectionID) {
		Hashtable sections = bookTable["sections"] as Hashtable;
		ArrayList tokens = sections[sectionID.ToString()] as ArrayList;
		if (tokens == null) {
			return new ArrayList();
		}
		return tokens;
	}

	public string imagesDirectory() {
		return bookTable["imagesDirectory"] as string;
	}

	public string imagesDirectoryLowrez() {
		return bookTable["imagesDirectoryLowrez"] as string;
	}

	public string imagesDirectoryHighrez() {
		return bookTable["imagesDirectoryHighrez"] as string;
	}
}
