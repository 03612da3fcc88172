/*
 * Keeps a static stack of back-button handlers shared by every instance. Enabled objects with
 * pushOnEnable push themselves, and clicking a wired button pops the top entry. The Escape key
 * (Android back) pops the top entry and fires that entry's button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackButtonInvokerAndroid : MonoBehaviour {
  public bool pushOnEnable;
  private Button backButton;
  static int counterHelper = 0;
  public static bool locker;

  public static Stack<BackButtonInvokerAndroid> currentScriptInstance;

  private void OnEnable() {
    backButton = GetComponent<Button>();
    // Clearing listeners first means re-enabling never adds duplicate popInstance calls.
    backButton.onClick.RemoveAllListeners();
    backButton.onClick.AddListener(() => { popInstance(); });

    if (currentScriptInstance == null) {
      currentScriptInstance = new Stack<BackButtonInvokerAndroid>();
    }
    Debug.Log("OnEnable" + counterHelper++);
    if (pushOnEnable == true) {
      setBackButtonInvoker();

      Debug.Log("pushOnEnable" + counterHelper++);
    }
  }

  private void Start() {
    backButton = GetComponent<Button>();
    backButton.onClick.RemoveAllListeners();
    backButton.onClick.AddListener(() => { popInstance(); });

    if (currentScriptInstance == null) {
      currentScriptInstance = new Stack<BackButtonInvokerAndroid>();
    }
    Debug.Log("Start" + counterHelper++);
  }

  public void setBackButtonInvoker() {
    Debug.Log("setBackButtonInvoker" + counterHelper++);
    currentScriptInstance.Push(this);

    if (backButton != null) {
      backButton.onClick.RemoveAllListeners();
      backButton.onClick.AddListener(() => { popInstance(); });
    }
  }

  /// <summary>
  /// Pops whatever is on top, not necessarily this instance.
  /// </summary>
  public void popInstance() {
    Debug.Log(" trying to pop  by button touch/click  " + counterHelper++);
    if (currentScriptInstance != null && currentScriptInstance.Count > 0) {
      currentScriptInstance.Pop();
      Debug.Log("popped by button touch/click  " + counterHelper++);
    }
    return;
  }

  private void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      if (!locker && currentScriptInstance != null &&
          currentScriptInstance.Count > 0) {
        BackButtonInvokerAndroid popped = currentScriptInstance.Pop();
        if (popped != null && popped.backButton != null) {
          // Removes the runtime popInstance listener so invoking doesn't pop a second entry.
          // Listeners assigned in the inspector still run.
          popped.backButton.onClick.RemoveAllListeners();
          popped.backButton.onClick.Invoke();
          Debug.Log("back invoked");
        }
        locker = true;
        Debug.Log("popped by back system button or escape key " +
                  counterHelper++);
      }
    } else {
      locker = false;
    }
  }

  public void Invoke() { backButton.onClick.Invoke(); }
}
