using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Parse;
using Player;
using UnityEngine;

// A start of the game through the player's scene table and console, on the master data in data/parse and its
// own data folder. The network check's request goes to this machine through the proxy setting: answered when
// online, refused when offline.
public class Play
{
	static readonly int answeringPort = Answer();

	readonly StringWriter screen = new StringWriter();
	readonly GameConsole console;

	public readonly string dataDir;

	public Play(EnumPlatformType platform = EnumPlatformType.Android, string dataDir = null, bool online = true, string scene = "Loading")
	{
		this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
		Engine.persistentDataPath = this.dataDir;
		ParseServer.seedDirectory = null;
		BuildSettings.platformTypeID = platform;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (online ? answeringPort : RefusingPort()));
		console = new GameConsole(screen);
		SceneTable.Start(scene);
		console.Settle();
	}

	/// <summary>Runs the console commands; returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int from = screen.GetStringBuilder().Length;
		foreach (string command in commands)
			console.Execute(command);
		return screen.ToString().Substring(from);
	}

	public string Screen
	{
		get { return screen.ToString(); }
	}

	/// <summary>Runs the test as on a device set to the culture named.</summary>
	internal static void InCulture(string name, Action test)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try
		{
			test();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	static int Answer()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Task.Run(async () => {
			while (true)
			{
				using (TcpClient client = await listener.AcceptTcpClientAsync())
				{
					NetworkStream stream = client.GetStream();
					await stream.ReadAsync(new byte[4096], 0, 4096);
					byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
					await stream.WriteAsync(answer, 0, answer.Length);
				}
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static int RefusingPort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
