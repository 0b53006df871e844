/*
 * Checks the rules behind menus, races and saves by playing short scripted sequences through the
 * Play helpers and asserting on display lines, the log, scene objects and PlayerPrefs. Three
 * private helpers bundle common sequences: losing a time trial with a given life count, finishing
 * a race from its last lap, and collecting every money icon. Theories run one case with a flag on
 * and one with it off, such as whether the team is full or the cat wears a puffer jacket. Some
 * tests call Engine.Reset and start again to play a second setup within one test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

// The rules the game's menus, races and saves rest on.
public class RuleTests : Play
{
	/// <summary>
	/// Sets the first cat's lives and cuts the qualifying time to 1 s, so the time trial runs out
	/// and costs a life.
	/// </summary>
	void Lose(int lives)
	{
		Get<GameHUD>().SetGameTimes(1, 1);
		_Main.catLives[0] = lives;
		Challenge(0);
		Do("wait 3");
	}

	/// <summary>
	/// Two NextLap calls reach lap 3 of 3, then one lap of checkpoints and the start pad finishes
	/// the race.
	/// </summary>
	void WinLastLap()
	{
		Cat.NextLap();
		Cat.NextLap();
		Checkpoints();
		CrossStart();
		Do("wait 3.5");
	}

	void HuntAll()
	{
		Challenge(3);
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("Money"))
		{
			Place(m.transform.position.x, m.transform.position.z);
			Do("wait 0.04");
		}
		Do("wait 3.5");
	}

	[Fact]
	public void CheckpointsCountInOrderAndASkippedOnePutsTheCatBack()
	{
		Start();
		Challenge(0);
		Along(0, 11);
		// Passing checkpoint 3 without the earlier ones is logged as skipped track, and the cat is
		// put back on track point 8 or 9.
		Checkpoints(3);
		Assert.Contains("log -------- skipped track ---------", Log);
		Assert.Contains(Track.Skip(8).Take(2), t => Mathf.Abs(t.x - Cat.transform.position.x) + Mathf.Abs(t.z - Cat.transform.position.z) < 0.05f);
		Along(8, 43);
		CrossStart();
		Do("wait 3");
		See("\"Well done... you've achieved the qualifying time and can now take on the races!\"");
	}

	[Fact]
	public void LapsCountOnTheStartPadOnlyAfterEveryCheckpointBothWays()
	{
		Start();
		_Main.challenges[0] = 1;
		Challenge(1);
		// Crossing the pad at the start gives lap 1; after a full loop it gives lap 2, and an
		// immediate second crossing with no checkpoints in between still shows 2.
		CrossStart();
		See("\"LAP: 1/3\"");
		Along(1, 43);
		CrossStart();
		See("\"LAP: 2/3\"");
		CrossStart();
		See("\"LAP: 2/3\"");
		Engine.Reset();
		Start();
		_Main.challenges[0] = 1;
		Challenge(2);
		// In the reverse race (challenge 2) the loop is driven from point 43 down to 1 before the
		// pad counts the lap.
		Along(43, 1);
		Place(3, -10, 270);
		Do("hold up 2");
		See("\"LAP: 2/3\"");
	}

	[Fact]
	public void TimeTrialClockCountsDownTheQualifyingTimeFromTheStart()
	{
		Start();
		Challenge(0, 3);
		See("Label 7,7,100,100 \"00:36\"");
		Do("wait 2");
		// The clock stays at 00:36 during the countdown, shows 00:25 after another 10.6 s, and
		// stops at 00:00 before the loss is shown.
		See("Label 7,7,100,100 \"00:36\"");
		Do("wait 10.6");
		See("Label 7,7,100,100 \"00:25\"");
		Do("wait 26");
		See("Label 7,7,100,100 \"00:00\"");
		Do("wait 3");
		See("\"TIME LEFT: 00:00\"");
		See("\"Bad luck... just a bit more speed needed to qualify for the races.\"");
	}

	[Fact]
	public void RacePositionsFollowTrackProgressAndCatsFinishedFirst()
	{
		Start();
		_Main.challenges[0] = 1;
		Challenge(1);
		Do("wait 3");
		See("Label 750,7,100,100 \"6th\"");
		Along(0, 30);
		See("Label 750,7,100,100 \"1st\"");
		// Opp3 is given two laps and placed on the start pad, so it finishes before the cat, and a
		// cat that has finished ranks ahead even though the player led on track.
		var rival = C<OpponentControl>(Obj("Opp3").gameObject);
		rival.NextLap();
		rival.NextLap();
		rival.NextTrackpoint(7);
		rival.transform.position = new Vector3(0, 0.05f, -10);
		Cat.NextLap();
		Cat.NextLap();
		Along(31, 43);
		CrossStart();
		Do("wait 3.5");
		See("\"POSITION: 2nd\"");
		See("\"Beaten! Use the weapons to gain an advantage in the races.\"");
	}

	[Fact]
	public void MoneyIconsCountOnceAndVanish()
	{
		Start();
		// Shortens the game times so that the hunt ends within the 6 s wait below.
		Get<GameHUD>().SetGameTimes(30, 3);
		Challenge(3, 5.3f);
		GameObject icon = GameObject.FindGameObjectsWithTag("Money")[0];
		Vector3 at = icon.transform.position;
		Place(at.x, at.z);
		Do("wait 0.1");
		See("\"MONEY: 1/8\"");
		Assert.False(icon.active);
		Place(at.x + 3, at.z);
		Do("wait 0.1");
		Place(at.x, at.z);
		Do("wait 0.1");
		See("\"MONEY: 1/8\"");
		// FindGameObjectsWithTag returns only active objects, so 7 shows that the picked icon
		// stays inactive and does not count twice.
		Assert.Equal(7, GameObject.FindGameObjectsWithTag("Money").Length);
		Do("wait 6");
		See("\"COLLECTED: 1/8\"");
		See("\"Unlucky! Just a few more money icons to find out there.\"");
		Assert.Equal(100, _Main.cash);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AWeaponGoesToTheCatThatReachesItAndClothesGiveImmunity(bool pufferJacket)
	{
		Start();
		_Main.challenges[0] = 1;
		// Putting value 5 in skin slot 1 gives the puffer jacket, which should make the cat
		// immune.
		if (pufferJacket) ((Array)_Main.catSkins[0])[1] = 5;
		Get<GameControl>().weaponTest = 0;
		Challenge(1, 5.3f);
		WeaponControl weapon = Get<WeaponControl>();
		Transform rival = Obj("Opp5");
		rival.position = weapon.transform.position;
		Do("wait 0.04");
		Assert.Equal(rival, weapon.transform.root);
		Place(rival.position.x, rival.position.z - 1.5f);
		Do("wait 0.1");
		// Without immunity the rival's weapon lifts the cat above y 0.25; the log lists immunity
		// per cat as 1,0,0,0 or 0,0,0,0.
		Assert.Equal(!pufferJacket, Cat.transform.position.y > 0.25f);
		Assert.Contains(Log, l => l.EndsWith("weaponImmunity: " + (pufferJacket ? "1" : "0") + ",0,0,0"));
	}

	[Fact]
	public void AnAICatThrowsItsBallAtThePlayerNotToItself()
	{
		Start();
		_Main.challenges[0] = 1;
		Get<GameControl>().weaponTest = 1;
		Challenge(1, 5.3f);
		Transform rival = Obj("Opp5");
		rival.position = Get<WeaponControl>().transform.position;
		Do("wait 0.04");
		// The point 4 units ahead of the rival is where the player waits, so the ball must leave
		// the rival and end nearer to that point.
		Vector3 aim = rival.position + rival.forward * 4;
		Place(aim.x, aim.z);
		Do("wait 0.3");
		Transform ball = Obj("BallProjectile(Clone)");
		Assert.NotEqual(rival.name, ball.root.name);
		Assert.True(Vector3.Distance(ball.position, aim) < Vector3.Distance(rival.position, aim));
	}

	[Fact]
	public void AnAICatSteersTheShortWayAcrossNorth()
	{
		Start();
		_Main.challenges[0] = 1;
		Challenge(1);
		Do("wait 1");
		var rival = C<OpponentControl>(Obj("Opp3").gameObject);
		// Heading 358 with the next target across north checks that turning from 358 toward a
		// small heading goes the short way, keeping GetBank below 1.
		rival.SetPosition(new Vector3(19, 0, -10), Quaternion.Euler(0, 358, 0));
		rival.NextTrackpoint(10);
		Do("wait 0.1");
		Assert.True(rival.GetBank() < 1, "bank " + rival.GetBank());
	}

	[Fact]
	public void ResultsOfferTheNextUnbeatenChallengeAndRacesUnlock()
	{
		Start();
		Challenge(0);
		Checkpoints();
		CrossStart();
		Do("wait 3");
		See("Label 350,350,480,64 \"forward race\"");
		Tap(324, 40, 384, 75);
		Do("wait 2.5");
		See("\"Race: Beat all 5 opponents over a 3 lap race.\"");
		Do("wait 3");
		WinLastLap();
		See("Label 350,350,480,64 \"reverse race\"");
		Tap(97, 40, 158, 75);
		Do("wait 1.5");
		Strip(5);
		NotSee("[Padlock]");
		// Ticks appear on the two won challenge tiles but not on the third.
		See("Label 216,245,32,32 [Tick]");
		See("Label 329,245,32,32 [Tick]");
		NotSee("Label 442,245,32,32 [Tick]");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ACatOutOfLivesLeavesTheTeamAndTheLastOneIsReborn(bool onlyCat)
	{
		Save("testDay", 3);
		Start();
		// FillUser fills the team, so losing the last life removes the cat; with only one cat, a
		// new cat (id 6) is given instead.
		if (!onlyCat) Get<_Main>().FillUser();
		Lose(1);
		See("\"CAT LOST\"");
		See(onlyCat ? "\"Bad luck. You lost your only cat so you've been given a new one!\"" : "\"Bad luck! This cat is out of lives, and off your team!\"");
		Tap(324, 40, 384, 75);
		Do("wait 1.5");
		See("Label 110,267,120,64 \"" + (onlyCat ? "Bruiser" : "") + "\"");
		See("Label 231,267,120,64 \"" + (onlyCat ? "" : "Tabby") + "\"");
		// Slot 0 holds -1 once its cat leaves the team.
		Assert.Equal(onlyCat ? 6 : -1, PlayerPrefs.GetInt("cat0"));
		See("Label 169,370,150,64 \"" + (onlyCat ? "Bruiser" : "Tabby") + "\"");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheCatOfTheDayIsEnlistedIntoAFreeSlotOrInPlaceOfAChosenCat(bool fullTeam)
	{
		// Day 13 makes Snowball (id 5) the cat of the day.
		Save("testDay", 13);
		Start();
		if (fullTeam) Get<_Main>().FillUser();
		// With the first three challenges already won, collecting every icon completes all four
		// and triggers the new cat.
		_Main.challenges = new[] { 1, 1, 1, 0 };
		HuntAll();
		See("\"CHALLENGES COMPLETED\"");
		Tap(324, 40, 384, 75);
		Do("wait 1.5");
		if (fullTeam)
		{
			See("\"You have a full team. Please choose a cat to replace.\"");
			// With a full team the player taps the third slot, so Snowball is saved to cat2 while
			// Tabby keeps the second slot.
			Tap(220, 80, 260, 250);
			Do("wait 1.5");
		}
		See("Label 110,267,120,64 \"Ginger\"");
		See(fullTeam ? "Label 352,267,120,64 \"Snowball\"" : "Label 231,267,120,64 \"Snowball\"");
		Assert.Equal(5, PlayerPrefs.GetInt(fullTeam ? "cat2" : "cat1"));
		if (fullTeam) See("Label 231,267,120,64 \"Tabby\"");
		See("Label 169,370,150,64 \"" + (fullTeam ? "Snowball" : "Ginger") + "\"");
	}

	[Fact]
	public void ANewDayClearsTheChallengesAndCashWonAndBringsANewCat()
	{
		foreach (var (key, value) in new (string, object)[] { ("teamName", "Old Team"), ("cat0", 0), ("catName0", "Ginger"), ("catLives0", 3),
			("cash", 180), ("cashWon", 1), ("challenges", "1,1,0,1"), ("day", 21), ("testDay", 21) })
			Save(key, value);
		// Day 21 repeats the saved day and keeps its challenge flags and cashWon; day 22 clears
		// both and brings a new cat, while cash stays 180 on both days.
		for (int day = 21; day <= 22; day++)
		{
			Save("testDay", day);
			Engine.Reset();
			ToGame();
			Strip(5);
			See("\"Name: " + (day == 21 ? "Snowball" : "Bruiser"));
			Assert.Equal(day == 21, Shows("Label 216,245,32,32 [Tick]"));
			Assert.Equal(day == 21 ? "1,1,0,1" : "0,0,0,0", PlayerPrefs.GetString("challenges"));
			Assert.Equal(day == 21 ? 1 : 0, PlayerPrefs.GetInt("cashWon"));
			Assert.Equal(day, PlayerPrefs.GetInt("day"));
			Tap(209, 26, 271, 56);
			Do("wait 1");
			Strip(2);
			See("\"BANK: $180\"");
		}
	}

	[Fact]
	public void ALevelSavedByTheCreatorIsBuiltBackByLevelBuilder()
	{
		Start("Level01", editor: true);
		Do("wait 1");
		See("\"Level created successfully\"");
		// The saved level text must equal the reference file in the data folder, ignoring
		// surrounding whitespace.
		Assert.Equal(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "level01.txt")).Trim(), Level.Trim());
		Transform built = Obj("LevelBuilder");
		foreach (string line in Level.Split('\n').Skip(1).TakeWhile(l => l != "Checkpoints"))
		{
			// After the object name, fields 0 to 2 are the position and 6 to 8 the scale; for a
			// point light field 7 is compared with its range.
			float[] v = line.Split(',').Skip(1).Select(f => float.Parse(f, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Vector3 at = new Vector3(v[0], v[1], v[2]);
			// Objects are looked up among LevelBuilder's children and those tagged Forward or
			// Reverse, matched by name and position within 0.01.
			Transform t = built.Cast<Transform>().Concat(GameObject.FindGameObjectsWithTag("Forward").Concat(GameObject.FindGameObjectsWithTag("Reverse")).Select(g => g.transform))
				.FirstOrDefault(o => o.name == line.Split(',')[0] && Vector3.Distance(o.position, at) < 0.01f);
			Assert.True(t != null, line);
			if (t.name == "Point light") Assert.Equal(v[7], C<Light>(t.gameObject).range);
			else Assert.Equal(new Vector3(v[6], v[7], v[8]), t.localScale);
		}
		// Clicking at 70,230 starts a money hunt on the built level, which must place all 8 icons.
		Do("click 70 230", "wait 2.5");
		See("\"Money Hunt: Collect 8 money icons under 01:20 to win the cash.\"");
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("Money").Length);
	}
}
