/*
 * Counts Update calls over each unscaled-time second and shows that count in the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
	public Text text;
	int frames;
	float lastSecBegin;

	void Start(){
		lastSecBegin = Time.unscaledTime;
	}

	void Show()	{
		text.text = "fps: " + frames;
	}

	void Update(){
		if( lastSecBegin + 1 <= Time.unscaledTime ){
			Show();
			// Starts at 1 because the current frame opens the new second.
			frames = 1;
			lastSecBegin = Time.unscaledTime;
		}else{
			frames++;
		}
	}
}
