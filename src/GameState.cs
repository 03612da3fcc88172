/*
 * Lists the game's states in order, from the network check and initialization through dealing,
 * turn steps, card bonuses and answer handling to Summary and GameEndAd.
 */
using UnityEngine;

public enum GameState{
	CheckForNetwork,
	Initialization,
	VersusScreen,
	BonusReward,
	Deal,
	ChooseRandomPlayer,
	CardComplement,
	BonusChecks,
	ReceiveBonus,
	TurnStart,
	CardOrBonusSelection,
	CardBonusChooseCategory,
	CardBonusSneakPeek,
	CardBonusExchangeCard,
	CardBonusLuck,
	CardSelectionPopUp,
	QuizBonusOrAnswerSelection,
	CardPassToOpponent,
	TurnEnd,
	AnswerSelected,
	RotateCard,
	Summary,
	GameEndAd,
}
