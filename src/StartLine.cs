/*
 * Forwards the first trigger contact with this collider to `GameMain.OnTriggerEnterStartLine`.
 */
using UnityEngine;

public class StartLine : MonoBehaviour
{

    private GameMain gameMain;

	void Start ()
	{
        gameMain = FindObjectOfType<GameMain>();
	}

	void OnTriggerEnter(Collider c)
	{
        gameMain.OnTriggerEnterStartLine();
    }
}
