/*
 * Statement kinds: round markers, turn notices, category prompts, right or wrong answers split by
 * player and top or bottom, and card outcomes.
 */
using UnityEngine;

public enum StatementType {Round, EndRound, YourTurn, OpponentTurn, ChooseCategory, ChooseCategoryOrBonus,
	OpponentAnswersYourCard, OpponentAnswersHisCard, OpponentRightAnswerTop,
	OpponentWrongAnswerTop, OpponentRightAnswerBottom, OpponentWrongAnswerBottom,
	YourRightAnswerTop, YourWrongAnswerTop, YourRightAnswerBottom,
	YourWrongAnswerBottom, YouGetCard, OpponentGetsCard,
	CardReturnsToDeck, WaitingForOpponent, AnswerOpponentsCard}
