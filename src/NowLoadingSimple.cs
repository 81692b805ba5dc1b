/*
 * Keeps one loading overlay alive across scene loads and shows or hides it by moving its Base
 * child on or off screen. The first instance to wake claims the static slot and is kept by
 * DontDestroyOnLoad, and later copies are destroyed.
 */
using UnityEngine;

public class NowLoadingSimple : MonoBehaviour
{
	static NowLoadingSimple instance = null;
	public static NowLoadingSimple Instance
	{
		get
		{
			if (instance == null) {
				//シーン上からNowLoadingSimpleコンポーネントを探す
				instance = FindObjectOfType (typeof(NowLoadingSimple)) as NowLoadingSimple;
				if (instance == null) {
					Debug.LogError ("not found NowLoadingSimple...");
				}
			} else {
				//特異点　他にいたら　みんな ぶっ 壊せー！！！ 
				Object[] NowLoadingSimples = FindObjectsOfType (typeof(NowLoadingSimple));
				foreach (Object NowLoadingSimple_Obj in NowLoadingSimples) {
					if (NowLoadingSimple_Obj != instance) {
						Destroy (((NowLoadingSimple)NowLoadingSimple_Obj).gameObject);
					}
				}
			}
			//特異点ならリターン
			return instance;
		}
	}
	void Awake ()
	{
		CheckInstance ();
		//最初は非表示で開始したいから
		Hide ();
	}

	//保有しているか？		保有していなければ渡して、破棄されたりしないようにして、保有する
	void CheckInstance ()
	{
		//instanceがもっていない場合は、自分が持つ
		if (instance == null) {
			instance = this;
			//破棄されたりしないように
			DontDestroyOnLoad (instance);
		}
		//自分がもっている場合のみ破壊せず進める
		else if (Instance == this) {
		}
		//自分が持っていない場合は自分を破棄
		else {
			Destroy (gameObject);
		}
	}



	public static void Hide ()
	{
		GameObject _Base = Instance.gameObject.transform.FindChild ("Base").gameObject;
		RectTransform _bRT = _Base.GetComponent<RectTransform> ();
		// Parks Base far off screen instead of deactivating it, so the object keeps running; Show
		// puts it back at the origin.
		_bRT.localPosition = new Vector3 (100000, 100000, 0);
	}

	public static void Show ()
	{
		GameObject _Base = Instance.gameObject.transform.FindChild ("Base").gameObject;
		RectTransform _bRT = _Base.GetComponent<RectTransform> ();
		_bRT.localPosition = new Vector3 (0, 0, 0);
	}
}
