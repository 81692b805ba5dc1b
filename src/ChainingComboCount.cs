/*
 * Shows the current combo count as a picture number and hides it by moving it off-screen. `Start`
 * records the on-screen anchored position so that `Show` can put it back. `CountUp` is the entry
 * point that decides whether to hide, update or animate.
 */
using UnityEngine;

public class ChainingComboCount : MonoBehaviour
{
	private int countOfCombo;
    private PictureNumber pictureNumber;
    private Animator animator;
    private Vector2 originPosition;

	void Start ()
	{
        originPosition = GetComponent<RectTransform>().anchoredPosition;
        pictureNumber = GetComponent<PictureNumber>();
	    animator = GetComponent<Animator>();

        Hide();
	}

	public void Show()
	{
        GetComponent<RectTransform>().anchoredPosition = originPosition;
	}
    
	public void CountUp(int comboCount)
	{
		// This is computed before `countOfCombo` is overwritten, so the animation fires only when
		// the count rises. For example, 3 to 4 updates and animates, 4 to 2 updates without the
		// trigger, and 0 hides.
		bool countUp = countOfCombo < comboCount;
		
        if (comboCount <= 0) {
            Hide();
        } else if (countOfCombo != comboCount)
        {
            pictureNumber.SetValue(comboCount);
            Show();
            if (countUp)
            {
                animator.SetTrigger("CountUp");
            }
        }
        countOfCombo = comboCount;
		
        if (comboCount > 0) Show();
    }

	public void Hide()
	{
		GetComponent<RectTransform>().anchoredPosition = new Vector3 (10000, 0, 0);
	}
}
