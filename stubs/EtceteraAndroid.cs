// Stand-in for the EtceteraAndroid plug-in (an Android phone's web view and mail composer): each
// call writes a line with what it was given.
using System;

public class EtceteraAndroid
{
	public static void showWebView(string url) => Console.WriteLine("EtceteraAndroid.showWebView " + url);

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) => Console.WriteLine($"EtceteraAndroid.showEmailComposer to '{toAddress}' subject '{subject}' html {isHTML}: {text}");
}
