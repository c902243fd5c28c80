/*
 * Holds the token chunks of one book section and rebuilds them either from a given book and ID or
 * from the game controller's current book.
 */
using System.Collections;
using UnityEngine;

public class BBEditableSection : MonoBehaviour {
	public int sectionID;
	public BBBook theBook;
	public ArrayList contentChunks = new ArrayList();
	
	public void reloadSectionContent(BBBook aBook, int anID) {

		contentChunks.Clear();
		sectionID = anID;
		theBook = aBook;
		contentChunks.AddRange(aBook.sectionTokensWithID(sectionID));
	}

	public void reparseContent(Hashtable options) {
		reloadSectionContent(BBGameController.instance.book, sectionID);
	}
}
