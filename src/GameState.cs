/// <summary>
/// Eight states of the game's flow, from navigation through battle to game over.
/// </summary>
public enum GameState
{
	Navigation,
	PreBattle,
	Battle,
	PostBattle,
	CharacterSwap,
	Limbo,
	SuperAttack,
	GameOver
}
