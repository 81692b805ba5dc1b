/*
 * Drives a loading overlay through its Animator by firing the In, Out and Idle triggers, plays its
 * audio one second late, and destroys its own object when finished.
 */
using UnityEngine;

public class NowLoadingRich : MonoBehaviour {
	/// <summary>
	/// ローディング中に再生するアニメーター
	/// </summary>
	private Animator animator;
	private AudioSource audioSource;

	/// <summary>
	/// 読み込んだら呼び出される
	/// </summary>
	public void Start() {
		// コンポーネントを取ってくる
		animator = this.GetComponent<Animator> ();
		audioSource = this.GetComponent<AudioSource> ();
	}

	/// <summary>
	/// ローディング開始時にアニメーターから呼び出されるメソッド
	/// </summary>
	public void Show() {
		animator.SetTrigger("In");
	}

	/// <summary>
	/// ローディング終了時に呼び出されるメソッド
	/// </summary>
	public void Close() {
		animator.SetTrigger("Out");
	}

	/// <summary>
	/// ローディング画面のGameObjectを消去する
	/// </summary>
	public void Erase() {
		// Destroys the whole object, so no method of this component can be called afterwards.
		Object.DestroyObject (gameObject);
	}

	public void Idle()
	{
		animator.SetTrigger("Idle");
	}
	public void PlayVoice()
	{
		audioSource.PlayDelayed (1f);
	}
}
