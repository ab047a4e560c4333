using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//The instruction on when to invoke the button
public enum InteractionType{
    keyDown,
    keyHold,
    keyRelease
}

[System.Serializable]
public class KeyboardShortcut : MonoBehaviour {
    [Header("Key Options")]
    public KeyCode shortcutKey;
    public InteractionType interactionType;

	[Header("Repeat Options")]
    public bool repeatable = true;
    public float repeatTime = 0.2f;

	private bool used;

	public EventSystem eventSystem;

    //When KeyboardShortcut is set-up, check for the key press instructions
    public virtual void Update() {
        // Fires only while this button is the selected UI object and interactable; used blocks
        // input until the repeat delay ends.
        if (gameObject.activeSelf && eventSystem.currentSelectedGameObject == gameObject && !used && buttonToInvoke.interactable){
            if (Input.GetKeyDown(shortcutKey) && interactionType == InteractionType.keyDown) StartCoroutine(Press());
            // keyHold sees the key every frame it is held, so repeatTime sets the fire rate.
            if (Input.GetKey(shortcutKey) && interactionType == InteractionType.keyHold) StartCoroutine(Press());
            if (Input.GetKeyUp(shortcutKey) && interactionType == InteractionType.keyRelease) StartCoroutine(Press());
        }
    }


    public virtual IEnumerator Press() {
		if (used) yield break;
		// Set before invoking so no second press can start meanwhile.
		used = true;
        buttonToInvoke.onClick.Invoke(); //invokes the button event
        if (repeatable){ //If repeatable, wait the indicated time, then reset the key so it can run again
            // i reaches 1 after repeatTime seconds of scaled time, e.g. 0.2 s at 60 fps is about
            // 12 frames. If not repeatable, used stays true and the shortcut fires once.
            float i = 0;
            while (i < 1.0f){
                i += Time.deltaTime / repeatTime;
                yield return null;
            }
            used = false;
        }
    }

    public Button buttonToInvoke;
}
