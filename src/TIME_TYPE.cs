/*
 * Timer states; MAX comes last, with value 3, one past STOP.
 */
using UnityEngine;

public enum TIME_TYPE
{
	STANDBY,
	START,
	STOP,

	MAX,
}
