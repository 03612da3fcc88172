/*
 * Deals, scores and removes the question cards in each player's three-slot hand, using two static
 * references, cardBuilder and gameStatesManager, that the dealing, scoring and positioning methods
 * need assigned first. After a card is played, putOffCard drops it from the hand and
 * cardsOnTheTable1/2 refill the gaps by reading the slot number stored on each remaining card.
 * Throughout, addCard keeps lastCardDealIndex ordered from oldest to newest dealt slot.
 * findBonuses records same-coloured neighbours in bonusMergeCards, getBonuses turns them into a
 * bonus and its animations, and deleteBonusCards drops all of them but the newest dealt one,
 * picked by findMergePosition. answerSelected scores the answer slots that
 * enableCardContentAndShuffleAnswers filled in shuffled order.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMechanics : MonoBehaviour
{
    /// <summary>
    /// Builds each new card object for the two addCard overloads; nothing in this class assigns it.
    /// </summary>
    public static CardBuilder cardBuilder;
    /// <summary>
    /// Shared game state used by most methods here: the players, the passed-card flag and object,
    /// the deal point, the animator controllers and parameter names, the answer highlights and the
    /// OnUpdateFinished flag.
    /// </summary>
    public static GameStatesManager gameStatesManager;

    /// <summary>
    /// Refills a hand that has lost one card by finding the missing slot from the cardIndex stored
    /// on the first two remaining cards, then dealing a card into that slot.
    /// </summary>
    public static void cardsOnTheTable1(UserAccount player, Dictionary<PlayerSide, UserAccount> players, Dictionary<PlayerSide, GameObject> cardPosition)
    {
        // Example: remaining cards carry slot numbers 0 and 2, so cards[1].cardIndex is 2, not 1,
        // and the card is inserted at position 1.
        if (players[player.playerSide].gameSession.sessionLogic.cards[0].GetComponent<CardClickEventListener>().cardIndex == 0)
        {
            if (players[player.playerSide].gameSession.sessionLogic.cards[1].GetComponent<CardClickEventListener>().cardIndex == 1)
            {
                // Slots 0 and 1 are both in place, so the gap is slot 2 and the card is appended
                // at the end instead of inserted.
                addCard(players[player.playerSide].gameSession.sessionLogic.cards, 2, cardPosition[player.playerSide], false, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
            }
            else
            {
                addCard(players[player.playerSide].gameSession.sessionLogic.cards, 1, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
            }
        }
        else
        {
            // The first remaining card is not slot 0, so slot 0 is the gap and the new card goes
            // to the front.
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 0, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
        }
    }


    /// <summary>
    /// Same gap detection as the overload above, but each card is built from the given category
    /// through the category overload of addCard.
    /// </summary>
    public static void cardsOnTheTable1(UserAccount player, Dictionary<PlayerSide, UserAccount> players, Dictionary<PlayerSide, GameObject> cardPosition, int cardCategory)
    {
        if (players[player.playerSide].gameSession.sessionLogic.cards[0].GetComponent<CardClickEventListener>().cardIndex == 0)
        {
            if (players[player.playerSide].gameSession.sessionLogic.cards[1].GetComponent<CardClickEventListener>().cardIndex == 1)
            {
                addCard(players[player.playerSide].gameSession.sessionLogic.cards, 2, cardPosition[player.playerSide], false, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players, cardCategory);
            }
            else
            {
                addCard(players[player.playerSide].gameSession.sessionLogic.cards, 1, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players, cardCategory);
            }
        }
        else
        {
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 0, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players, cardCategory);
        }
    }

    /// <summary>
    /// Refills a hand that has only one card left, working out the two missing slots from the kept
    /// card's stored slot number.
    /// </summary>
    public static void cardsOnTheTable2(UserAccount player, Dictionary<PlayerSide, UserAccount> players, Dictionary<PlayerSide, GameObject> cardPosition)
    {
        if (player.gameSession.sessionLogic.cards[0].GetComponent<CardClickEventListener>().cardIndex == 0)
        {
            // Slot 1 is appended before slot 2 so the list ends up in slot order 0, 1, 2.
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 1, cardPosition[player.playerSide], false, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 2, cardPosition[player.playerSide], false, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
        }
        else if (player.gameSession.sessionLogic.cards[0].GetComponent<CardClickEventListener>().cardIndex == 1)
        {
            // Inserting slot 0 first moves the kept slot-1 card to position 1, so the append then
            // lands slot 2 at position 2.
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 0, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 2, cardPosition[player.playerSide], false, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
        }
        else
        {
            // The kept card is slot 2: inserting at 0 gives [new0, old2], then inserting at 1
            // gives [new0, new1, old2].
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 0, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
            addCard(players[player.playerSide].gameSession.sessionLogic.cards, 1, cardPosition[player.playerSide], true, players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex, player, players);
        }
    }

    /// <summary>
    /// Creates one card, puts it at list position index (appended when insert is false), marks it
    /// as the newest dealt slot and starts it from the shared deal point with its side's animator
    /// controller.
    /// </summary>
    public static void addCard(List<GameObject> cards, int index, GameObject cardsPosition, bool insert, List<int> lastCardDealIndex, UserAccount player, Dictionary<PlayerSide, UserAccount> players)
    {
        // The new card is stamped with the slot number it fills, which is what cardsOnTheTable1/2
        // read later to find gaps.
        GameObject go = GameMechanics.cardBuilder.AddPrefabCard();
        if (insert == false)
        {
            cards.Add(go);
        }
        else
        {
            cards.Insert(index, go);

        }

        go.GetComponent<CardClickEventListener>().cardIndex = index;


        //lastCardDealIndex
        int temp = players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex[players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.IndexOf(index)];
        // Together with the read above, moves slot number index to the end of the session's
        // lastCardDealIndex reached through players, so the list runs from least to most recently
        // dealt; e.g. [0,1,2] with index 0 becomes [1,2,0]. index must already be in the list, or
        // IndexOf gives -1 and the read throws.
        players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.RemoveAt(players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.IndexOf(index));
        players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.Add(temp);
        //lastCardDealIndex

        go.transform.parent = cardsPosition.transform;
        // Multiplies the holder's local scale into the prefab's own scale per axis, after
        // parenting, so the card keeps the holder's proportions.
        go.transform.localScale = new Vector3(cardsPosition.transform.localScale.x * go.transform.localScale.x, cardsPosition.transform.localScale.y * go.transform.localScale.y, cardsPosition.transform.localScale.z * go.transform.localScale.z);

        // Every card starts at the same deal point; the animator then carries it to its slot.
        go.transform.position = gameStatesManager.cardPositions.transform.position;

        // Controllers 0-2 belong to PlayerA slots and 3-5 to PlayerB slots, so PlayerB adds 3 to
        // the slot number.
        int value = 0;
        if (player.playerSide == PlayerSide.PlayerB)
            value = 3;

        // Example: PlayerB filling slot 1 gets animatorControllers[4]; this matches the i + 3
        // choice in positionCards.
        go.GetComponent<Animator>().runtimeAnimatorController = gameStatesManager.animatorControllers[index + value];
        // The parameter name comes from cardAnim for this side; 1 is the same value findBonuses
        // later sets on every card after a refill.
        go.GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[player.playerSide], 1);
    }
    /// <summary>
    /// Identical to the overload above except that the card is built for the player from the given
    /// category.
    /// </summary>
    public static void addCard(List<GameObject> cards, int index, GameObject cardsPosition, bool insert, List<int> lastCardDealIndex, UserAccount player, Dictionary<PlayerSide, UserAccount> players, int cardCategory)
    {
        GameObject go = GameMechanics.cardBuilder.AddPrefabCardByCategory(player, cardCategory);
        if (insert == false)
        {
            cards.Add(go);
        }
        else
        {
            cards.Insert(index, go);

        }

        go.GetComponent<CardClickEventListener>().cardIndex = index;


        //lastCardDealIndex
        int temp = players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex[players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.IndexOf(index)];
        // Moves this slot number to the newest end of lastCardDealIndex, as in the other overload.
        players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.RemoveAt(players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.IndexOf(index));
        players[player.playerSide].gameSession.sessionLogic.lastCardDealIndex.Add(temp);
        //lastCardDealIndex

        go.transform.parent = cardsPosition.transform;
        go.transform.localScale = new Vector3(cardsPosition.transform.localScale.x * go.transform.localScale.x, cardsPosition.transform.localScale.y * go.transform.localScale.y, cardsPosition.transform.localScale.z * go.transform.localScale.z);

        go.transform.position = gameStatesManager.cardPositions.transform.position;

        int value = 0;
        if (player.playerSide == PlayerSide.PlayerB)
            value = 3;

        // Controller index is the slot plus 3 for PlayerB, as above.
        go.GetComponent<Animator>().runtimeAnimatorController = gameStatesManager.animatorControllers[index + value];
        go.GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[player.playerSide], 1);
    }

    /// <summary>
    /// Scores one answer on the active card: index 0-3 is an answer slot and 5 means time ran out.
    /// It records the answer type, counters and flags and highlights answers, then sets
    /// OnUpdateFinished, except when a wrong answer uses up the choose-again bonus.
    /// </summary>
    public static void answerSelected(int index, PlayerSide whosTurn)
    {
        GameObject go = null;
        // A card passed to the opponent is not in the answering player's hand, so it is read from
        // gameStatesManager instead of by chosenCard.
        if (gameStatesManager.isCardPassedToOpponent)
        {
            go = gameStatesManager.cardPassedToOpponent;
        }
        else
        {
            go = gameStatesManager.players[whosTurn].gameSession.sessionLogic.cards[gameStatesManager.players[whosTurn].gameSession.sessionLogic.chosenCard];
        }

        // Bots get their answering time from the bot; humans get what is left on the card's slider
        // timer.
        if (gameStatesManager.players[whosTurn].playerType == PlayerType.AUTOMATIC_LOCAL)
        {

            gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.remainingTime = gameStatesManager.players[whosTurn].bot.getAnsweringTime();
        }
        else
        {
            // With the DoubleTime bonus in use, the remaining time already stored is left as it
            // is.
            if (!gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.usedBonuses.Contains(BonusType.DoubleTime))
                gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.remainingTime = go.GetComponentInChildren<SliderTimer>().currentTimer;

        }
        // 5 is the out-of-time value; it is counted as an incorrect answer and the correct answer
        // is revealed.
        if (index == 5)
        {
            gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.answerType = UserAccount.AnswerType.OUTOFTIME;
            gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.incorrectAnswers++;
            gameStatesManager.players[whosTurn].gameSession.sessionLogic.isOutOfTime = true;
            gameStatesManager.players[whosTurn].gameSession.sessionLogic.isAnswerCorrect = false;
            gameStatesManager.players[whosTurn].gameSession.sessionLogic.isChooseAgainBonusActive = false;

            //set good answer color
            for (int i = 0; i < 4; i++)
            {
                // Stops at the first correct answer among the four; if none is correct,
                // currentGoodAnswer keeps its earlier value.
                if (go.GetComponent<CardController>().answers[i].isAnswerCorrect())
                {
                    go.GetComponent<CardController>().answerObjects[i].GetComponent<UnityEngine.UI.Image>().color = Color.white;
                    gameStatesManager.currentGoodAnswer = go.GetComponent<CardController>().answerObjects[i].GetComponent<UnityEngine.UI.Image>();
                    break;
                }
            }

            gameStatesManager.OnUpdateFinished = true;
        }
        else
        {
            // answers are in the order set by enableCardContentAndShuffleAnswers, so index is a
            // screen slot, not the question's own answer order.
            if (go.GetComponent<CardController>().answers[index].isAnswerCorrect())
            {
                gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.answerType = UserAccount.AnswerType.CORRECT;
                // The timer is reset and disabled so it cannot run on after the answer is
                // accepted.
                go.GetComponentInChildren<SliderTimer>().reset();
                go.GetComponentInChildren<SliderTimer>().enabled = false;
                go.GetComponent<CardController>().answerObjects[index].GetComponent<UnityEngine.UI.Image>().color = Color.white;
                gameStatesManager.currentGoodAnswer = go.GetComponent<CardController>().answerObjects[index].GetComponent<UnityEngine.UI.Image>();
                // Clears any wrong-answer highlight left from an earlier pick on this card under
                // the choose-again bonus.
                gameStatesManager.currentBadAnswer = null;
                gameStatesManager.players[whosTurn].gameSession.sessionLogic.isAnswerCorrect = true;
                gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.correctAnswers++;
                // A correct answer ends the choose-again bonus as well, so it cannot carry over to
                // the next card.
                gameStatesManager.players[whosTurn].gameSession.sessionLogic.isChooseAgainBonusActive = false;

                // Per-colour correct counts in overallStatistics are kept only for PlayerA, keyed
                // by the colour of the card's question.
                if (whosTurn == PlayerSide.PlayerA)
                    gameStatesManager.players[whosTurn].gameSession.overallStatistics.cardColorCorrectAnswers[QAContainer.questionMap[go.GetComponent<CardController>().questionCode].getEnumColor()]++;

                gameStatesManager.OnUpdateFinished = true;

            }

            else
            {
                gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.answerType = UserAccount.AnswerType.INCORRECT;


                // The wrong answer's button is disabled so the same choice cannot be picked again
                // under the choose-again bonus.
                go.GetComponent<CardController>().answerObjects[index].GetComponent<UnityEngine.UI.Button>().enabled = false;
                go.GetComponent<CardController>().answerObjects[index].GetComponent<UnityEngine.UI.Image>().color = Color.black;
                go.GetComponent<CardController>().answerObjects[index].GetComponentInChildren<UnityEngine.UI.Text>().color = Color.white;
                gameStatesManager.currentBadAnswer = go.GetComponent<CardController>().answerObjects[index].GetComponent<UnityEngine.UI.Image>();

                // The timer is paused first; the branches below either zero it or restart it.
                go.GetComponentInChildren<SliderTimer>().enabled = false;

                // Without the choose-again bonus a wrong answer ends the question: the timer goes
                // to zero, the correct answer is shown and the miss is counted.
                if (!gameStatesManager.players[whosTurn].gameSession.sessionLogic.isChooseAgainBonusActive)
                {
                    go.GetComponentInChildren<SliderTimer>().setToZero();

                    // Same first-correct-answer search as in the out-of-time branch.
                    for (int i = 0; i < 4; i++)
                    {
                        if (go.GetComponent<CardController>().answers[i].isAnswerCorrect())
                        {
                            go.GetComponent<CardController>().answerObjects[i].GetComponent<UnityEngine.UI.Image>().color = Color.white;
                            gameStatesManager.currentGoodAnswer = go.GetComponent<CardController>().answerObjects[i].GetComponent<UnityEngine.UI.Image>();

                            break;
                        }
                    }

                    gameStatesManager.players[whosTurn].gameSession.sessionLogic.isAnswerCorrect = false;
                    gameStatesManager.players[whosTurn].gameSession.currentSessionStatistics.incorrectAnswers++;

                    gameStatesManager.OnUpdateFinished = true;
                }
                else
                {
                    // Choose-again: the timer resumes and the bonus is used up, so a second wrong
                    // answer on this card takes the branch above.
                    go.GetComponentInChildren<SliderTimer>().enabled = true;
                    gameStatesManager.players[whosTurn].gameSession.sessionLogic.isChooseAgainBonusActive = false;


                   // OnUpdateFinished stays unset here, leaving the question open; an analytics
                   // custom event records the question code, the correctness and the answer index.
                   var parameters = new Dictionary<string, object>();
                   parameters["kod_pytaia"] = go.GetComponent<CardController>().questionCode;
                   parameters["prawidlowa_odp"] = go.GetComponent<CardController>().answers[index].isAnswerCorrect();
                   parameters["index_odp"] = index;
                   UnityEngine.Analytics.Analytics.CustomEvent("Odpowidzi", parameters);

                }
            }
        }
    }
    /// <summary>
    /// Turns the merge slots found by findBonuses into a bonus: two same-coloured cards give a
    /// bonus chosen by their colour, three give Luck. PlayerA also gets the bonus text and
    /// particles; both sides get merge animations on the cards.
    /// </summary>
    public static void getBonuses(PlayerSide player, Dictionary<PlayerSide, UserAccount> players)
    {
        // Only pairs or triples are merges; with 0 or 1 entries nothing happens.
        if (players[player].gameSession.sessionLogic.bonusMergeCards.Count > 1)
        {
            // The merge position is the most recently dealt merge card; it plays the distinct
            // animation and is the card deleteBonusCards keeps.
            int mergePositionPlayer = GameMechanics.findMergePosition(player, players);

            string bonusText = string.Empty;
            UnityEngine.UI.Text bonusMergeType = null;
            GameObject particles = null;

            if (player == PlayerSide.PlayerA)
            {
                // The text and particles go over the first merge slot other than the merge
                // position; e.g. merge slots {1,2} with position 2 give slot 1, the middle.
                switch (findMergeTextPosition(PlayerSide.PlayerA, players, mergePositionPlayer))
                {
                    case 0:
                        bonusMergeType = gameStatesManager.mergeBonusLeft;
                        particles = gameStatesManager.particleLeft;
                        break;
                    case 1:
                        bonusMergeType = gameStatesManager.mergeBonusMiddle;
                        particles = gameStatesManager.particleMiddle;
                        break;
                    case 2:
                        bonusMergeType = gameStatesManager.mergeBonusRight;
                        particles = gameStatesManager.particleRight;
                        break;
                }
            }

            // A count of 2 means a colour merge; the bonus depends on the colour of the first
            // merge card's question.
            if (players[player].gameSession.sessionLogic.bonusMergeCards.Count == 2)  // bonus color merge
            {
                bonusText = "bonus:\n";

                // Blue gives DoubleTime, Green FiftyFifty, Orange SneakPeek, Yellow
                // ChooseCategory, Red ChangeCard and Purple ChooseAgain; for PlayerA the particles
                // take the colour's display colour from QAContainer.colorMap.
                switch (QAContainer.questionMap[players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[0]].GetComponent<CardController>().questionCode].getEnumColor())
                {
                    case ColorType.Blue:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.DoubleTime;
                        bonusText += LanguageSwitcher.instance.translationDictionary["double time"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                               particles.GetComponent <ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Blue];                            
                        }
                        break;

                    case ColorType.Green:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.FiftyFifty;
                        bonusText += LanguageSwitcher.instance.translationDictionary["fifty fifty"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                            particles.GetComponent<ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Green];
                        }
                        break;

                    case ColorType.Orange:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.SneakPeek;
                        bonusText += LanguageSwitcher.instance.translationDictionary["sneak peek"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                            particles.GetComponent<ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Orange];
                        }
                        break;

                    case ColorType.Yellow:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.ChooseCategory;
                        bonusText += LanguageSwitcher.instance.translationDictionary["choose category"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                            particles.GetComponent<ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Yellow];
                        }
                        break;

                    case ColorType.Red:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.ChangeCard;
                        bonusText += LanguageSwitcher.instance.translationDictionary["change card"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                            particles.GetComponent<ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Red];
                        }
                        break;

                    case ColorType.Purple:
                        players[player].gameSession.sessionLogic.bonusToReceive = BonusType.ChooseAgain;
                        bonusText += LanguageSwitcher.instance.translationDictionary["choose again"].getTranslation(LanguageSwitcher.currentLang);
                        if (player == PlayerSide.PlayerA)
                        {
                            particles.GetComponent<ParticleSystem>().startColor = QAContainer.colorMap[ColorType.Purple];
                        }
                        break;
                }
            }
            else
            {
                // Three matching cards always give Luck, whatever their colour, with white
                // particles.
                players[player].gameSession.sessionLogic.bonusToReceive = BonusType.Luck;
                if (player == PlayerSide.PlayerA)
                {
                    particles.GetComponent<ParticleSystem>().startColor = Color.white;
                }
                bonusText = "bonus:\n";
                bonusText += LanguageSwitcher.instance.translationDictionary["luck"].getTranslation(LanguageSwitcher.currentLang);
            }

            // Only PlayerA shows the bonus text; the OnOff animator parameter is set to -1 on the
            // text object.
            if (player == PlayerSide.PlayerA)
            {
                bonusMergeType.text = bonusText;
                bonusMergeType.gameObject.GetComponent<Animator>().SetInteger("OnOff", -1);
                for (int i = 0; i < players[player].gameSession.sessionLogic.bonusMergeCards.Count; i++)
                {
                    // As findBonuses fills it, the list is {0,1,2}, {0,1} or {1,2}, so without
                    // slot 2 the pair is {0,1}. PlayerA uses CardAnimA 16/17 for a triple, 13/12
                    // for {0,1} and 15/14 for {1,2}, the first value going to the merge position.
                    if (players[player].gameSession.sessionLogic.bonusMergeCards.Count == 3)
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 16); 
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 17);
                        }
                    }

                    else if (players[player].gameSession.sessionLogic.bonusMergeCards.Contains(2) == false)
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 13);
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 12);
                        }
                    }
                    else
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 15);
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimA", 14);
                        }
                    }
                }
            }
            else
            {
                // PlayerB uses CardAnimB 13/14 for a triple, 10/9 for {0,1} and 11/12 for {1,2},
                // the first value going to the merge position.
                for (int i = 0; i < players[player].gameSession.sessionLogic.bonusMergeCards.Count; i++)
                {
                    if (players[player].gameSession.sessionLogic.bonusMergeCards.Count == 3)
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 13);
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 14);
                        }
                    }
                    else if (players[player].gameSession.sessionLogic.bonusMergeCards.Contains(2) == false)
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 10);
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 9);
                        }
                    }
                    else
                    {
                        if (players[player].gameSession.sessionLogic.bonusMergeCards[i] == mergePositionPlayer)
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 11);
                        }
                        else
                        {
                            players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[i]].GetComponent<Animator>().SetInteger("CardAnimB", 12);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes every merge card from the hand except the one at the merge position, then leaves
    /// bonusMergeCards empty for the next findBonuses.
    /// </summary>
    public static void deleteBonusCards(PlayerSide player, Dictionary<PlayerSide, UserAccount> players)
    {
        // Dropping the merge position from the list first is what keeps that card in the hand.
        players[player].gameSession.sessionLogic.bonusMergeCards.Remove(findMergePosition(player, players));


        // Removes cards in the list's order; this relies on the entries being ascending, as
        // findBonuses adds them.
        while (players[player].gameSession.sessionLogic.bonusMergeCards.Count > 0)
        {
            // The card is looked up before removal because removing it shifts the later cards down
            // by one.
            GameObject card = players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.bonusMergeCards[0]];
            players[player].gameSession.sessionLogic.cards.Remove(card);

            players[player].gameSession.sessionLogic.bonusMergeCards.RemoveAt(0);

            // Each remaining slot number drops by one to follow that shift; e.g. {0,2} becomes {1}
            // after cards[0] goes, which again points at the old slot-2 card.
            for (int i = 0; i < players[player].gameSession.sessionLogic.bonusMergeCards.Count; i++)
            {
                players[player].gameSession.sessionLogic.bonusMergeCards[i]--;
            }
        }

        // The loop has already emptied the list by here; Clear leaves it empty whatever the loop
        // did.
        players[player].gameSession.sessionLogic.bonusMergeCards.Clear();


    }
    /// <summary>
    /// Tops up a hand short of three cards, drops null entries at positions 0-2, then compares the
    /// colours of positions 0, 1 and 2 and appends any matching neighbours to bonusMergeCards.
    /// </summary>
    public static void findBonuses(PlayerSide player, Dictionary<PlayerSide, UserAccount> players)
    {
        // cardCompletion is asked to refill, then every card of both players gets its side's
        // animation parameter set to 1, as addCard does for a new card.
        if (players[player].gameSession.sessionLogic.cards.Count < 3)
        {
            gameStatesManager.cardCompletion();

            for (int i = 0; i < gameStatesManager.playerA.gameSession.sessionLogic.cards.Count; i++)
            {
                gameStatesManager.playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[PlayerSide.PlayerA], 1);
            }

            for (int i = 0; i < gameStatesManager.playerB.gameSession.sessionLogic.cards.Count; i++)
            {
                gameStatesManager.playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[PlayerSide.PlayerB], 1);
            }
        }

        // Each null check runs after earlier removals, so it tests the list as already shifted; after
        // a removal slot 2 may be gone, and the refill below makes up the hand.
        if (players[player].gameSession.sessionLogic.cards[0] == null)
        {
            // A null entry here is a card object that no longer exists; removing it shifts the
            // later entries down.
            players[player].gameSession.sessionLogic.cards.RemoveAt(0);
        }

        if (players[player].gameSession.sessionLogic.cards[1] == null)
        {
            players[player].gameSession.sessionLogic.cards.RemoveAt(1);
        }

        // Position 2 is checked only while the list is still long enough, since earlier removals
        // may have shortened it.
        if (players[player].gameSession.sessionLogic.cards.Count > 2 && players[player].gameSession.sessionLogic.cards[2] == null)
        {
            players[player].gameSession.sessionLogic.cards.RemoveAt(2);
        }

        
        // Same top-up as above, now for slots left empty by the null removals.
        if(players[player].gameSession.sessionLogic.cards.Count < 3)
        {
            gameStatesManager.cardCompletion();

            for (int i = 0; i < gameStatesManager.playerA.gameSession.sessionLogic.cards.Count; i++)
            {
                gameStatesManager.playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[PlayerSide.PlayerA], 1);
            }

            for (int i = 0; i < gameStatesManager.playerB.gameSession.sessionLogic.cards.Count; i++)
            {
                gameStatesManager.playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(gameStatesManager.cardAnim[PlayerSide.PlayerB], 1);
            }
        }
        
        

        // This reads positions 0, 1 and 2, so the hand must hold three cards by here. Only
        // adjacent runs are recorded: 0-1-2, 0-1 or 1-2; matching 0 and 2 around a different 1 is
        // not a merge.
        if (players[player].gameSession.sessionLogic.cards[0].GetComponent<CardController>().color.Equals(players[player].gameSession.sessionLogic.cards[1].GetComponent<CardController>().color))
        {
            // All three match, so the triple is recorded instead of the 0-1 pair.
            if (players[player].gameSession.sessionLogic.cards[0].GetComponent<CardController>().color.Equals(players[player].gameSession.sessionLogic.cards[2].GetComponent<CardController>().color))
            {
                players[player].gameSession.sessionLogic.bonusMergeCards.Add(0);
                players[player].gameSession.sessionLogic.bonusMergeCards.Add(1);
                players[player].gameSession.sessionLogic.bonusMergeCards.Add(2);
            }
            else
            {
                players[player].gameSession.sessionLogic.bonusMergeCards.Add(0);
                players[player].gameSession.sessionLogic.bonusMergeCards.Add(1);
            }
        }
        else if (players[player].gameSession.sessionLogic.cards[1].GetComponent<CardController>().color.Equals(players[player].gameSession.sessionLogic.cards[2].GetComponent<CardController>().color))
        {
            // Entries are appended without clearing, so the list must be empty beforehand, as
            // deleteBonusCards leaves it.
            players[player].gameSession.sessionLogic.bonusMergeCards.Add(1);
            players[player].gameSession.sessionLogic.bonusMergeCards.Add(2);
        }
    }

    /// <summary>
    /// Returns the most recently dealt slot that is also a merge slot, or -1 if none is.
    /// </summary>
    public static int findMergePosition(PlayerSide player, Dictionary<PlayerSide, UserAccount> players)
    {
        // lastCardDealIndex runs from oldest to newest, so scanning positions 2 down to 0 finds
        // the newest first; the list must hold at least three entries.
        for (int i = 2; i >= 0; i--)
        {
            for (int j = 0; j < players[player].gameSession.sessionLogic.bonusMergeCards.Count; j++)
            {
                // Example: lastCardDealIndex [2,0,1] and merge slots {0,1}: position 2 holds 1,
                // which is a merge slot, so 1 is returned.
                if (players[player].gameSession.sessionLogic.lastCardDealIndex[i] == players[player].gameSession.sessionLogic.bonusMergeCards[j])
                {
                    return players[player].gameSession.sessionLogic.lastCardDealIndex[i];
                }
            }
        }

        // Reached when bonusMergeCards is empty or none of its slots appear in the first three
        // dealt entries.
        return -1;
    }
    /// <summary>
    /// Returns the first merge slot, in list order, that is not the merge position, or -1 if there
    /// is none; getBonuses uses it to place the bonus text.
    /// </summary>
    public static int findMergeTextPosition(PlayerSide player, Dictionary<PlayerSide, UserAccount> players, int mergePosIndexPlayer)
    {
        for (int i = 0; i < players[player].gameSession.sessionLogic.bonusMergeCards.Count; i++)
        {
            if (players[player].gameSession.sessionLogic.bonusMergeCards[i] != mergePosIndexPlayer)
            {
                return players[player].gameSession.sessionLogic.bonusMergeCards[i];
            }
        }

        return -1;
    }

    /// <summary>
    /// Moves the card's z rotation one step toward destinationAngle; call it repeatedly until it
    /// returns true.
    /// </summary>
    public static bool rotateCard(GameObject card, float destinationAngle)
    {
        float newAngle = card.transform.eulerAngles.z;

        // Each step covers a tenth of the gap to a point 20 degrees past the destination, so the
        // angle crosses the destination after a finite number of steps instead of only nearing it;
        // e.g. destination 90 from 180 gives 180 + (70 - 180) / 10 = 169.
        newAngle += (destinationAngle - 20.0f - card.transform.eulerAngles.z) / 10.0f;

        // Falling below the destination snaps the angle to it; a start below the destination snaps
        // on the first call.
        if (newAngle < destinationAngle)
        {
            newAngle = destinationAngle;
        }


        card.transform.eulerAngles = new Vector3(card.transform.eulerAngles.x, card.transform.eulerAngles.y, newAngle);

        // Exact equality holds after the snap, so true marks the end of the rotation.
        if (newAngle == destinationAngle)
            return true;

        return false;
    }
    
    /// <summary>
    /// Turns a whole hand about the y axis toward destinationAngle; call it repeatedly until it
    /// returns true.
    /// </summary>
    public static bool rotateCards(List<GameObject> cards, float destinationAngle)
    {
        // Only the first card's angle drives the step and the result is given to every card, so
        // the list must not be empty.
        float newAngle = cards[0].transform.eulerAngles.y;

        // Steps a tenth of the way to 30 degrees past the destination so it is crossed in finite
        // time; e.g. destination 180 from 0 gives (210 - 0) / 10 = 21.
        newAngle += (destinationAngle + 30f - cards[0].transform.eulerAngles.y) / 10.0f;

        if (newAngle > destinationAngle)
        {
            newAngle = destinationAngle;
        }

        // All cards get the same y angle and keep their own x and z.
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.eulerAngles = new Vector3(cards[i].transform.eulerAngles.x, newAngle, cards[i].transform.eulerAngles.z);
        }

        if (newAngle == destinationAngle)
            return true;

        return false;
    }
    /// <summary>
    /// Stores the chosen slot, which answerSelected, enableCardContentAndShuffleAnswers and
    /// putOffCard read to find the active card.
    /// </summary>
    public static void chooseCard(int card, UserAccount playerA)
    {
        playerA.gameSession.sessionLogic.chosenCard = card;
        gameStatesManager.setOnUpdateFinished(true);
    }

    /// <summary>
    /// Shows the active card's question content and fills its four answer slots with the question's
    /// answers in random order.
    /// </summary>
    public static void enableCardContentAndShuffleAnswers(UserAccount player)
    {
        GameObject go = null;
        // A card passed to the opponent is used instead of the player's chosen card, as in
        // answerSelected.
        if (gameStatesManager.isCardPassedToOpponent)
        {
            go = gameStatesManager.cardPassedToOpponent;
        }
        else
        {
            go = player.gameSession.sessionLogic.cards[player.gameSession.sessionLogic.chosenCard];
        }

        go.GetComponent<CardController>().cardQA.SetActive(true);

        List<QAContainer.Answer> answers = new List<QAContainer.Answer>();

        // The answers are always read from QAContainer by the card's question code, so this works
        // whatever order the card showed before.
        for (int i = 0; i < 4; i++)
        {
            answers.Add(QAContainer.questionMap[go.GetComponent<CardController>().questionCode].getAnswer(i));
        }

        QAContainer.Shuffle(answers);
        for (int i = 0; i < 4; i++)
        {
            // After this, answer slot i holds answers[i], which answerSelected checks through
            // CardController.answers.
            go.GetComponent<CardController>().setAnswer(i, answers[i]);
        }
    }

    /// <summary>
    /// Takes the active card out of play: hides its content, stops its timer, sets its animator's
    /// Reset flag, drops it from the hand unless it was passed, and hands it to DestroyObj.
    /// </summary>
    public static void putOffCard(UserAccount player)
    {
        GameObject go = null;
        if (gameStatesManager.isCardPassedToOpponent)
        {
            go = gameStatesManager.cardPassedToOpponent;
        }
        else
        {
            go = player.gameSession.sessionLogic.cards[player.gameSession.sessionLogic.chosenCard];
        }

        go.GetComponent<CardController>().cardQA.SetActive(false);
        go.GetComponentInChildren<SliderTimer>().enabled = false;

        go.GetComponent<Animator>().SetBool("Reset", true);

        // A passed card is not in this player's hand list, so only a card from the hand is removed
        // at chosenCard.
        if (!gameStatesManager.isCardPassedToOpponent)
        {
            player.gameSession.sessionLogic.cards.RemoveAt(player.gameSession.sessionLogic.chosenCard);
        }
        // The hand entry is removed before this call, so the list no longer points at the card;
        // later refills find the gap from the slot numbers of the cards left.
        go.GetComponent<DestroyObj>().DestroyObject();
    }

    /// <summary>
    /// Sets up a full hand of exactly three cards for one side; any other count leaves the cards
    /// untouched.
    /// </summary>
    public static void positionCards(GameObject pos, List<GameObject> cards, GameObject cardPositions, PlayerSide player, RuntimeAnimatorController[] animatorControllers)
    {
        if (cards.Count == 3)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                // Each card's slot number is reset to its list position, which the refill methods
                // rely on.
                cards[i].GetComponent<CardClickEventListener>().cardIndex = i;
                if (player == PlayerSide.PlayerA)
                {
                    // PlayerA cards use layers 9-11 and PlayerB cards 12-14, one per slot; e.g.
                    // PlayerB slot 2 is layer 14.
                    cards[i].layer = 9 + i;
                    cards[i].GetComponent<CardClickEventListener>().cardlight = gameStatesManager.cardLight;
                }
                else
                {
                    cards[i].layer = 12 + i;
                    cards[i].GetComponent<CardClickEventListener>().cardlight = gameStatesManager.cardLight;
                }

                cards[i].GetComponent<CardClickEventListener>().player = player;
                cards[i].transform.parent = pos.transform;

                // PlayerB cards take controllers 3-5 and face (0, 180, 180); PlayerA cards take
                // 0-2 and face (0, 0, 180); both start at the deal point.
                if (player == PlayerSide.PlayerB)
                {
                    cards[i].transform.position = cardPositions.transform.position;
                    cards[i].GetComponent<Animator>().runtimeAnimatorController = animatorControllers[i + 3];
                    cards[i].GetComponent<Animator>().SetBool("Reset", false);
                    cards[i].transform.eulerAngles = new Vector3(0.0f, 180.0f, 180.0f);
                }
                else
                {
                    cards[i].transform.position = cardPositions.transform.position;
                    cards[i].GetComponent<Animator>().runtimeAnimatorController = animatorControllers[i];
                    cards[i].GetComponent<Animator>().SetBool("Reset", false);
                    cards[i].transform.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
                }

                // Unlike addCard, which multiplies in the holder's scale, this sets local scale to
                // exactly 1 on every axis.
                cards[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }
}
