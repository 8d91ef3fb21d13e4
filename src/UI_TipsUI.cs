/*
 * Singleton pop-up message that starts hidden and plays its attached tween on each Show. The
 * overload that takes text replaces the message first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TipsUI : Cyvotor_ComponentSingletonObject<UI_TipsUI>
{
	public Text text;

    private Cyvotor_TweenRuntime tween;

	public override void Awake () 
    {
		base.Awake();
        // Fetched before Hide so that Show can play the tween.
        tween = GetComponent<Cyvotor_TweenRuntime>();
		Hide();
	}

    public void Show(string textStr)
    {
        text.text = textStr;

        Show();
    }

    public override void Show()
    {
        base.Show();
        tween.Play();

    }
}
