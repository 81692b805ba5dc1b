/*
 * Spawns the heroine's model for the saved costume as a child named "Model" and keeps its
 * Animator. Start reads the saved choice and builds the model. Recreate removes the current
 * "Model" child and builds again from the costume field.
 */
using UnityEngine;

public class KohaneModelSwitcher : MonoBehaviour {

  public enum Costume{
    Bouken,
    Shifuku,
    Witch,
    Ouka,
    Max,
  };
  public Costume costume;
  public GameObject[] costumes;
  public Animator animator;

  void Start () {
    costume = SaveManager.loadCurrentCostume();
    Create();
  }

  void Create() {
    if( costumes == null ) {
      Debug.LogError("set costumes!");
      return ;
    }
    if(costumes.Length == 0){
      Debug.LogError("set costumes!");
      return ;
    }

    // The enum value is used directly as the array index, so the costumes array must follow the
    // enum order. For example, Witch (2) picks costumes[2].
    GameObject m = Instantiate(costumes[(int)costume],new Vector3(0,0,0),Quaternion.identity) as GameObject;
    m.name = "Model";
    m.transform.parent = transform;
    m.transform.localPosition = Vector3.zero;
    animator = m.GetComponent<Animator>();
  }

  public void Recreate() {
    Transform t = transform.FindChild("Model");
    if(t != null) {
      // Destroy takes effect at the end of the frame, so for that frame the old and new "Model"
      // children exist side by side.
      Destroy(t.gameObject);
    }
    Create();
  }
}
