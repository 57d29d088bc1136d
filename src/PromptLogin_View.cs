/*
 * Short-lived prompt that destroys itself through ViewManager two seconds after each open.
 */
using System.Collections;
using UnityEngine;

public class PromptLogin_View : SimpleFrame.BaseView {
  public override SimpleFrame.ViewName GetViewName() {
    return SimpleFrame.ViewName.PromptLogin_View;
  }
  
  protected override void OnAwake() {
  }
  
  protected override void OnClose() {
  }
  
  /// <summary>
  /// Each open starts its own two-second timer, so every open ends with a DestroyView call.
  /// </summary>
  protected override void OnOpen() {
    this.StartCoroutine(this.OffUI());
  }
  
  protected override void OnStart() {
  }
  
  public IEnumerator OffUI() {
    yield return new UnityEngine.WaitForSeconds(2f);
    SimpleFrame.MonoSingleton<SimpleFrame.ViewManager>.Instance.DestroyView(SimpleFrame.ViewName.PromptLogin_View);
  }
}
