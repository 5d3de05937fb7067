/*
 * Marks one team's music choice as locked in or editable by hiding or showing its arrows instantly
 * and recolouring both labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgmSelect : MonoBehaviour {

	public int team;
	public Text[] bgmText;
	public GameObject[] arrows;

	Color White = Color.white;
	Color[] teamColors = new Color[]{new Color(0.812f, 0.161f, 0.972f), new Color(1f, 0.945f, 0.071f)};

	public void SetReady(bool yes){
		if(yes){
			iTween.FadeTo(arrows[0], 0, 0);
			iTween.FadeTo(arrows[1], 0, 0);
			// Team 1 takes teamColors[0]; any other team value takes teamColors[1].
			bgmText[0].color = teamColors[team == 1 ? 0 : 1];
			bgmText[1].color = teamColors[team == 1 ? 0 : 1];
		}
			else{
				iTween.FadeTo(arrows[0], 1, 0);
				iTween.FadeTo(arrows[1], 1, 0);
				bgmText[0].color = White;
				bgmText[1].color = White;
			}	
	}
}
