/*
 * Goes back to the options scene synchronously when its button is clicked; Start and Update are
 * empty.
 */
using UnityEngine;

public class SceneShop : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }

  public void OnClick()
  {
    Application.LoadLevel("SceneOption");
  }
}
