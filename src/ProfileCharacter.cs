/*
 * Drives one selectable character on the profile screen. Up raises the character, darkens the
 * background, opens the board matching its GameObject name, disables the exit button and plays its
 * audio. Back reverses each of these steps except the audio. Start finds the shared overlay, board
 * manager and exit button by scene name, and sets the outline width on each child material that
 * uses the toon outline shader.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCharacter : MonoBehaviour
{
  private Animator animator;
  private ProfileBlack profileBlack;
  private ProfileBoardManager profileBoardManager;
  private Button exitButton;
  private AudioSource audioSource;
  [SerializeField]
  private float outlineWidth = 0.001f;

  private void Start()
  {
    this.animator = this.GetComponent<Animator>();
    this.profileBlack = GameObject.Find("profile_black").GetComponent<ProfileBlack>();
    this.profileBoardManager = GameObject.Find("Boards").GetComponent<ProfileBoardManager>();
    this.exitButton = GameObject.Find("ExitButton").GetComponent<Button>();
    this.audioSource = this.GetComponent<AudioSource>();
    MeshRenderer[] meshRenderers = this.transform.GetComponentsInChildren<MeshRenderer>();
    foreach (MeshRenderer r in meshRenderers)
    {
      // Reading .material gives this renderer its own material instance, so the outline change
      // does not alter the shared asset.
      Material material = r.material;
      Shader shader = material.shader;
      if (shader.name == "Toon/Lit Outline")
        material.SetFloat("_Outline", this.outlineWidth);
    }
    // Skinned meshes are a separate component type, so they need their own pass under the same
    // shader-name rule.
    SkinnedMeshRenderer[] skinnedMeshRenderers = this.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
    foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
    {
      Material material = skinnedMeshRenderer.material;
      Shader shader = material.shader;
      if (shader.name == "Toon/Lit Outline")
        material.SetFloat("_Outline", this.outlineWidth);
    }
  }

  public void Up()
  {
    this.animator.SetTrigger("Up");
    this.profileBlack.Show();
    // this.name is the GameObject name, which must match a ProfileBoardManager key.
    this.profileBoardManager.Show(this.name);
    this.exitButton.interactable = false;
    this.audioSource.Play();
  }

  public void Back()
  {
    this.animator.SetTrigger("Back");
    this.profileBlack.Hide();
    this.profileBoardManager.Hide(this.name);
    this.exitButton.interactable = true;
  }
}
