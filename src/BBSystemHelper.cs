using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class BBSystemHelper : MonoBehaviour
{
	static public void log (string message)
	{
	}
	/// <summary>
	/// Returns true as soon as any space-separated token starting with a digit has a major number
	/// above systemVersion. "iPhone OS 7.1" gives true for 6 and false for 7.
	/// </summary>
	static public bool systemIsHigherThan(int systemVersion)
	{
		string[] os;
		os = SystemInfo.operatingSystem.Split(" "[0]);
		
		for (int i = 0; i<os.Length; i++) {
			if (char.IsDigit(os[i],0)){				
				string[] iosver = os[i].Split("."[0]);
				int iosmaj = int.Parse(iosver[0]);
				if (iosmaj > systemVersion) {
					return true;	
				}	
			}
		}		
		
		return false;
	}
	
	static public void copyFile(string source, string destination)
	{
		// File.Copy without overwrite throws if the destination exists.
		if (System.IO.File.Exists(destination)) {
			System.IO.File.Delete(destination);
		}
		System.IO.File.Copy(source, destination);
	}
	
	/// <summary>
	/// These are URLs for WWW, not file paths. On Android the files live inside the package, hence
	/// the jar: form.
	/// </summary>
	static public string streamingAssetsDirectory()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return "file://"+Application.dataPath+"/Raw/";
		}
		else if (Application.platform == RuntimePlatform.Android){
        	return "jar:file://" + Application.dataPath + "!/assets/";
		}
		else {
			return "file://"+Application.dataPath+"/StreamingAssets/";
		}
	}
	
	static public string documentsDirectory()
	{
		return Application.persistentDataPath+"/";
	}
	
	static public bool saveStringToFile(string data, string filepath)
	{
		// write to a temporary file first
		// when we are sure the write was successful 
		// we put the new file in it's place
		// this is a sort of atomic-file-save
		bool appendData = false;
		 
		return writeStringToFile(filepath, data, appendData);
	}
	
	/// <summary>
	/// The data goes to one shared temp file, which then replaces filePath. With append, the temp
	/// file starts as a copy of filePath. A failed write leaves the old file in place. Any
	/// exception is logged and returns false.
	/// </summary>
	static public bool writeStringToFile(string filePath, string data, bool append)
	{
		try {
			// write to temporary file in the documents dir
			string tempFilePath = documentsDirectory()+"temporaryAtomicSaveFile";			
			bool keepOld = append && System.IO.File.Exists(filePath);
			if (keepOld) {
				System.IO.File.Copy(filePath, tempFilePath, true);
			}
			StreamWriter writer = new StreamWriter(tempFilePath, keepOld);		
			
			// write the whole file to a temporary file
			writer.Write(data);
			writer.Close();

			// delete the old file if it exists 
		    if (System.IO.File.Exists(filePath)){
		    	System.IO.File.Delete(filePath);
		    }
			
			// move the temp file to the destination file
			System.IO.File.Move(tempFilePath, filePath);
			
			// we did it!
			return true;
			
		}
		catch(System.Exception ex) {
			Debug.Log("Error: writeStringToFile "+ex);
			return false;
		}
	}
	
	/// <summary>
	/// Returns null both for an empty file and for a read error, so callers cannot tell them apart.
	/// </summary>
	static public string stringWithContentsOfFile(string filePath)
	{
		try {
			StreamReader sr = new StreamReader(filePath);		
			
			string theData = sr.ReadToEnd();
			sr.Close();
			
			if (theData.Length == 0) {
				return null;	
			}
			else {
				return theData;
			}
		}
		catch(System.Exception ex) {
			Debug.Log("Error: stringWithContentsOfFile "+ex);
			return null;
		}
		
	}
	static public void debugList(List<string> theList)
	{
		if (theList == null) {
			Debug.Log("NULL List");
			return;	
		}
		
		int i = 0;
		foreach (string item in theList) {					
			Debug.Log("index:"+i+" "+item);
			i++;
		}		
	}
	static public void debugArray(System.Collections.ArrayList theList)
	{
		if (theList == null) {
			Debug.Log("NULL List");
			return;	
		}
		
		int i = 0;
		foreach (object item in theList) {					
			Debug.Log("index:"+i+" "+item);
			i++;
		}		
	}
	static public void debugHashtable(System.Collections.Hashtable theTable)
	{
		if (theTable == null) {
			Debug.Log("NULL Table");
			return;	
		}
		
		int i = 0;
		// Keys must be strings or the cast throws. Nested tables are printed without their key.
		foreach (string item in theTable.Keys) {					
			if (theTable[item].GetType() == typeof(Hashtable)) {
				debugHashtable((Hashtable)theTable[item]);
			}
			else {
				Debug.Log("'"+item+"' -> '" + theTable[item]+"'");
			}
			i++;
		}		
	}
	
	/// <summary>
	/// null gives 0. A double is truncated toward zero (3.9 to 3, -3.9 to -3). Anything else is
	/// parsed from ToString and throws if it is not an integer.
	/// </summary>
	static public int intFromHashObject(object unknownType)
	{
		if (unknownType == null) return 0;
		
		if (unknownType.GetType() == typeof(int)) {
			return (int)unknownType;	
		} 
		else if (unknownType.GetType() == typeof(double)) {
			double d = (double)unknownType;
			return (int)d;
		} 
		else {
			return int.Parse(unknownType.ToString());	
		}
	}
	
	static public float floatFromHashObject(object unknownType)
	{
		
		if (unknownType == null) return 0.0f;
		
		if (unknownType.GetType() == typeof(int)) {
			return (int)unknownType;	
		} 
		else if (unknownType.GetType() == typeof(double)) {
			double fl = (double)unknownType;
			return (float)fl;
		} 
		else {
			return float.Parse(unknownType.ToString());	
		}
	}
	
	static public bool boolFromHashObject(object unknownType)
	{		
		// Only the exact string "YES" is true.
		if (unknownType.ToString() == "YES"){
			return true;
		}	
		else {
			return false;
		}
	}
	
	/// <summary>
	/// "a.b.png" gives "a.b". A dot in a directory is no extension: "dir.v/file" stays as it is.
	/// </summary>
	public static string stringByRemovingPathExtension(string raw)
	{
		int i = raw.LastIndexOf(".");			
		if (i < 0 || i < raw.LastIndexOf("/")) {
			return raw;					
		}
		return raw.Substring(0, i);
	}
	
	/// <summary>
	/// orthographicSize is half the view height in world units, so o/(height/2) is world units per
	/// pixel. Size 5 at 1024x768 gives 5/384*1024 ≈ 13.3.
	/// </summary>
	public static float worldScreenWidth(Camera cam)
	{
		float o = cam.orthographicSize;
		float screenHeight = Screen.height;
		screenHeight /= 2;
		
		float worldUnitsPerPixel = o/screenHeight;
		
		float actualScreenWidth = Screen.width;
		actualScreenWidth *= worldUnitsPerPixel;
		
		return actualScreenWidth;
	}
}
