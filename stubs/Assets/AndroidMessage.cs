// Stand-in for the Android native plug-in's AndroidMessage (a native message box with an OK
// button): Create prints "Message: <title> - <message>" and returns the message.
public class AndroidMessage
{
	public string title;
	public string message;

	public static AndroidMessage Create(string title, string message)
	{
		AndroidMessage m = new AndroidMessage();
		m.title = title;
		m.message = message;
		System.Console.WriteLine("Message: " + title + " - " + message);
		return m;
	}
}
