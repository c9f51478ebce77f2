/*
 * Each frame, polls a shared setting flag and destroys this object once it is set, clearing the
 * flag first.
 */
using UnityEngine;

public class DestroyTutorial : MonoBehaviour {
  void Update () {
    if (GameSetting.instance.flag_destroyTutorial) {
      GameSetting.instance.flag_destroyTutorial = false;
      Destroy (this.gameObject);
    }
  }
}
