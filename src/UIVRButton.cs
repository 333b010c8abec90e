/*
 * Swaps this Button's sprite and text colour between normal and hover values as the pointer enters
 * and leaves, then raises enterAction or exitAction with that GameObject; Awake caches the Button
 * so that Bind, called from Start, can attach the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIVRButton : MonoBehaviour {

	private Button _button;
	public MessageBoxManager _message;

	[Header("文字颜色")]
	public Color32 _norColor;
	public Color32 _hovColor;

	[Header("图片")]
	public Sprite _nor;
	public Sprite _hov;

	public event Action<GameObject> enterAction;
	public event Action<GameObject> exitAction;

	void Awake () {
		_button = GetComponent<Button> ();
	}

	void Start () {
		Bind ();
	}

	public void Bind () {
		EventTriggerListener.Get (_button.transform).onEnter = OnEnter;
		EventTriggerListener.Get (_button.transform).onExit = OnExit;
	}

	private void OnEnter(GameObject go) {
		// Needs an Image on go and a Text on go or a child, else these calls throw.
		go.GetComponent<Image> ().sprite = _hov;

		go.GetComponentInChildren<Text> ().color = _hovColor;

		// The event is null when nothing has subscribed.
		if (enterAction != null) {
			enterAction (go);
		}
	}

	private void OnExit(GameObject go) {
		go.GetComponent<Image> ().sprite = _nor;

		go.GetComponentInChildren<Text> ().color = _norColor;

		if (exitAction != null) {
			exitAction (go);
		}
	}
}
