/*
 * Holds one player's hand as Card values, along with the card GameObjects spawned for it on the
 * table. Draw turns a card number into a Card and adds it to Cards. SpawnCard instantiates the
 * Card prefab, fills its labels and textures from Game, and lays the objects left to right, each
 * one deeper than the last. Clear and ClearTable reset the hand, the layout counters and the
 * spawned objects.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;

public class Player : MonoBehaviour {

	public string mName;
	public List<Card> Cards = new List<Card>();
	public List<Card> CardOnSeq = new List<Card>();
	public List<GameObject> CardObj = new List<GameObject>();

	private GameObject CardFab;
	private GameObject playerPrefab;
	private Game mGame;

	private int cardOnTable = 0;
	private int onDepth = 0;

	public struct Card {
		public int cardNumber;
		public int cardSeq;
		public int realVal;
	}

	public Card Draw(int cardnumber) {
		Card ncard = new Card();
		ncard.cardNumber = cardnumber;
		// Four card numbers share one rank value: for example, cardNumber 9 gives 9/4+3 = 5, and 8
		// to 11 all give 5.
		ncard.realVal = ncard.cardNumber/4+3;
		ncard.cardSeq = ncard.realVal-3+((Game.instance.ToSymbolInt(cardnumber)-1)*13); // Spade 13 per suit, Heart 26 per suit, etc
		Cards.Add (ncard);
		return ncard;
	}

	public void SpawnCard(Card card, float posY, float posX = -1) {
		// The prefab and the Game instance are cached on the first spawn, so mGame stays unset
		// until a card has been spawned.
		if (CardFab==null) {
			CardFab = Resources.Load("Card") as GameObject;
			mGame = Game.instance;
		}
		GameObject obj = Instantiate(CardFab);
		obj.transform.localScale*=mGame.worldScale;
		// With no posX, x starts at the view's worldRect.yMin and steps 68 for each card already
		// laid; onDepth drops by 10 per spawn, so later cards get smaller z.
		obj.transform.position = new Vector3(posX == -1f ? OT.view.worldRect.yMin + (68 * cardOnTable++) : posX,posY,onDepth);
		onDepth-=10;
		Transform cardProp = obj.transform;
		((TextMesh)cardProp.GetChild(2).GetComponent<TextMesh>()).text = (mGame.ToNumber(card.cardNumber));
		((OTSprite)cardProp.GetChild(3).GetComponent<OTSprite>()).texture = (mGame.ToTexture(card.cardNumber));
		((OTSprite)cardProp.GetChild(4).GetComponent<OTSprite>()).texture = (mGame.ToTexture(card.cardNumber));
		((TextMesh)cardProp.GetChild(5).GetComponent<TextMesh>()).text = (mGame.ToNumber(card.cardNumber));
		((OTSprite)cardProp.GetChild(6).GetComponent<OTSprite>()).texture = (mGame.ToTexture(card.cardNumber));
		// Even card numbers get dark red text.
		if (card.cardNumber%2==0) {
			((TextMesh)cardProp.GetChild(2).GetComponent<TextMesh>()).color = new Color32(120,0,0,255);
			((TextMesh)cardProp.GetChild(5).GetComponent<TextMesh>()).color = new Color32(120,0,0,255);
		}
		CardObj.Add(obj);
	}

	public void Clear() {
		onDepth = 0;
		Cards.Clear();
		ClearTable();
	}

	public void ClearTable() {
		cardOnTable = 0;
		while (0<CardObj.Count) {
			GameObject obj = CardObj[0];
			CardObj.Remove(obj);
			Destroy(obj);
		}
		CardObj.Clear();
	}
}
