/*
 * Returns a pooled sound object to SourceManager once its non-looping clip has finished. OnEnable
 * sets a timer to the clip length plus 0.1 s, and a coroutine counts it down each frame. Looping
 * sources stay active, and an object with no AudioSource or no clip is destroyed. SetSoundName
 * supplies the pool key used for the return.
 */
using UnityEngine;
using System.Collections;

public class SourceCtrl : MonoBehaviour
{
	private string _soundName;
	private float timer = 0f;

	void OnEnable () {
        AudioSource audio = this.gameObject.GetComponent<AudioSource>();
        if (audio != null)
        {
            if (audio.clip == null){
                Debug.LogError("The sound Clip is null!! file name: " + _soundName);
                DestroyObject(this.gameObject);
            }
            else if (!audio.loop){
 				timer = audio.clip.length + 0.1f;
				StopCoroutine (ReturnPool());
				StartCoroutine (ReturnPool ());
			}
        }
        else
        {
			Debug.LogError ("The sound Clip is null!! file name: " + _soundName);
			DestroyObject(this.gameObject);
        }
	}

	public void SetSoundName(string soundName){
		_soundName = soundName;
	}

	IEnumerator ReturnPool(){
		while (timer > 0.0001f) {
			timer -= Time.deltaTime;
			yield return null;
		}
        // Skips the return if this component has already been destroyed while waiting.
        if (this != null)
		    SourceManager._instance.ReturnToSourcePool (_soundName, this.gameObject);
	}
}
