/*
 * Resets this panel's CanvasGroup alpha to 0, and the message box's alpha if its first child is
 * active. This happens only when a scene-change handler is subscribed. It then raises the event
 * and fades both panels back in after one second.
 */
using UnityEngine;

public class DelayHideChangeScenePanel : MonoBehaviour {

	public bool m_IsEnableAtStart = true;

	static DelayHideChangeScenePanel ins = null;
	// Use this for initialization
	void Start () {
		ins = this;
		if(m_IsEnableAtStart)
		{
			HideChangeSceneTexture();
		}
	}
	
	/// <summary>
	/// Static, but it relies on the instance field that Start assigns, so it can only work once
	/// some instance has run Start.
	/// </summary>
	public static void HideChangeSceneTexture()
	{
		if(EventClass.OnChangeScene != null)
		{
			if(ins.GetComponent<CanvasGroup>() != null)
			{
				ins.GetComponent<CanvasGroup>().alpha = 0;
			}
			if(MessageBox.ins.transform.GetChild(0).gameObject.activeSelf)
			{
				DebugHandler.Log("MessageBox is Show");
				MessageBox.ins.GetComponent<CanvasGroup>().alpha = 0; //關閉 切場景Tips
			}
			EventClass.OnChangeScene();
			// Invoke needs an instance, so the delayed fade is scheduled on the stored one.
			ins.Invoke ("DelayShowThisPanel", 1f);
		}
	}

	void DelayShowThisPanel()
	{
		if(ins.GetComponent<CanvasGroup>() != null)
		{
			UITween.ins.ShowA(this.gameObject, 1, 0.5f);
		}

		UITween.ins.ShowA(MessageBox.ins.gameObject, 1 ,0.5f);
	}


}
