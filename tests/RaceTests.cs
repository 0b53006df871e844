/*
 * Plays the game end to end through the scripted input and display helpers of Play, checking scene
 * objects, saved PlayerPrefs and the lines the display produces. Each test starts the game, picks
 * a challenge by index, then advances it with steps such as waits, held keys, taps and placing the
 * cat at track coordinates. Fields on _Main such as challenges and help are set directly to skip
 * earlier progress or to choose which help overlays appear. Tests cover level building and
 * countdown, driving, time trial, races, money hunt, weapons, pause and lost-race results.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// From the start of a race to its results page.
public class RaceTests : Play
{
	[Fact]
	public void RaceStartBuildsTheLevelShowsTheChallengeAndCountsDown()
	{
		// The level is written with CRLF line breaks, so the counts below also show that the
		// builder reads CRLF files.
		File.WriteAllText(Dir + "/levels/level01.txt", Level.Replace("\n", "\r\n"));
		Start();
		Strip(5);
		Tap(108, 80, 172, 180);
		Do("wait 1.5");
		// Enumerating a Transform yields only its direct children, so this counts walls placed
		// straight under LevelBuilder.
		Assert.Equal(5, Obj("LevelBuilder").Cast<Transform>().Count(t => t.name == "Wall"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Boost").Length);
		Assert.Equal(new Vector3(0, 0, -10), GameObject.FindGameObjectsWithTag("Start")[0].transform.position);
		See("\"Time Trial: Complete a single lap under the qualifying time of 00:36\"");
		Do("wait 1");
		See("[Count3]");
		// Holding up during the countdown must not move the cat: x is still at its start value of
		// -1.3 one step later.
		Do("hold up 0.9");
		See("[Count2]");
		Assert.Equal(-1.3f, Cat.transform.position.x, 2);
		Do("wait 1");
		See("[Count1]");
		Do("wait 1");
		See("[CountGo]");
		Do("hold up 1");
		Assert.True(Cat.transform.position.x > -0.8f);
	}

	[Fact]
	public void DrivingAcceleratesSteersBrakesJumpsResetsBoostsAndFalls()
	{
		Start(help: true);
		Challenge(0, 6.3f);
		See("[HelpOverlay04]");
		Assert.Equal(0, Time.timeScale);
		Do("wait 2");
		See("\"Press any key to continue\"");
		Do("key b");
		NotSee("[HelpOverlay04]");
		Assert.Equal(1, Time.timeScale);
		// The saved help string keeps the overlay flags as comma-separated values.
		Assert.StartsWith("0,1,1,1,0,", PlayerPrefs.GetString("help"));
		// Resets every help flag to zero so that no overlay interrupts the driving below; entries
		// 3 and 6 are later set to 1 just before overlays 03 and 06 are expected.
		_Main.help = new int[10];
		Transform cat = Cat.transform;
		Do("hold up 1");
		Assert.True(cat.position.x > -0.8f);
		Do("hold up right 0.5");
		Assert.True(cat.eulerAngles.y > 120);
		Vector3 before = cat.position, facing = cat.forward;
		Do("hold down 2");
		// Holding down for 2 s must move the cat backwards, so its displacement along the heading
		// it had before braking must be below -0.2.
		Assert.True(Vector3.Dot(cat.position - before, facing) < -0.2f);
		Do("wait 0.5", "key space", "wait 0.1");
		Assert.True(cat.position.y > 0.2f);
		// Puts the cat off the track at heading 200, so the return key must reset it onto a track
		// point facing 90 degrees.
		Place(5.5f, -9, 200);
		Do("wait 0.5", "key return");
		Assert.Contains(Track, t => Mathf.Abs(t.x - cat.position.x) + Mathf.Abs(t.z - cat.position.z) < 0.01f);
		Assert.Equal(90, cat.eulerAngles.y, 1);
		Vector3 nip = Obj("Catnip").position;
		Place(nip.x, nip.z);
		Do("wait 0.1");
		// After the cat reaches the catnip, the box at 3,371 is 34 wide; holding z narrows it to
		// 22 and widens the camera field of view past 91 until it settles below 90.5 about 2 s
		// later.
		See("Box 3,371,34,26");
		Do("hold up z 0.5");
		See("Box 3,371,22,26");
		Assert.True(Camera.main.fieldOfView > 91);
		Do("wait 2");
		Assert.True(Camera.main.fieldOfView < 90.5f);
		Along(6, 10);
		Do("hold up 1.8");
		Assert.True(Camera.main.fieldOfView > 91);
		// x = 40 is off the course, so the cat falls, loses one of its 3 lives and is put back on
		// the ground within |x| < 24.
		Place(40, 0);
		Do("wait 1");
		See("\"LOST A LIFE!\\n2 LIVES LEFT.\"");
		Assert.Equal(2, PlayerPrefs.GetInt("catLives0"));
		Assert.True(cat.position.y > -0.1f && Mathf.Abs(cat.position.x) < 24);
		// Heading 270 points against the race direction, so driving on for 2.6 s brings the
		// wrong-way warning.
		Place(16, -10, 270);
		Do("wait 1.5", "hold up 2.6");
		See("\"GOING WRONG WAY!\\nTURN AROUND.\"");
		_Main.help[3] = 1;
		Along(12, 27);
		See("[HelpOverlay03]");
		Do("wait 0.1", "key space");
		NotSee("[HelpOverlay03]");
		_Main.help[6] = 1;
		nip = Obj("Catnip").position;
		// Finds the track point under the catnip so the cat can be placed one point earlier and
		// drive into it.
		int k = System.Array.FindIndex(Track, t => Mathf.Abs(t.x - nip.x) + Mathf.Abs(t.z - nip.z) < 0.01f);
		Along(k - 1, k - 1);
		Do("hold up 3");
		See("[HelpOverlay06]");
		Do("wait 2.1", "key space");
		NotSee("[HelpOverlay06]");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TimeTrialIsWonByALapInsideTheTime()
	{
		Start();
		Challenge(0);
		See("\"LAP: 1/1\"");
		Checkpoints();
		CrossStart();
		Do("wait 3");
		// Only the prefix is matched, so any remaining time from 00:30 to 00:39 passes.
		See("\"TIME LEFT: 00:3");
		See("\"Well done... you've achieved the qualifying time and can now take on the races!\"");
		// The first of the four challenge flags is saved as won.
		Assert.Equal("1,0,0,0", PlayerPrefs.GetString("challenges"));
	}

	[Fact]
	public void RacesRunThreeLapsAgainstFiveCatsAndAreWonInFirstPlace()
	{
		Start();
		// Marks the time trial as won so the race challenge can be played.
		_Main.challenges[0] = 1;
		Challenge(1);
		See("\"LAP: 1/3\"");
		Assert.Equal(5, Last.Count(l => l.Contains("[PosMarker]")));
		Assert.Equal(5, Object.FindObjectsOfType(typeof(OpponentControl)).Length);
		// Two NextLap calls take the cat from lap 1 to lap 3 without driving the first two laps.
		Cat.NextLap();
		Cat.NextLap();
		Do("wait 0.02");
		See("\"LAP: 3/3\"");
		Checkpoints();
		CrossStart();
		Do("wait 3.5");
		See("\"POSITION: 1st\"");
		See("\"Great racing!\"");
		See("\"reverse race\"");
		// Taps the button that the results page labels "reverse race".
		Tap(324, 40, 384, 75);
		Do("wait 2.5");
		See("\"Reverse Race: Beat all 5 opponents over a 3 lap race.\"");
		// The reverse race mirrors the forward start: x = 1.3 facing 270 instead of x = -1.3
		// facing 90.
		Assert.Equal(1.3f, Cat.transform.position.x, 1);
		Assert.Equal(270, Cat.transform.eulerAngles.y, 1);
		Do("wait 5");
		Assert.All(Object.FindObjectsOfType(typeof(OpponentControl)), o => Assert.True(((OpponentControl)o).transform.position.x < 0));
		// Each opponent gets three laps, so they all finish before the cat and it ends 6th.
		foreach (OpponentControl o in Object.FindObjectsOfType(typeof(OpponentControl)))
			for (int lap = 0; lap < 3; lap++) o.NextLap();
		Cat.NextLap();
		Cat.NextLap();
		// Checkpoints are passed in reverse order for the reverse race.
		Checkpoints(3, 2, 1);
		Place(3, -12.5f, 270);
		Do("hold up 2", "wait 3.5");
		See("\"POSITION: 6th\"");
		See("\"Beaten! Use the weapons to gain an advantage in the races.\"");
	}

	[Fact]
	public void MoneyHuntPaysForAllTheIconsOnceADay()
	{
		Start();
		// Runs the hunt twice on the same day; the second win pays nothing, so cash is 180 both
		// times, which is the starting 100 plus $80 from the first round.
		for (int round = 0; round < 2; round++)
		{
			Challenge(3, 3);
			See("\"Money Hunt: Collect 8 money icons under 01:20 to win the cash.\"");
			Do("wait 3");
			See("\"MONEY: 0/8\"");
			foreach (GameObject m in GameObject.FindGameObjectsWithTag("Money"))
			{
				Place(m.transform.position.x, m.transform.position.z);
				Do("wait 0.04");
			}
			See("\"MONEY: 8/8\"");
			Do("wait 3.5");
			See("\"COLLECTED: 8/8\"");
			Assert.True(Shows(round == 0 ? "\"Good hunting! You've earned $80 which you can spend in the clothes store\""
				: "\"Good hunting... but you've already won as much money as you can today!\""));
			Assert.Equal(180, PlayerPrefs.GetInt("cash"));
			Tap(97, 40, 158, 75);
			Do("wait 1.5");
		}
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void WeaponsArePickedUpAndUsedOnTheOtherCats(int kind)
	{
		Start();
		_Main.challenges[0] = 1;
		// weaponTest picks which weapon kind the race spawns, one per InlineData value.
		Get<GameControl>().weaponTest = kind;
		Challenge(1, 5.3f);
		WeaponControl weapon = Get<WeaponControl>();
		Place(weapon.transform.position.x, weapon.transform.position.z);
		Do("wait 0.04");
		// Driving onto the weapon parents it under the cat, so its root becomes the cat.
		Assert.Equal(Cat.transform, weapon.transform.root);
		Transform tv = Obj("Main Camera/WeaponTV");
		Transform rival = Obj(kind == 2 ? "Opp1" : "Opp4");
		// The laser (kind 2) needs the cat beside Opp1 facing 180; the other kinds are fired from
		// 2.5 units behind Opp4 along x.
		if (kind == 2) Place(rival.position.x + 1, -7, 180);
		else Place(rival.position.x - 2.5f, rival.position.z);
		Input.SetKey("x", true);
		Do("wait 0.3");
		if (kind == 2)
		{
			Vector3 spot = Obj("LaserSpot(Clone)").position;
			Assert.Equal(-13.95f, spot.z, 2);
			Do("wait 1");
			// The spot must follow the rival: their distance is measured at the spot's own height,
			// so only horizontal offset counts.
			Assert.True(Vector3.Distance(spot, rival.position + Vector3.up * (spot.y - rival.position.y)) < 1);
			Assert.True(tv.localPosition.y > -1);
			Do("wait 2");
		}
		Input.SetKey("x", false);
		Do("wait 0.6");
		if (kind == 0)
		{
			Assert.NotNull(GameObject.Find("FirecrackerSparks(Clone)"));
			Assert.True(rival.position.y > 0.5f);
			Assert.True(tv.localPosition.y > -1);
		}
		else if (kind == 1)
			Assert.True(Obj("BallProjectile(Clone)").position.x > Cat.transform.position.x + 3);
		else if (kind == 2)
			Assert.Null(GameObject.Find("LaserSpot(Clone)"));
		else
		{
			Do("wait 1");
			Assert.True(Obj("HologramDisc(Clone)").Find("Dog").localScale.x > 0.5f);
		}
		// Unity's == treats a destroyed object as null, so this checks that the weapon was used
		// up.
		Assert.True(weapon == null);
	}

	[Fact]
	public void PauseStopsTheRaceAndOffersContinueOptionsHelpRestartAndMenu()
	{
		Start();
		Challenge(0);
		Do("key escape", "wait 1");
		See("\"Game Paused\"");
		Assert.Equal(0, Time.timeScale);
		// Keeps the clock label line so that later lines can show it is frozen while paused and
		// moving again after continue.
		string clock = Line("Label 7,7");
		Tap(209, 40, 272, 75);
		See("Toggle 200,100,180,30 \"MUSIC\" on");
		Tap(283, 40, 345, 75);
		See("[HelpPage01]");
		Assert.Equal(clock, Line("Label 7,7"));
		Tap(355, 40, 418, 75);
		Do("wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(clock, Line("Label 7,7"));
		// Clicking at 783,388 opens the pause page again during the race.
		Do("click 783 388", "wait 1");
		See("\"Game Paused\"");
		Tap(63, 40, 126, 75);
		Do("wait 3");
		Assert.Equal(1, Time.timeScale);
		See("[Count3]");
		See("\"00:36\"");
		Do("wait 4.5", "key escape", "wait 1");
		Tap(137, 40, 200, 75);
		Do("wait 1.5");
		See("Label 169,370,150,64 \"Ginger\"");
		Assert.Equal(1, Time.timeScale);
		Vector3 at = Cat.transform.position;
		Do("hold up 2", "wait 36");
		// After leaving for the menu, holding up for 2 s and waiting 36 s must not move the cat or
		// cost a life, since no race is running.
		Assert.True(Vector3.Distance(at, Cat.transform.position) < 0.01f);
		See("Label 169,370,150,64 \"Ginger\"");
		Assert.Equal(3, _Main.catLives[0]);
		Challenge(0);
		Do("hold up 1");
		Assert.True(Cat.transform.position.x > -0.8f);
	}

	[Fact]
	public void ResultsOfALostRaceCostALifeAndOfferPlayAgainAndMenu()
	{
		Start();
		// Cuts the qualifying time to 1 s, as the repeated challenge title then shows, so the time
		// trial is lost at once.
		Get<GameHUD>().SetGameTimes(1, 1);
		Challenge(0);
		Do("wait 3");
		See("\"TIME LEFT: 00:00\"");
		See("\"Bad luck... just a bit more speed needed to qualify for the races.\"");
		Assert.Equal(2, PlayerPrefs.GetInt("catLives0"));
		Tap(324, 40, 384, 75);
		Do("wait 2");
		See("\"Time Trial: Complete a single lap under the qualifying time of 00:01\"");
		Do("wait 8");
		Tap(97, 40, 158, 75);
		Do("wait 1.5");
		See("Label 169,370,150,64 \"Ginger\"");
		// The replay was also lost, so a second life is gone: 3, then 2, then 1.
		Assert.Equal(1, PlayerPrefs.GetInt("catLives0"));
	}
}
