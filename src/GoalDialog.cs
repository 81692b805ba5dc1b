/*
 * Runs the goal sequence and its score board. After `Show`, the animator plays the opening,
 * `FinishGoalCall` schedules the board, and the board's parts are faded in, sounded and revealed
 * by the public methods. The setters fill in life, time, combo, total and rank before those
 * reveals. `rank` and `isNewRecord` are stored so that `PlaySeShowRank` and `ShowNewRecordBadge`
 * can act on them later. The volume methods duck the scene BGM to 0.05 and raise it to 0.3 through
 * an iTween value tween.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GoalDialog : MonoBehaviour 
{
    private Animator animator;

    public PlayerControl kohane;
    public PictureNumber lifeDisplay;
    public PictureNumber timeSecondDisplay;
    public PictureNumber timeThirdDisplay;
    public PictureNumber comboDisplay;
    public PictureNumber lifeScoreDisplay;
    public PictureNumber timeScoreDisplay;
    public PictureNumber comboScoreDisplay;
    public PictureNumber totalScoreDisplay;
    public Image rankDisplay;
    public Sprite rankIconS;
    public Sprite rankIconA;
    public Sprite rankIconB;
    public Sprite rankIconC;
    public Sprite rankIconD;
    public GameObject nextStageButton;
    
    [SerializeField]
    private AudioSource sePlayerShowScore;
    [SerializeField]
    private AudioSource sePlayerShowRank;
    [SerializeField]
    private AudioSource sePlayerShowRankS;
    [SerializeField]
    private Animator newRecordBadge;

    private bool isNewRecord;
    
    //タイムアップとかで結果出してない場合はD表示
    private StagePlayRecord.Rank rank = StagePlayRecord.Rank.D;

    [SerializeField] private AudioSource sceneBgm;

	void Start () 
    {
        animator = GetComponent<Animator>();
    }
	
    /// <summary>
    /// Fires the "Open" trigger and plays this object's own `AudioSource`.
    /// </summary>
    public void Show()
    {
        animator.SetTrigger("Open");

        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Starts the finish pose, schedules the score board, and hides the "GoalCall" child image.
    /// </summary>
    private void FinishGoalCall()
    {
        kohane.ReserveFinishPoseAnimation();
        StartCoroutine("ShowScoreBoard");
        transform.FindChild("GoalCall").GetComponent<Image>().enabled = false;
    }

    private IEnumerator ShowScoreBoard()
    {
        // The board trigger follows 1.9 seconds of scaled time after the goal call finishes.
        yield return new WaitForSeconds(1.9f);

        animator.SetTrigger("ShowScoreBoard");
    }

    public void SetLife(int lifeCount, int lifeScore)
    {
        lifeDisplay.SetValue(lifeCount);
        lifeScoreDisplay.SetValue(lifeScore);
    }
    
    public void SetTime(float time, int timeScore)
    {
        // The time is split into whole seconds and one decimal digit. For example, 12.37 shows 12
        // and 3, since 0.37 × 10 = 3.7 truncates to 3.
        timeSecondDisplay.SetValue((int)Math.Truncate(time));
        timeThirdDisplay.SetValue((int)(time % 1 * 10));
        timeScoreDisplay.SetValue(timeScore);
    }
    
    public void SetCombo(int combo, int comboScore)
    {
        comboDisplay.SetValue(combo);
        comboScoreDisplay.SetValue(comboScore);
    }
    
    public void SetTotalScore(int score)
    {
        totalScoreDisplay.SetValue(score);
    }
    
    public void SetRank(string rank)
    {
        // An unrecognised string yields `Rank.None`, which falls to the default branch and shows
        // the D icon. The stored value also selects the sound in `PlaySeShowRank`.
        this.rank = StagePlayRecord.String2Rank(rank);

        switch (this.rank)
        {
            case StagePlayRecord.Rank.S:
                rankDisplay.sprite = rankIconS;
                break;
            case StagePlayRecord.Rank.A:
                rankDisplay.sprite = rankIconA;
                break;
            case StagePlayRecord.Rank.B:
                rankDisplay.sprite = rankIconB;
                break;
            case StagePlayRecord.Rank.C:
                rankDisplay.sprite = rankIconC;
                break;
            case StagePlayRecord.Rank.D:
                rankDisplay.sprite = rankIconD;
                break;
            default:
                rankDisplay.sprite = rankIconD;
                break;
        }
    }

	public void SetNewRecord(bool isNewRecord)
    {
        // This only stores the flag. The badge appears when `ShowNewRecordBadge` runs, so this
        // must be called before that.
        this.isNewRecord = isNewRecord;
    }

    public void OnClickSkipButton()
    {
        animator.SetTrigger("FinishScoreBoard");
    }
    
    public void FadeInLifePoint()
    {
        transform.FindChild("GoalScoreBoard/Life/LifePoint").GetComponent<SpriteFader>().FadeIn(0, 1, 0.46666667f, true);
    }
    
    public void FadeInTimePoint()
    {
        transform.FindChild("GoalScoreBoard/Time/PointSecond").GetComponent<SpriteFader>().FadeIn(0, 1, 0.43333334f, true);
        transform.FindChild("GoalScoreBoard/Time/PointThird").GetComponent<SpriteFader>().FadeIn(0, 1, 0.43333334f, true);
    }
    
    public void FadeInComboPoint()
    {
        transform.FindChild("GoalScoreBoard/Combo/ComboPoint").GetComponent<SpriteFader>().FadeIn(0, 1, 0.43333334f, true);
    }
    
    public void ShowStageNumber()
    {
        // Passes the saved stage number. `GoalStageNumberBoard.Show` accepts only 0 to 99.
        transform.FindChild("GoalScoreBoard/StageNumberBoard").GetComponent<GoalStageNumberBoard>().Show(SaveManager.loadSelectedStageNumber());
    }

    public void ShowNewRecordBadge()
    {
        // The trigger is set and then the badge object is activated. Nothing happens unless
        // `SetNewRecord(true)` ran earlier.
        if (isNewRecord)
        {
            newRecordBadge.SetTrigger("In");
            newRecordBadge.gameObject.SetActive(true);
        }
    }
    
    public void ShowNextStageButton()
    {
        int selectedStageNumber = SaveManager.loadSelectedStageNumber();
        // The button appears only for stages below 10, which matches the ten map files
        // `SceneHopping.OnClickNextStageButton` can load.
        if (selectedStageNumber < 10)
        {
            nextStageButton.SetActive(true);
        }
    }
    
    public void PlaySeShowScore()
    {
        sePlayerShowScore.Play();
    }

    public void PlaySeShowRank()
    {
        // Only rank S gets its own sound. Every other rank, including the default D, uses the
        // common one.
        switch (rank)
        {
            case StagePlayRecord.Rank.S:
                sePlayerShowRankS.Play();
                break;
            default:
                sePlayerShowRank.Play();
                break;
        }
    }
    
    public void DownBgmVolume()
    {
        // The tween runs from the current volume to 0.05 over 0.2 seconds, feeding each step to
        // `UpdateBgmVolume`.
        iTween.ValueTo(sceneBgm.gameObject,
            iTween.Hash("from", sceneBgm.volume,
                "to", 0.05f,
                "easeType", iTween.EaseType.easeInOutQuad,
                "time", 0.2f,
                "onupdatetarget", gameObject,
                "onupdate", "UpdateBgmVolume"));
        // The volume is also set to 0.05 at once. The tween's updates still start from the value
        // captured above.
        sceneBgm.volume = 0.05f;
    }
    
    public void RecoverBgmVolume()
    {
        iTween.ValueTo(sceneBgm.gameObject,
            iTween.Hash("from", sceneBgm.volume,
                "to", 0.3f,
                "easeType", iTween.EaseType.easeInOutQuad,
                "time", 0.2f,
                "onupdatetarget", gameObject,
                "onupdate", "UpdateBgmVolume"));
    }
    
    /// <summary>
    /// Receives each tweened value from both volume methods.
    /// </summary>
    public void UpdateBgmVolume(float value)
    {
        sceneBgm.volume = value;
    }
}
