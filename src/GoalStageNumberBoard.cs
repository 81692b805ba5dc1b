/*
 * Shows a stage number of one or two digits using digit sprites, then fades the board in. It
 * switches between a one-digit group and a two-digit group, each with its own `Image` slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalStageNumberBoard : MonoBehaviour
{
    [SerializeField]
    private GameObject oneDigits;
    [SerializeField]
    private GameObject twoDigits;

    [SerializeField]
    private Sprite[] numberSprites = new Sprite[10];

    [SerializeField]
    private Image oneDigitsD1;
    [SerializeField]
    private Image twoDigitsD1;
    [SerializeField]
    private Image twoDigitsD10;

    private SpriteFader fader;
    
    void Start()
    {
        fader = GetComponent<SpriteFader>();
    }

    public void Show(int number)
    {
        // Out-of-range numbers are logged and leave the one-digit group visible with its previous
        // sprite. No fade is run.
        if (number < 0 || number > 99)
        {
            Debug.LogError("GoalStageNumberBoard: no support number, " + number);

            oneDigits.SetActive(true);
            twoDigits.SetActive(false);
            
            return;
        }

        if (number < 10)
        {
            oneDigits.SetActive(true);
            twoDigits.SetActive(false);
            
            oneDigitsD1.sprite = numberSprites[number % 10];
        }
        else
        {
            oneDigits.SetActive(false);
            twoDigits.SetActive(true);
            
            // `numberSprites` is indexed by digit. For 37, the ones slot gets sprite 7 and the
            // tens slot gets sprite 37 / 10 % 10 = 3.
            twoDigitsD1.sprite = numberSprites[number % 10];
            twoDigitsD10.sprite = numberSprites[number / 10 % 10];
        }
        
        fader.FadeIn(0, 1, .5f, true);
    }
}
