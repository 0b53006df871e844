// The kinds of game the Game scene plays. The names are the ones the level creator stores in
// PlayerPrefs "gameMode" and GameControl compares by name; no code depends on the numbers.
public enum GameMode {
	TimeTrial,
	Race,
	RaceReverse,
	TestAI,
	TestAIReverse,
	Money
}
