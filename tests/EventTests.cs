/*
 * Checks the online events that OnlineServiceManager polls from a local EventServer. The tests
 * switch its reply between halloween, veteran, None and an unknown name, or take the server down.
 * Serve finds a free loopback port once and restarts the server with each new reply. Until steps
 * frames until a condition holds and gives back the game seconds it took. After a wait of 1790,
 * 7190 or 110 s, a 1 to 20 s range pins when the next poll comes.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class EventTests {
	static string sPrefix;
	static HttpListener sServer;

	/// <summary>
	/// A listener bound to port 0 gets a free port and is stopped at once, leaving the number for
	/// EventServer. A null reply leaves nothing listening, so the game's request fails.
	/// </summary>
	static string Serve(string reply) {
		if (sPrefix == null) {
			var port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			sPrefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			port.Stop();
		}
		sServer?.Stop();
		sServer = reply == null ? null : EventServer.Start(sPrefix, reply);
		return sPrefix + "giftcode/event";
	}

	// Steps frames until the reply lands, holding them while a request is on its way, so that the
	// network's speed costs the game no time; gives the game seconds it took.
	static float Until(Func<OnlineServiceManager, bool> done) {
		var clock = Stopwatch.StartNew();
		var request = typeof(OnlineServiceManager).GetField("mRequest", BindingFlags.NonPublic | BindingFlags.Instance);
		int frames = 0;
		while (!done(OnlineServiceManager.instance) && clock.ElapsedMilliseconds < 5000) {
			// The private mRequest field is read by reflection; while its WWW is in flight, no
			// frame is stepped.
			if (request.GetValue(OnlineServiceManager.instance) is WWW www && !www.isDone) {
				Thread.Sleep(1);
				continue;
			}
			Engine.Step();
			frames++;
		}
		// After 5 s of real time the loop gives up, and this assert fails the test.
		Assert.True(done(OnlineServiceManager.instance));
		// Frames are counted at 30 a second, so 90 frames give 3 s.
		return frames / 30f;
	}

	// Kills that many enemies: gives how many were no boss, and how many of those Halloween ones.
	static int[] Kill(int kills) {
		int[] n = new int[2];
		for (int i = 0; i < kills; i++) {
			// The 0.3 s wait lets the next enemy stand before it is read, and the 0.6 s after the
			// attack lets it die.
			TestGame.Run("wait 0.3");
			EnemyController enemy = EnemyManager.instance.CurEnemy;
			if (!enemy.IsBoss) {
				n[0]++;
				n[1] += enemy.mIsHalloweenEnemy ? 1 : 0;
			}
			TestGame.Run("call MainCharacter.Attack", "wait 0.6");
		}
		return n;
	}

	[Fact]
	public void HalloweenBringsItsEnemiesTheWitchCandyAndItsDialog() {
		TestGame.StartWith(Serve("halloween"), "Map=10", "MCLevel=2", "GameVersion=1.0.0", TestGame.Strong);
		Until(o => o.IsOnEventHalloween);
		// Forty seconds bring the fairy, which during Halloween is the witch.
		TestGame.Run("wait 40");
		Assert.Equal("witch(Clone)", Engine.FindAll<FairyController>()[0].name);
		int[] n = Kill(200);
		// Integer division keeps the Halloween share between 50% and just under 80%: 120 of 190
		// gives 1200 / 190 = 6.
		Assert.InRange(n[1] * 10 / n[0], 5, 7);
		// Each Halloween kill adds one candy.
		Assert.Equal(n[1].ToString(), TestGame.Text("mCandyTxt"));
		TestGame.Run("click mEventBtn");
		Assert.True(PopupManager.instance.mPopUpHalloween.activeSelf);
		Serve(null);
	}

	[Fact]
	public void EachReplySetsTheNextPollAndAnErrorEndsTheEvents() {
		TestGame.StartWith(Serve("halloween"), "Map=10", "MCLevel=2", "GameVersion=1.0.0", TestGame.Strong);
		Until(o => o.IsOnEventHalloween);
		Serve("veteran");
		TestGame.Run("wait 1790");
		// After a halloween reply the next poll comes 1791 to 1810 s later.
		Assert.InRange(Until(o => o.IsOnEventVeteran), 1, 20);
		Assert.False(OnlineServiceManager.instance.IsOnEventHalloween);
		Assert.Equal(0, Kill(10)[1]);
		TestGame.Run("click mEventBtn");
		Assert.True(PopupManager.instance.mPopUpVeteran.activeSelf);
		Serve("None");
		TestGame.Run("wait 1790");
		Until(o => !o.IsOnEventVeteran);
		Serve("halloween");
		TestGame.Run("wait 7190");
		// After None the next poll comes 7191 to 7210 s later.
		Assert.InRange(Until(o => o.IsOnEventHalloween), 1, 20);
		Serve(null);
		TestGame.Run("wait 1790");
		Until(o => !o.IsOnEventHalloween);
		// A failed request ends the event and hides the event button.
		Assert.False(TestGame.Shown("mEventBtn"));
		Serve("veteran");
		TestGame.Run("wait 110");
		// After a failure the next poll comes 111 to 130 s later; the unknown name christmas does
		// the same.
		Assert.InRange(Until(o => o.IsOnEventVeteran), 1, 20);
		Serve("christmas");
		TestGame.Run("wait 1790");
		Until(o => !o.IsOnEventVeteran);
		Assert.False(TestGame.Shown("mEventBtn"));
		Serve("halloween");
		TestGame.Run("wait 110");
		Assert.InRange(Until(o => o.IsOnEventHalloween), 1, 20);
		Serve(null);
	}
}
