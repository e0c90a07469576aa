// Stand-in for the VPrizes SDK, the client of a prize and tournament server that can't be had here.
// The game's variables, as the server would hold them, come from the key=value file that the
// environment variable VPRIZES_VARS names; without it, Init fails as when the server can't be
// reached. It shows no window and has no tournament.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public enum VPrizesPlatform { GooglePlay, AmazonStore, Samsung, Amazon = AmazonStore }

public class VPrizes
{
	public static VPrizesPlatform currentStore;

	public static event Action initSucceedEvent, initFailedEvent, playTournamentEvent, noTournamentAvailableEvent, dontPlayTournamentEvent;

	public static event Action<string, double> creditBalanceSucceedEvent, debitBalanceSucceedEvent;

	static Dictionary<string, string> vars;

	public static void SetPlatform(VPrizesPlatform store)
	{
		currentStore = store;
		Console.WriteLine("VPrizes.SetPlatform " + store);
	}

	public static void SetBundleVersion(string version) => Console.WriteLine("VPrizes.SetBundleVersion " + version);

	public static void SetPushNotificationId(string id) => Console.WriteLine("VPrizes.SetPushNotificationId " + id);

	public static void Init(string gameKey, string secretKey, VPrizesPlatform store)
	{
		Console.WriteLine($"VPrizes.Init {gameKey} {secretKey} {store}");
		string path = Environment.GetEnvironmentVariable("VPRIZES_VARS");
		vars = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim()) : null;
		if (vars != null) initSucceedEvent?.Invoke();
		else initFailedEvent?.Invoke();
	}

	public static string GetVar(string name) => vars != null && vars.TryGetValue(name, out string value) ? value : string.Empty;

	public static bool IsInitialized() => vars != null;

	public static void ShowTournament() => noTournamentAvailableEvent?.Invoke();

	public static bool ShowingWindow() => false;
}
