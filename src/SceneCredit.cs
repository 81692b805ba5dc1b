/*
 * Credit screen that returns to the option scene behind the shared loading overlay and passes link
 * buttons to the confirmation dialog, which must exist under the name OpenBrowserDialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneCredit : MonoBehaviour {
	OpenBrowserDialog openBrowserDialog;

	void Start()
	{
		this.openBrowserDialog = GameObject.Find("OpenBrowserDialog").GetComponent<OpenBrowserDialog>();
	}
	
	/// <summary>
	/// Exitボタンをクリック
	/// オプション画面へ遷移
	/// </summary>
	public void OnClickExitButton()
	{
		StartCoroutine(LoadScene("SceneOption"));
	}

	/// <summary>
	/// リンクのURLボタンをクリック
	/// </summary>
	public void OnClickLinkUrlButton(string url)
	{
		this.openBrowserDialog.Show(url);
	}
	
	/// <summary>
	/// シーンのロードを実行する
	/// </summary>
	/// <returns>The scene.</returns>
	/// <param name="scene">Scene.</param>
	private IEnumerator LoadScene(string scene) {
		// NowLoadingを有効化
		NowLoadingSimple.Show();

		// ロードシーンを切り替える
		var async = Application.LoadLevelAsync(scene);

		// シーン読み込みが終わっても、読み込んだシーンに切り替わる前に、特定の処理を挟み込める
		async.allowSceneActivation = false;

		// 読み込みが終わるまで待つ
		while (async.progress < 0.9f) {
			// Async loading stops at 0.9 progress while activation is not allowed, so this polls
			// until that point and then holds half a second before switching.
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.5f); 

		// 読み込んだシーンに切り替える
		async.allowSceneActivation = true;

		yield return async;
	}
}
