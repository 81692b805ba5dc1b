/*
 * Tracks the remaining lives between 0 and `life_max` and shows them as icons. Every change goes
 * through `RefreshIcon`, which turns icons on or off from `nokori_life`.
 */
using UnityEngine;

public class MyLife : MonoBehaviour
{

    public const int life_max = 5;		//  残機最大数
    public const int life_ini_max = 3;		//  ゲーム開始時の残機数

    public GameObject[] life_image;		//  残りの人の数分用意しておく
    public int nokori_life;				//  現在の残機数

    void Start()
    {
        Initialize();
    }
	
    void Initialize()
    {
        nokori_life = life_ini_max;		//  スタートライフ

        RefreshIcon();
    }
	
    public void PlusLife()
    {
        if (nokori_life < life_max)
        {
            nokori_life++;
        }

        RefreshIcon();
    }
    public void LostLife()
    {
		// リトライしていいので、ゼロは表示させちゃう。
        if (nokori_life > 0)
        {
            nokori_life--;
        }

        RefreshIcon();
    }
	
    public void Continue()
    {
        // A life is added only when none are left, which brings the count back to 1.
        if (nokori_life <= 0)
        {
            PlusLife();
        }
    }

    void RefreshIcon()
    {
        int no = 0;

        foreach (GameObject go in life_image)
        {
            bool flag = false;
            // An icon at index `no` is active only when `no + 1` is less than `nokori_life`. With
            // 3 lives, indices 0 and 1 show, which is one icon fewer than the count.
            if (no + 1 < nokori_life)
            {
                flag = true;
            }
            go.SetActive(flag);
            no++;
        }
    }
	
    // 残り人数ゼロか?  0で負け
    public bool IsZero()
    {
        return (nokori_life <= 0);
    }
}
