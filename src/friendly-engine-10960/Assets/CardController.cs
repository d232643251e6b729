/*
 * Drives one card object in the scene. Awake applies the texture indexed by cardid and builds a
 * Card from that id, then each physics step sets the rigidbody velocity to speed times direction
 * unless the game is paused or Stop was called. Update removes the card when it passes the right
 * edge, costing a life, or drops below the bottom after reporting it through FinishCard. Clicking
 * a usable card stores it in the hand while it holds fewer than 10 cards, and clicking a stored
 * card toggles its selection.
 */
using UnityEngine;

public class CardController : MonoBehaviour {

	public bool moving = true;
	public int cardid;

	public Texture[] textures;
	public Card card;

	private bool done;
	private Vector2 movement;
	private Rigidbody2D Crigidbody;
	private Transform Ctransform;
	private ParticleSystem CparticleSystem;

	public Vector2 speed = new Vector2(1, 1);
	public Vector2 direction = new Vector2(1, 0);

	public void Awake()
	{
		setTexture ();
		done = false;
	}

	//Sets the textures on the card.
	public void setTexture()
	{
		SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		MaterialPropertyBlock props = new MaterialPropertyBlock();
		// textures needs an entry at every index cardid can take, 0 to 51 for launched cards.
		props.SetTexture("_MainTex", textures[cardid]);
		spriteRenderer.SetPropertyBlock(props);
		// Replaces card with a new Card each call; a caller that needs its own Card instance must
		// assign it afterwards.
		card = new Card (cardid);

		Ctransform = GetComponent<Transform> ();
		Crigidbody = GetComponent<Rigidbody2D> ();
		CparticleSystem = GetComponent<ParticleSystem> ();
	}

	// Handles offscreen checking.
	public void Update()
	{
		if (Ctransform.position.x > GameLogic.CARD_OFFSCREEN_X)
		{
			DestroyCard ();
			GameLogic.instance.ChangeLives (-1);
		}
		if (Ctransform.position.y < GameLogic.CARD_OFFSCREEN_Y)
		{
			GameLogic.instance.FinishCard (card);
			DestroyCard ();
		}
	}

	// Does stuff based on physics:
	// Handles the pausing and movement of the cards
	public void FixedUpdate()
	{
		if (GameLogic.instance.paused)
		{ 
			movement = new Vector2(0, 0);
			this.Crigidbody.velocity = movement;
			return;
		}
		
		movement = new Vector2(speed.x * direction.x, speed.y * direction.y);

		// When moving is false the velocity stays at the zero that Stop set.
		if (moving) {
			this.Crigidbody.velocity = movement;
		}
	}

	// Moves the card down the screen
	public void MoveDown() {
		CparticleSystem.Play ();
		SetMovement (0, -1);
		done = true;
	}

	// Destroy the object
	public void DestroyCard() {
		Destroy (gameObject);
	}

	// When a card is clicked:
	void OnMouseDown() {
		if (GameLogic.instance.paused)
		{
			return;
		}
		// MoveDown sets done, so cards already sent down ignore clicks.
		if (card.Enabled () && !done) {
			if (GameLogic.instance.GetHand().GetSize() < 10)
			{ 
				StopMoving ();
				GameLogic.instance.AddCardToHand (card);
				GameLogic.instance.RemoveMovingCard (card);
				card.Disable ();
			} else
			{
				GameLogic.instance.MessagePlayer("You can only store 10 Cards.");
			}
		} else if (!done) {
			GameLogic.instance.SwitchSelected (card);
		}
	}

	private void StopMoving() {
		SetMovement (0, 0);
	}

	public void SetMovement(float x, float y) {
		direction = new Vector2 (x, y);
	}

	public void Stop() {
		moving = false;
		this.Crigidbody.velocity = new Vector2(0, 0);
	}

	public void Start() {
		moving = true;
	}
}
