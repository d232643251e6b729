/*
 * Spawns cards on each unpaused physics step, with ids drawn from 0 to 51. A roll from 0 to 999
 * picks the case: 132 starts a one-time rush of 8 cards from level 3, 188 a one-time rush of 10
 * cards from level 6, and any other roll above GetSpawnRate spawns one card.
 */
using UnityEngine;

public class CardLauncher : MonoBehaviour {

	private int maxCards;
	private float counterZ;

	void Start() {
		maxCards = 52;
		counterZ = 0;
	}

	private void SpawnCard(int cardid) {
		GameObject cardObj = Instantiate(Resources.Load("Card", typeof(GameObject))) as GameObject;
		Transform temp = cardObj.GetComponent<Transform>();
		temp.position = new Vector3(temp.position.x, temp.position.y, counterZ);
		CardController cardController = cardObj.GetComponent<CardController>();
		Card card = new Card (cardid);
		card.AddController(temp, cardController);
		GameLogic.instance.AddMovingCard (card);
		if (cardController != null) {
			// cardid must be set before setTexture runs again, because Awake already ran during
			// Instantiate with the prefab's cardid.
			cardController.cardid = cardid;
			cardController.setTexture ();
			// Overwrites the Card built inside setTexture with the one registered through
			// AddMovingCard, so the controller and GameLogic share one object.
			cardController.card = card;
		}
	}

	private void FixedUpdate() {
		if (GameLogic.instance.paused)
		{
			return;
		}
		int rand = Random.Range (0, 1000);
		if (GameLogic.instance.rushAllowed && rand == 132 && GameLogic.instance.GetLevel () > 2) {
			GameLogic.instance.rushAllowed = false;
			GameLogic.instance.FlashMessage ("Watch out!", "Card Rush!");
			GameLogic.instance.PlayCardRushSound ();
			for (int i = 0; i < 8; i++) {
				int temp = Random.Range (0, maxCards);
				SpawnCard (temp);
			}
		} else if (GameLogic.instance.rushAllowed2 && rand == 188 && GameLogic.instance.GetLevel() > 5) {
			GameLogic.instance.rushAllowed2 = false;
			GameLogic.instance.FlashMessage ("Watch out!", "Card Rush!");
			GameLogic.instance.PlayCardRushSound ();
			for (int i = 0; i < 10; i++) {
				int temp = Random.Range (0, maxCards);
				SpawnCard (temp);
			}
		} else if (rand > GameLogic.instance.GetSpawnRate()) {
			int cardid = Random.Range (0, maxCards);
			SpawnCard (cardid);
		}
	}
}
