/*
 * Player states; STANDBY, with value 0, is the default, and the underlying values follow
 * declaration order.
 */
using UnityEngine;

public enum PLAYER_STATE
{
	STANDBY,
	PRE_PLAYINGGAME,
	PLAYINGGAME,

	IN_GOAL_AREA,	// It works only on Stage.
	GOAL,					// use player's Stop
	JUMP_POWER_UP,
	GAME_OVER,	// it is made for player.
	FALL,			// it is made for panel.
	TIMEOUT,	// Game Time through. // It works only on Stage.

	BROOM,

	DOKURO_DAMAGE,
}
