/*
 * Tests NorvitiaNetwork against a local HTTP server set as every HttpClient's proxy, so each WWW
 * download lands there and its address is recorded. The constructor resets the console, build type
 * and PlayerPrefs before each test, and Load asks for a new message, then steps frames until the
 * download's coroutine can finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	// The local server that HttpClient reaches as its proxy: it answers every address with body, or 404 when body is null.
	static string body;
	static List<string> requests = new List<string>();
	StringWriter output = new StringWriter();

	static NetworkTests()
	{
		new GameObject().AddComponent<NorvitiaNetwork>();
		// Port 0 lets the system choose a free port, which is read and then released for the
		// HttpListener to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://+:" + port + "/");
		server.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context = server.GetContext();
				// The listener loop runs on a pool thread while tests read and clear this list,
				// hence the lock.
				lock (requests)
					requests.Add(context.Request.RawUrl);
				context.Response.StatusCode = body == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
	}

	public NetworkTests()
	{
		// Debug.Log and OpenURL write to Console, so only this test's text collects here.
		Console.SetOut(output);
		NorvitiaNetwork.BuildType = NorvitiaNetwork.BUILD_TYPE.ANDROID;
		PlayerPrefs.SetInt(NorvitiaNetwork.PROMOUSAGE_KEY, 5);
		PlayerPrefs.SetString(NorvitiaNetwork.LASTSHOWN_PROMOUSAGE_KEY, "-1");
		PlayerPrefs.SetString(NorvitiaNetwork.ALREADYSHOWN_KEY, "");
		// Four lines: the Amazon test expects the second and third as the alert's title and
		// message and the fourth as the link.
		body = "Spring\nNew game!\nTry it?\nhttp://promo.example/new\n";
		requests.Clear();
	}

	// Loads the app once and runs a second and a half of frames, three of the game's.
	static void Load()
	{
		NorvitiaNetwork.Instance.CheckForNewMessage();
		for (int i = 0; i < 30; i++)
		{
			// The sleep gives the download thread time to finish, since Coroutine.Due holds a WWW
			// wait until isDone.
			Thread.Sleep(50);
			Engine.Frame(0.1f);
		}
	}

	[Fact]
	public void SixthLoadShowsTheBuildsPromoOnceAnHour()
	{
		NorvitiaNetwork.BuildType = NorvitiaNetwork.BUILD_TYPE.AMAZON;
		// With the count at 4, the first Load requests nothing and the second fetches the Amazon
		// promo address.
		PlayerPrefs.SetInt(NorvitiaNetwork.PROMOUSAGE_KEY, 4);
		Load();
		Assert.Empty(requests);
		Load();
		Assert.Equal(new[] { NorvitiaNetwork.PROMO_URL_AMAZON }, requests);
		NorvitiaNetwork.Instance.OpenPromoURL();
		Assert.Equal("Alert: New game!\nTry it?\n[Yes] [No]\nOpenURL: http://promo.example/new\n", output.ToString());
		requests.Clear();
		// Even with the shown list cleared, a third Load straight after still fetches nothing.
		PlayerPrefs.SetString(NorvitiaNetwork.ALREADYSHOWN_KEY, "");
		Load();
		Assert.Empty(requests);
	}

	[Theory]
	[InlineData("|spring", "Spring\nNew game!\nTry it?\nhttp://promo.example/new\n")]
	[InlineData("", "Spring\nNew game!\nTry it?")]
	[InlineData("", "")]
	[InlineData("", null)]
	public void ShownKeyShortEmptyOrFailedPromoShowsNothing(string alreadyShown, string promo)
	{
		PlayerPrefs.SetString(NorvitiaNetwork.ALREADYSHOWN_KEY, alreadyShown);
		body = promo;
		Load();
		// Each case makes exactly one request yet writes nothing.
		Assert.Single(requests);
		Assert.Equal("", output.ToString());
	}

	[Theory]
	[InlineData(NorvitiaNetwork.BUILD_TYPE.IOS, NorvitiaNetwork.ASKRATE_URL_IOS, NorvitiaNetwork.OUR_RATE_URL_IOS, NorvitiaNetwork.MOREGAMES_URL_IOS, NorvitiaNetwork.PROMO_URL_IOS, false)]
	[InlineData(NorvitiaNetwork.BUILD_TYPE.ANDROID, NorvitiaNetwork.ASKRATE_URL_ANDROID, NorvitiaNetwork.OUR_RATE_URL_ANDROID, NorvitiaNetwork.MOREGAMES_URL_ANDROID, NorvitiaNetwork.PROMO_URL_ANDROID, false)]
	[InlineData(NorvitiaNetwork.BUILD_TYPE.AMAZON, NorvitiaNetwork.ASKRATE_URL_ANDROID, NorvitiaNetwork.OUR_RATE_URL_AMAZON, NorvitiaNetwork.MOREGAMES_URL_AMAZON, NorvitiaNetwork.PROMO_URL_AMAZON, true)]
	[InlineData(NorvitiaNetwork.BUILD_TYPE.SAMSUNG, "", "", "", "", null)]
	public void StoreLinksFollowTheBuildType(NorvitiaNetwork.BUILD_TYPE build, string askRate, string rateReview, string moreGames, string promo, bool? amazon)
	{
		NorvitiaNetwork.BuildType = build;
		PlayerPrefs.SetInt(NorvitiaNetwork.PROMOUSAGE_KEY, 0);
		NorvitiaNetwork network = NorvitiaNetwork.Instance;
		Assert.Equal(new[] { askRate, rateReview, moreGames, promo }, new[] { network.GetUrlAskRate(), network.GetUrlRateReview(), network.GetUrlMoreGames(), network.GetUrlPromoMessageBox() });
		network.OpenFacebook();
		network.OpenRateReview();
		network.OpenMoreGames();
		network.AskRate();
		Load();
		string expected = "OpenURL: " + NorvitiaNetwork.FACEBOOK_URL + "\nOpenURL: " + rateReview + "\nOpenURL: " + moreGames
			+ "\nReview prompt after 6 launches, 0 hours until the first, 0 hours between, isAmazonAppStore " + amazon + ": Enjoying the game?\nPlease rate it!\n";
		// A null amazon marks the SAMSUNG row: it expects empty links, no output and the count
		// left at 0, against 1 for the other builds.
		Assert.Equal(amazon == null ? "" : expected, output.ToString());
		Assert.Equal(amazon == null ? 0 : 1, PlayerPrefs.GetInt(NorvitiaNetwork.PROMOUSAGE_KEY));
	}
}
