/*
 * Handles mouse input on one card. It passes plain clicks to EventsManager, and while a bonus icon
 * is dragged over the card, it pulses the card's light in the bonus's colour. A four-state field
 * moves from OUT to ENTERING on mouse enter, to OVER on hover, and to EXITING when the mouse
 * leaves or the drag ends; Update turns each state into light changes. Every handler first asks
 * isCardNotInteractable, which lets only the cards that matter for PlayerA's current turn respond.
 * BonusDrag calls that check and applyBonus when a bonus is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class CardClickEventListener : MonoBehaviour
{
    public enum BonusDragState
    {
        ENTERING,
        OVER,
        EXITING,
        OUT
    }

    public PlayerSide player;
    public int cardIndex;
    public BonusDragState bonusDragState = BonusDragState.OUT;
    public Light cardlight;

    private EventsManager eventManager;
    private Color pulsingColor;
    /// <summary>
    /// Advances 0.12 per frame, not per second, and drives the pulse phase.
    /// </summary>
    private float time = 0;

    void Start()
    {
        eventManager = GameObject.Find("Managers/EventsManager").GetComponent<EventsManager>();

    }

    void Update()
    {
        if (isCardNotInteractable()) return;

        time += 0.12f;

        switch (bonusDragState)
        {
            case BonusDragState.OUT:
                if (cardlight != null)
                {
                    cardlight.color = Color.white;
                }
                break;

            case BonusDragState.ENTERING:
                if (cardlight != null)
                {
                    setLightColor();
                }
                break;

            // The held bonus is cancelled if the game has left the state its kind needs: card
            // bonuses need CardOrBonusSelection, and all others need QuizBonusOrAnswerSelection.
            // Clearing the static flag ends the drag for BonusDrag as well.
            case BonusDragState.OVER:

                if (BonusDrag.bonusDragged.bonusMainType == BonusController.BonusMainType.Card)
                {
                    if (eventManager.gameStatesManager.currentGameState != GameState.CardOrBonusSelection)
                    {
                        BonusDrag.isBonusDragged = false;
                        bonusDragState = BonusDragState.OUT;
                    }
                    else if (cardlight != null)
                    {
                        setLightColor();
                    }
                }
                else
                {

                    if (eventManager.gameStatesManager.currentGameState != GameState.QuizBonusOrAnswerSelection)
                    {
                        BonusDrag.isBonusDragged = false;
                        bonusDragState = BonusDragState.OUT;
                    }
                    else if (cardlight != null)
                    {
                        setLightColor();
                    }
                }
                break;

            case BonusDragState.EXITING:

                if (cardlight != null)
                {
                    cardlight.color = Color.white;
                    cardlight.cullingMask = 1; //first layer
                }

                // EXITING lasts one frame: the light is reset, then the state returns to OUT.
                bonusDragState = BonusDragState.OUT;

                break;
        }
    }

    /// <summary>
    /// Returns false only on PlayerA's turn, and then only for any PlayerA card during
    /// CardOrBonusSelection, for PlayerA's chosen card during CardSelectionPopUp,
    /// QuizBonusOrAnswerSelection or AnswerSelected, or for PlayerB's chosen card once a card has
    /// been passed to the opponent. Example: on PlayerA's turn in AnswerSelected with chosenCard 2,
    /// PlayerA's card 2 responds but card 0 does not.
    /// </summary>
    public bool isCardNotInteractable()
    {
        if (eventManager.gameStatesManager.whosTurn != PlayerSide.PlayerA)
        {
            return true;
        }

        if (((player == PlayerSide.PlayerA &&
                     (eventManager.gameStatesManager.currentGameState == GameState.CardOrBonusSelection ||
                    (eventManager.gameStatesManager.playerA.gameSession.sessionLogic.chosenCard == cardIndex &&
                     (eventManager.gameStatesManager.currentGameState == GameState.CardSelectionPopUp ||
                     eventManager.gameStatesManager.currentGameState == GameState.QuizBonusOrAnswerSelection ||
                     eventManager.gameStatesManager.currentGameState == GameState.AnswerSelected)))) ||
                    (player == PlayerSide.PlayerB &&
                     eventManager.gameStatesManager.cardPassedToOpponent != null &&
                     eventManager.gameStatesManager.playerB.gameSession.sessionLogic.chosenCard == cardIndex)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void setLightColor()
    {
        // Types not listed here keep the previous pulsingColor.
        switch (BonusDrag.bonusDragged.type)
        {
            case BonusType.ChooseCategory:
                pulsingColor = QAContainer.colorMap[ColorType.Yellow];
                break;
            case BonusType.ChangeCard:
                pulsingColor = QAContainer.colorMap[ColorType.Red];
                break;
            case BonusType.SneakPeek:
                pulsingColor = QAContainer.colorMap[ColorType.Orange];
                break;
            case BonusType.FiftyFifty:
                pulsingColor = QAContainer.colorMap[ColorType.Green];
                break;
            case BonusType.DoubleTime:
                pulsingColor = QAContainer.colorMap[ColorType.Blue];
                break;
            case BonusType.ChooseAgain:
                pulsingColor = QAContainer.colorMap[ColorType.Purple];
                break;
            case BonusType.Luck:
                pulsingColor = Color.white;
                break;
        }

        // Subtracting (1 + sin)/12 darkens all channels together by 0 to about 0.17, giving a
        // brightness pulse. Luck's white instead shifts its channels at three rates by up to 0.25,
        // giving a shimmer.
        if (BonusDrag.bonusDragged.type == BonusType.Luck)
        {
            pulsingColor.r -= (1 + Mathf.Sin(time * 1.25f)) / 8;
            pulsingColor.g -= (1 + Mathf.Sin(time)) / 8;
            pulsingColor.b -= (1 + Mathf.Sin(time * 1.5f)) / 8;
        }
        else
        {
            pulsingColor.r -= (1 + Mathf.Sin(time)) / 12;
            pulsingColor.g -= (1 + Mathf.Sin(time)) / 12;
            pulsingColor.b -= (1 + Mathf.Sin(time)) / 12;
        }

        cardlight.color = pulsingColor;

        if (player == PlayerSide.PlayerA)
        {
            // Addition binds before the shift, so this is 1 << (9 + cardIndex). For card 2 that is
            // layer 11, mask 2048, and the light then affects only objects on that layer.
            cardlight.cullingMask = 1 << 9 + cardIndex; //9-12 - playerA lights
        }

        if (player == PlayerSide.PlayerB)
        {    
            cardlight.cullingMask = 1 << 12 + cardIndex; //12-16 - playerB lights
        }
    }

    /// <summary>
    /// Called by BonusDrag after it spends one count; passes the held bonus and this card's index
    /// on.
    /// </summary>
    public void applyBonus()
    {
        print(bonusDragState.ToString());
        eventManager.bonusApplied(BonusDrag.bonusDragged, cardIndex);
    }


    void OnMouseEnter()
    {
        if (isCardNotInteractable()) return;

        if (BonusDrag.isBonusDragged && bonusDragState == BonusDragState.OUT)
        {
            bonusDragState = BonusDragState.ENTERING;
        }
    }

    void OnMouseOver()
    {
        if (isCardNotInteractable()) return;

        // Releasing a drag while the cursor rests here sets EXITING, which resets the light on the
        // next Update.
        if (BonusDrag.isBonusDragged)
        {
            if (bonusDragState == BonusDragState.ENTERING)
            {
                bonusDragState = BonusDragState.OVER;
            }
        }
        else
        {
            bonusDragState = BonusDragState.EXITING;
        }
    }

    void OnMouseExit()
    {
        if (isCardNotInteractable()) return;

        bonusDragState = BonusDragState.EXITING;
    }

    void OnMouseDown()
    {
        if (isCardNotInteractable()) return;

        print("cardclicked" + cardIndex);

        // A click while a bonus hovers in OVER is not treated as choosing the card.
        if (bonusDragState != BonusDragState.OVER )
        {
            eventManager.GetComponent<EventsManager>().cardClicked(cardIndex, player);
        }
    }

}
