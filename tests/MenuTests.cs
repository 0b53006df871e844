/*
 * Drives the splash, the loading screen and each page of the 3D menu through the Play helpers and
 * checks what is drawn, where objects sit, and what lands in PlayerPrefs. Timings are cumulative
 * host waits, and menu buttons are hit with Tap in 480 by 320 units. A few tests write to _Main
 * directly, to choose owned clothes, unlock a challenge or switch help overlays, so one page can
 * be checked without playing through the others.
 */
using UnityEngine;
using Xunit;

// The splash, the loading screen and the 3D menu's pages.
public class MenuTests : Play
{
	[Fact]
	public void SplashShowsItsImagesInTurnThenTheMenu()
	{
		Start("Splash");
		See("[Splash01]");
		Do("wait 4.5");
		// At 4.5 s the second image is half faded in; at 9.5 s the third is showing. The scene is
		// still Splash at 13.8 s and becomes Menu by 14.1 s.
		See("[Splash02]", "alpha 0.5");
		Do("wait 5");
		See("[Splash03]", "alpha");
		Do("wait 4.3");
		Assert.Equal("Splash", Scene);
		Do("wait 0.3");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void LoadingScreenSlidesPlayInLightsItAndFadesIntoTheGame()
	{
		Start("Menu");
		See("\"These are the craziest fastest cats ever! No car ever handled like this!\"");
		See("\"v1.00\"");
		Transform play = Obj("LoadingGUI/Play");
		// The Play button slides from y -0.35 to -0.1638 within 1.1 s.
		Assert.Equal(-0.35f, play.localPosition.y, 3);
		Do("wait 1.1");
		Assert.Equal(-0.1638f, play.localPosition.y, 3);
		Do("move 403 320");
		// Hovering over the button at 403,320 swaps its material, and moving away swaps it back.
		Assert.Equal("PlayButtonOver", play.renderer.sharedMaterial.name);
		Do("move 100 100");
		Assert.Equal("PlayButton", play.renderer.sharedMaterial.name);
		Do("click 403 320", "wait 0.5");
		See("[Fade]", "alpha 0.5");
		Do("wait 0.7");
		Assert.Equal("Game", Scene);
	}

	[Fact]
	public void MainMenuComesUpAfterASecondWithMusicAndItsStrip()
	{
		// Waits 0.9 s instead of the default 3 s, so the music can be checked before the menu
		// comes up; by 2.4 s it plays.
		Start(wait: 0.9f);
		AudioSource music = Obj("MenuCamera").audio;
		Assert.False(music.isPlaying);
		Do("wait 1.5");
		See("Label 169,370,150,64 \"Ginger\"");
		Assert.True(music.isPlaying);
		Assert.Equal("MenuMusic", music.clip.name);
		Assert.Equal(0.6f, music.volume, 3);
		foreach (string s in new[] { "YourTeam", "YourCat", "Clothing", "Options", "Help", "Play" })
			Assert.Equal(-0.364f, Obj("MenuCamera/MenuGUI/" + s).localPosition.y, 3);
	}

	[Fact]
	public void TeamPageNamesTheCatsShowsStatsRenamesAndOpensACat()
	{
		Start();
		Strip(0);
		See("TextField 100,7,500,64 \"Crazy Cats\"");
		See("Label 110,267,120,64 \"Ginger\"");
		See("Label 594,267,120,64 \"\"");
		Do("move 154 194");
		See("\"Lives: 3\\nSpeed: 30mph\\nAcceleration: 100%\\nGrip: 100%\\nBoost: 45mph\\nJump: 80%\"");
		Tap(365, 275, 417, 315);
		// The typed name is cut to 16 characters: "Tabby Tigers Racing Team" becomes "Tabby Tigers
		// Rac".
		Do("type Tabby Tigers Racing Team");
		See("TextField 100,7,500,64 \"Tabby Tigers Rac\" focused");
		Do("key return");
		// Tapping again empties the field; pressing return on empty text keeps the previous name.
		Tap(365, 275, 417, 315);
		See("TextField 100,7,500,64 \"\" focused");
		Do("key return");
		See("TextField 100,7,500,64 \"Tabby Tigers Rac\"");
		Tap(70, 80, 115, 250);
		Do("wait 1.5");
		See("Label 500,265,200,64 \"Ginger\\nLives: 3\"");
		Assert.Equal("Tabby Tigers Rac", PlayerPrefs.GetString("teamName"));
	}

	[Fact]
	public void YourCatIsRenamedAndDressedInOwnedClothes()
	{
		Start();
		// Marks the first five of eleven jackets as owned.
		_Main.jackets = new[] { 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0 };
		Strip(1);
		See("Label 500,265,200,64 \"Ginger\\nLives: 3\"");
		GameObject arrow = Obj("MenuCamera/MenuGUI/ArrowR").gameObject;
		// The arrow is active on the jacket page and hidden on the headgear page, where none is
		// owned.
		Assert.True(arrow.active);
		Do("move 200 237");
		See("\"Denim Jacket\\nGrip +5%\"");
		Tap(287, 117, 302, 152);
		Do("wait 0.5", "move 200 237");
		See("\"Tracksuit Top\\nSpeed +5%\"");
		Do("click 200 237");
		Assert.Equal(1, PlayerPrefs.GetInt("catJacket0"));
		// Choosing the second jacket stores 1 for cat 0 and changes the texture of that cat's
		// second material.
		Assert.Equal("JacketSkin02", Obj("Opp1").Find("CatTransform/CatAnim").renderer.materials[1].mainTexture.name);
		Tap(125, 194, 181, 272);
		See("\"YOU HAVE NO HEADGEAR.\\nBUY SOME IN THE STORE.\"");
		Assert.False(arrow.active);
		Tap(365, 275, 417, 315);
		// Cat names are cut to 12 characters: "Whiskers McFluffy" becomes "Whiskers McF".
		Do("type Whiskers McFluffy", "key return");
		See("\"Whiskers McF\\nLives: 3\"");
		Strip(0);
		Assert.Equal("Whiskers McF", PlayerPrefs.GetString("catName0"));
		See("Label 110,267,120,64 \"Whiskers McF\"");
	}

	[Fact]
	public void ClothesStoreSellsWhatThePlayerCanAfford()
	{
		Start();
		Strip(2);
		See("\"Clothes Store\"");
		See("\"BANK: $100\"");
		Do("click 200 237");
		See("\"Denim Jacket\\nGrip +5%\"");
		See("\"COST: $25\"");
		// Buying the $25 jacket takes the bank from 100 to 75 and sets the first entry of
		// "jackets" to 1.
		Tap(365, 203, 415, 230);
		See("\"BANK: $75\"");
		See("\"This item has been added to your collection.\"");
		Assert.Equal(75, PlayerPrefs.GetInt("cash"));
		Assert.StartsWith("1,0,", PlayerPrefs.GetString("jackets"));
		Do("click 200 237");
		See("\"PURCHASED\"");
		See("Label 200,250,32,32 [Tick]");
		See("Label 310,250,32,32 [Padlock]");
		Tap(65, 117, 80, 152);
		Do("wait 0.5", "click 200 237");
		See("\"Golden Suit\\nSpeed +10%, Boost +10%\"");
		See("\"TOO EXPENSIVE\"");
		// The buy button on an item the bank can't cover leaves cash at 75.
		Tap(365, 203, 415, 230);
		Assert.Equal(75, PlayerPrefs.GetInt("cash"));
	}

	[Fact]
	public void OptionsToggleShowHintsApplyAndAreSaved()
	{
		Start();
		Strip(3);
		See("Toggle 200,100,180,30 \"MUSIC\" on");
		See("Toggle 200,190,180,30 \"VISUAL EFFECTS\" on");
		Do("move 250 115");
		See("Box 220,120,200,32 \"Turn music on and off\"");
		// Clicks the MUSIC, HIGH QUALITY and VISUAL EFFECTS toggles at y 115, 175 and 205.
		Do("click 250 115", "click 250 175", "click 250 205");
		See("\"MUSIC\" off");
		See("\"HIGH QUALITY\" off");
		See("\"VISUAL EFFECTS\" off");
		Assert.Equal(0, Obj("MenuCamera").audio.volume);
		Assert.Equal(QualityLevel.Fast, QualitySettings.currentLevel);
		Assert.False(Get<MotionBlur>().enabled);
		Strip(4);
		// The saved string is read after leaving the page with Strip(4).
		Assert.Equal("0,1,0,0", PlayerPrefs.GetString("options"));
	}

	[Fact]
	public void HelpPagesTurnWithWrappingArrows()
	{
		Start();
		Strip(4);
		See("Label 127,7,320,64 \"Help\"");
		See("[HelpPage01]");
		// The left arrow on page 1 wraps to page 5, and two right presses from there go to page 1,
		// then page 2.
		Tap(50, 110, 80, 160);
		See("[HelpPage05]");
		Tap(400, 110, 430, 160);
		Tap(400, 110, 430, 160);
		See("[HelpPage02]");
	}

	[Fact]
	public void ChallengesShowTheCatOfTheDayLocksAndTicksAndStartOne()
	{
		// Written before Start, so the game reads testDay 13 when it starts.
		Save("testDay", 13);
		Start(help: true);
		Strip(5);
		See("\"Cat of the Day\"");
		See("\"Name: Snowball\\nLives: 2\\nSpeed: 34mph\\nAcceleration: 115%\\nGrip: 85%\"");
		See("Label 329,245,32,32 [Padlock]");
		See("\"Play the Time Trial first to unlock the races.\"");
		Tap(176, 80, 240, 180);
		Do("wait 2");
		See("\"Challenges\"");
		// Setting the first challenge done directly; one frame later the padlock is gone and the
		// tick shows.
		_Main.challenges[0] = 1;
		Do("wait 0.1");
		NotSee("[Padlock]");
		See("Label 216,245,32,32 [Tick]");
		Tap(176, 80, 240, 180);
		Do("wait 3.5");
		See("\"Race: Beat all 5 opponents over a 3 lap race.\"");
	}

	[Fact]
	public void CheatPanelSetsATestDayFillsAndResetsTheTeamAndEasesTheWin()
	{
		Start();
		// Without cheat: true, the click at 17,12 opens no panel.
		Do("click 17 12");
		NotSee("\"Close\"");
		Engine.Reset();
		Start(cheat: true);
		Do("click 17 12");
		See("Button 20,140,100,20 \"Close\"");
		Do("click 60 90");
		Strip(0);
		See("Label 594,267,120,64 \"Sooty\"");
		Do("click 10 10", "click 60 60");
		Strip(0);
		See("Label 231,267,120,64 \"\"");
		Do("click 10 10", "click 60 120");
		// The cheat button marks the first three challenges done and leaves the fourth open.
		Assert.Equal(new[] { 1, 1, 1, 0 }, _Main.challenges);
		Do("click 60 150", "wait 0.1");
		NotSee("\"Close\"");
		Challenge(3);
		Place(6.86f, -8.5f);
		Do("wait 4");
		See("\"CHALLENGES COMPLETED\"");
		// After the typed text, testDay and catOfTheDay are both 7 and the game is back at the
		// splash.
		Do("click 10 10", "type \\b7", "click 90 30", "wait 0.1");
		Assert.Equal("Splash", Scene);
		Assert.Equal(7, PlayerPrefs.GetInt("testDay"));
		Assert.Equal(7, _Main.catOfTheDay);
	}
}
