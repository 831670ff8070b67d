/*
 * Opens the device's mail client with a prefilled bug report. The subject depends on whether the
 * system language is Japanese, and the body holds blank lines, a caution line, and the device, OS,
 * version and language.
 */
using UnityEngine;

public static class Mailer
{
	const string NEW_LINE_STRING = "\n";
	const string CAUTION_STATEMENT = "---------以下の内容はそのままで---------\n";
	
	public static void OpenMailer()
	{
		string subject = string.Empty;
		
		if( Application.systemLanguage.ToString() == "Japanese" ) {
			subject = "不具合報告：脱出のじかん～呪われた家の古井戸～(" + Application.version + ")";
		}
		else {
			subject = "Defect Report：Escape Time - Cursed house(" + Application.version + ")";
		}
		
		string deviceName = SystemInfo.deviceModel;
		string body = NEW_LINE_STRING + NEW_LINE_STRING + CAUTION_STATEMENT + NEW_LINE_STRING;
		body += "Device   : " + deviceName + NEW_LINE_STRING;
		body += "OS       : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
		body += "Ver      : " + Application.version + NEW_LINE_STRING;
		body += "Language : " + Application.systemLanguage.ToString() + NEW_LINE_STRING;
		
		// Both parts are percent-escaped so newlines and non-ASCII text survive inside the mailto
		// URL.
		body = System.Uri.EscapeDataString(body);
		subject = System.Uri.EscapeDataString(subject);

		Application.OpenURL("mailto:bugreport@escapegame.example?subject=" + subject + "&body=" + body);
	}
}
