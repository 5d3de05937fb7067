/*
 * Holds one player's character-select cursor. Its sprite comes from the player number and its
 * left, center or right position, and its state decides visibility, with only SELECTCHARACTER
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharPointer : MonoBehaviour {

	public const int LEFT = 0;
	public const int CENTER = 1;
	public const int RIGHT = 2;

	public const int CANTSELECT = 0;
	public const int SELECTCHARACTER = 1;
	public const int ADJUSTBOTLEVEL = 2;
	public const int SELECTMUSIC = 3;
	public const int ALLSELECTED = 4;

	public Sprite[] sprites;
	public SpriteRenderer sr;
	public int playerNumber;
	public int avaIdx;
	public Text textName;
	public Text textControl;
	public Text textReady;
	public BotLevel botLevel;
	public BgmSelect bgm;
	public MugShot mugShot;
	public int state;
	public int pos = CENTER;

	void Awake(){
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetPlayerNumber(int num){
		playerNumber = num;
		// There are three sprites per player, so player 1 at RIGHT uses index 1*3+2 = 5. sr is set
		// in Awake, so call this after Awake.
		sr.sprite = sprites[num * 3 + pos];
	}

	public void SetPos(int _pos){
		pos = _pos;
		SetPlayerNumber(playerNumber);
	}

	public void SetState(int _state){
		state = _state;
		iTween.FadeTo(gameObject, state == SELECTCHARACTER ? 1 : 0, 0);
	}
}
