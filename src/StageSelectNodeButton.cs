using UnityEngine;
using UnityEngine.UI;

public class StageSelectNodeButton : MonoBehaviour
{
  private GameObject selectedStageName;

  public void Start()
  {
    this.selectedStageName = GameObject.Find("SelectedStageName");
    this.selectedStageName.GetComponent<UnityEngine.UI.Text>().text = SaveManager.loadSelectedStage();
  }

  public void OnClick()
  {
    UnityEngine.UI.Text componentInChildren = this.gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
    this.selectedStageName.GetComponent<UnityEngine.UI.Text>().text = componentInChildren.text;
    SaveManager.saveSelectedStage(componentInChildren.text);
    SaveManager.saveSelectedStageNumber(0);
  }
}
