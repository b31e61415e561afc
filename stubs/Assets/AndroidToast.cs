// Stand-in for the Android native plug-in's AndroidToast: a toast is printed as "Toast: <text>".
public static class AndroidToast
{
	public static void ShowToastNotification(string text)
	{
		System.Console.WriteLine("Toast: " + text);
	}

	/// <summary>duration is Android's toast length; printing ignores it.</summary>
	public static void ShowToastNotification(string text, int duration)
	{
		ShowToastNotification(text);
	}
}
