namespace ChartboostSDK {

/// <summary>
/// Ignore is first, so it is 0 and the default.
/// </summary>
public enum CBStatusBarBehavior {
	
	//does not hide or show the bar - just ignore it!
	Ignore,
	
	//shows/hides the bar along with the native title and buttons
	RespectButtons,
	
	//hides/shows the bar independent of the native title and buttons
	Respect
}
}
