/*
 * Shows one shared message dialog with an OK button. The instance comes from the latest Awake, or,
 * when none exists, from instantiating the Prefab/Dialog resource; Awake also wires the OK button.
 * OK hides the dialog before it calls the latest ShowDialog callback, so that callback can show
 * the dialog again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour {
    public Text messageText;
    public Button okButton;
    private Action<Button> buttonCallback;

    private static Dialog _instance;
    private static Dialog GetInstance() {
        if (_instance == null) {
            _instance = (Instantiate(Resources.Load("Prefab/" + typeof(Dialog).ToString())) as GameObject).GetComponent<Dialog>();
        }
        return _instance;
    }

    void Awake() {
        _instance = this;
        okButton.onClick.AddListener(OnOkButton);
    }

    // Shows the message; the button hides the dialog and hands itself to the callback.
    public static void ShowDialog(string message, Action<Button> callback) {
        Dialog dialog = GetInstance();
        dialog.messageText.text = message;
        dialog.buttonCallback = callback;
        dialog.gameObject.SetActive(true);
    }

    public void OnOkButton() {
        gameObject.SetActive(false);
        if (buttonCallback != null) {
            buttonCallback(okButton);
        }
    }
}
