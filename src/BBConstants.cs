/*
 * Declares enums shared across the program for swipes, link kinds, frame edges, text alignment,
 * language, marketplace, page column and resolution tiers.
 */
using UnityEngine;

public enum SwipeDirection
{
	SwipeUp,
	SwipeDown,
	SwipeLeft,
	SwipeRight
}

public enum BBLinkType
{
	ARROW 	= 0,
	BLOCK 	= 1,	
	SKILL 	= 2,	
	COMBAT 	= 3,	
	TRADE 	= 4,	
	ROLL  	= 5,
	STAT  	= 6,	
	RIDDLE 	= 7,
	ITEM 	= 8,
};

/// <summary>
/// CENTER is 0, then the edges run clockwise from NORTH_WEST at 1 to WEST at 8.
/// </summary>
public enum BBFrameEdge 
{
	CENTER=0,
	NORTH_WEST=1,
	NORTH_CENTER=2,
	NORTH_EAST=3,
	EAST=4,
	SOUTH_EAST=5,
	SOUTH_CENTER=6,
	SOUTH_WEST=7,
	WEST=8,
};

public enum BBTextAlignment{
	CENTER, 
	JUSTIFY, 
	LEFT, 
	RIGHT
}
public enum BBLanguage{
	ENGLISH,
	FRENCH
};

public enum BBMarketplace
{
	IOS,
	GOOGLEPLAY,
	NOOK,
	AMAZON,
	SAMSUNGINDIE
}

public enum BBPageColumn
{
	RIGHT_PAGE,
	LEFT_PAGE
}

public enum OrientationResolution
{
	Low,
	Standard,
	High
}
