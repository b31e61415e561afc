using UnityEngine;

public class FeatureManager : MonoBehaviour {
	public static bool exceptionFlag = true;
	public static void showMessage(string title, string message){
		AndroidMessage.Create (title, message);
		return;
	}

	/// <summary>
	/// Shows the toast and sends the report for the first exception only: it clears the flag as it
	/// runs.
	/// </summary>
	public static void handleException(string s){
		if(!exceptionFlag)
			return;
		exceptionFlag = false;
		AndroidToast.ShowToastNotification("An exception has been encountered. Please help us resolve it by sending the mail.", 5);
		SendEmail(s);
	}

	/// <summary>
	/// a is 1 for suggestions and 2 for issue reports, whose body carries exception; any other
	/// value opens a mail with an empty subject and body.
	/// </summary>
	public static void SendEmail(int a, string exception = ""){
		string email = "support@games.example";
		string subject = string.Empty;
		string body = string.Empty;
		if(a==1){
			subject = MyEscapeURL("Suggestions for Indian Train Simulator");
			body = MyEscapeURL("Game Version: " + AdScript.version + "\nDevice Model: " + SystemInfo.deviceModel + "\nDevice OS: " + SystemInfo.operatingSystem + "\n\n\n\n\n\n");
		}
		if(a==2){
			subject = MyEscapeURL("Reporting Issue in Indian Train Simulator");
			body = MyEscapeURL("Game Version: " + AdScript.version + "\nDevice Model: " + SystemInfo.deviceModel + "\nDevice OS: " + SystemInfo.operatingSystem
							   + "\nGraphics Device Name: " + SystemInfo.graphicsDeviceName
							   + "\nGraphics Memory Size: " + SystemInfo.graphicsMemorySize
							   + "\nSystem Memory Size: " + SystemInfo.systemMemorySize
							   + "\nProcessor Type: " + SystemInfo.processorType + "\n\n" + exception + "\n\n\n\n\n\n");
		}
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	public static void SendEmail(string s){
		SendEmail(2, s);
	}

	/// <summary>
	/// Spaces are turned into %20 because mail clients show '+' literally in mailto subjects and
	/// bodies.
	/// </summary>
	public static string MyEscapeURL(string url){
		string escaped = WWW.EscapeURL(url);
		escaped = escaped.Replace("+", "%20");
		return escaped;
	}
}
