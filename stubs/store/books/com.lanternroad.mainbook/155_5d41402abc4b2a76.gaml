{
	"title": "The Lantern Road",
	"version": 155,
	"imagesDirectory": "GAML/mainbookImages/",
	"imagesDirectoryLowrez": "GAML/mainbookImagesLow/",
	"items": ["lantern", "rope", "silver key", "map"],
	"sections": {
		"1": ["You stand at the start of the lantern road.", "Take the rope and go to 2.", "Walk into the dark: go to 3."],
		"2": ["A locked gate blocks the way. A map is pinned to it.", "Go back to 1.", "Climb the gate: go to 4."],
		"3": ["The dark swallows you. Your adventure ends here."],
		"4": ["Beyond the gate the road is lit all the way home."]
	}
}
