/*
 * Game flow states; PLAYINGSTANDBY, with value 0, is the default.
 */
using UnityEngine;

public enum GAME_STATE
{
	PLAYINGSTANDBY,
	PRE_PLAY,
	PLAYINGGAME,
	GAMEOVER,
	GOAL,
}
