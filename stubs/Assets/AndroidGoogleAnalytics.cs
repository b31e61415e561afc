// Stand-in for the Android native plug-in's AndroidGoogleAnalytics: the analytics service is not
// rebuilt; a screen view is printed as "Analytics view: <name>".
public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void SendView(string name)
	{
		System.Console.WriteLine("Analytics view: " + name);
	}
}
