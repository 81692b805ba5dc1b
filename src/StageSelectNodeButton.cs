/*
 * Lets a stage button record its own label as the selected stage. Start shows the saved selection
 * in a shared label. OnClick shows and saves the clicked button's text and resets the saved stage
 * number to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectNodeButton : MonoBehaviour
{
  private GameObject selectedStageName;

  public void Start()
  {
    // Each button finds the shared label by its scene name.
    this.selectedStageName = GameObject.Find("SelectedStageName");
    this.selectedStageName.GetComponent<UnityEngine.UI.Text>().text = SaveManager.loadSelectedStage();
  }

  public void OnClick()
  {
    UnityEngine.UI.Text buttonText = this.gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
    this.selectedStageName.GetComponent<UnityEngine.UI.Text>().text = buttonText.text;
    SaveManager.saveSelectedStage(buttonText.text);
    SaveManager.saveSelectedStageNumber(0);
  }
}
