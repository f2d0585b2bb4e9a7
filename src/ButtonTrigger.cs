/*
 * Shows a tap button while colliders on the masked layers are inside this trigger and hides it
 * when the last one leaves, counting overlaps so one collider leaving early does not hide it. If
 * no EventTrigger is assigned, Start looks one up by name under the game GUI. ShowButton hooks the
 * trigger's first callback to tapEvent and HideButton unhooks it, so the two stay paired.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonTrigger : MonoBehaviour {
    public LayerMask mask;
    public EventTrigger button;
    public UnityEvent enterTriggerEvent;
    public UnityEvent exitTriggerEvent;
    public UnityEvent tapEvent;
    public bool playerInTrigger;
    public int inTriggers;
    private UnityAction<BaseEventData> onTapAction;
    public string orYouCanFindByName = string.Empty;

    private void Start() {
        if (button == null) {
            if (orYouCanFindByName.Length > 0) {
                var guiTransform = GameController.Instance.ScreenGameGUI.transform;
                button = GameController.FindTransform(guiTransform, orYouCanFindByName).gameObject.GetComponent<EventTrigger>();
            } else {
                Debug.LogError("type button name " + orYouCanFindByName);
            }
        }
    }

    private void OnDisable() {
        HideButton();
        inTriggers = 0;
        playerInTrigger = false;
    }

    private void OnTriggerEnter(Collider col) {
        // Passes only if the collider's layer bit is already in mask: with mask 8 and layer 3, 8 |
        // 8 == 8.
        if ((int) mask == ((int) mask | (1 << col.gameObject.layer))) {
            if (!playerInTrigger) {
                inTriggers = 1;
                // GetPersistentEventCount counts only listeners set in the inspector, so a
                // tapEvent with none never shows the button.
                if (tapEvent.GetPersistentEventCount() > 0) {
                    ShowButton();
                }
                playerInTrigger = true;
            } else {
                inTriggers++;
            }

        }
    }

    private void OnTriggerExit(Collider col) {
        if ((int) mask == ((int) mask | (1 << col.gameObject.layer))) {
            inTriggers--;
            if (inTriggers == 0) {
                if (tapEvent.GetPersistentEventCount() > 0) {
                    HideButton();
                }
                playerInTrigger = false;
            }
        }
    }

    public void ShowButton() {
        if (button) {
            // The lambda is kept in a field so HideButton can pass the same instance to
            // RemoveListener.
            onTapAction = data => tapEvent.Invoke();
            enterTriggerEvent.Invoke();
            button.gameObject.SetActive(true);
            button.triggers[0].callback.AddListener(onTapAction);
        }
    }

    public void HideButton() {
        if (button) {
            exitTriggerEvent.Invoke();
            button.gameObject.SetActive(false);
            // Relies on playerInTrigger still being true, which is why OnDisable hides before
            // clearing the flag.
            if (playerInTrigger) {
                button.triggers[0].callback.RemoveListener(onTapAction);
            }
        }
    }
}
