using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arcade ladder. The first entry of a run draws the opponents: three other characters, the
/// bonus stage, the player's rival, then Raden. Each entry shows the next one and sets up its
/// match; a lost stage comes back here through Continue and is played again.
/// </summary>
public class ArcadeEnemy : MonoBehaviour {
	// Stands for the bonus stage in GameData.arcadeEnemies.
	public const int BONUS = -1;
	public const int RADEN = 10;

	public Text textName;
	public Text textPlanet;
	// [0] the player, [1] the opponent; sprites by character id * 2 + side, as in Story.
	public MugShot[] mugShot;

	// The arcade player the ladder was drawn for: CharSelect makes a new one for every run.
	static Controller ladderOf;

	void Awake() {
		GameData data = GameData.instance;
		int charId = data.players[0][0].charId;

		if(ladderOf != data.arcadePlayer) {
			ladderOf = data.arcadePlayer;
			DrawLadder(charId);
		}

		// arcadeCurStage counts the stages won, from -1 at the start of the run.
		int enemy = data.arcadeEnemies[data.arcadeCurStage + 1];
		data.players[1] = new List<Controller>();
		mugShot[0].SetSprite(charId * 2, false);

		if(enemy == BONUS) {
			data.gameMode = Gameplay.MINIGAME;
			data.maxScore = 1;
			// On the player's own planet: Neptune (5) would make Gameplay pick a random mode.
			Background.instance.SetId(Planet(charId));
			textName.text = TextData.instance.data.bonusStage;
			mugShot[1].gameObject.SetActive(false);
		} else {
			Controller bot = data.CreateBotController();
			bot.teamId = -1;
			bot.charId = enemy;
			// ULTRA plays as the bot fights do; NORMAL at the level a versus bot starts at.
			bot.botLevel = data.arcadeDifficulty == GameData.L_ULTRA ? 5 : 1;
			data.players[1].Add(bot);

			data.gameMode = Planet(enemy);
			data.maxScore = 2;
			Background.instance.SetId(data.gameMode);
			textName.text = TextData.instance.charData.character[enemy].name;
			mugShot[1].SetSprite(enemy * 2 + 1, false);
		}
		textPlanet.text = TextData.instance.data.stage[Background.instance.id];
		textName.font = TextData.instance.currentFont;
		textPlanet.font = TextData.instance.currentFont;

		ScreenTransititon.instance.Open();
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxVersus);

		// The rival is met through its dialogue first.
		if(enemy == data.charRival[charId]) {
			Story.type = Story.RIVALDIALOGUE;
			ScreenTransititon.instance.Close("Story", 2.4f);
		} else {
			ScreenTransititon.instance.Close("Gameplay", 2.4f);
		}
	}

	void DrawLadder(int charId) {
		GameData data = GameData.instance;
		List<int> others = new List<int>();
		foreach(int id in data.allCharIds) {
			if(id != charId && id != data.charRival[charId]) {
				others.Add(id);
			}
		}

		data.arcadeEnemies = new List<int>();
		for(int i = 0; i < 3; i++) {
			int pick = others[Random.Range(0, others.Count)];
			others.Remove(pick);
			data.arcadeEnemies.Add(pick);
		}
		data.arcadeEnemies.Add(BONUS);
		data.arcadeEnemies.Add(data.charRival[charId]);
		data.arcadeEnemies.Add(RADEN);
	}

	// The planet of a character, which is also its mode and background id.
	int Planet(int charId) {
		return GameData.instance.planetDict[GameData.instance.data.characters[charId].planet];
	}
}
