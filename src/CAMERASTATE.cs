/*
 * Camera states; NORMAL, with value 0, is the default.
 */
using UnityEngine;

public enum CAMERASTATE
{
	NORMAL,
	ROTATE,
}
