using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A player's or a bot's account: look, settings, deck and statistics. UserAccountManager saves and
/// loads it with XmlSerializer, so every public field round-trips; the cards of the match in play
/// (SessionLogic) are not saved.
/// </summary>
[Serializable]
public class UserAccount
{
	public enum AnswerType { CORRECT, INCORRECT, OUTOFTIME }

	public static class genders
	{
		public const int male = 0;
		public const int female = 1;
	}

	[Serializable]
	public class Unlockable
	{
		public bool unlocked;
		public bool notify;

		/// <summary>
		/// Only a locked item changes, so the notice is raised once, when it unlocks.
		/// </summary>
		public void unlock()
		{
			if (!unlocked)
			{
				unlocked = true;
				notify = true;
			}
		}
	}

	[Serializable]
	public class AnalisysTableRow
	{
		public string enemyDifficulty;
		public int wins;
		public int draw;
		public int losses;
		public int sessionCount;
		public float winsPercentage;
		public List<int> goodAnswers = new List<int>();
		public List<int> totalAnswers = new List<int>();
		public List<float> answerEffectivity = new List<float>();
	}

	[Serializable]
	public class OverallStatistics
	{
		public int xpPoints;
		public int xpLevel = 1;
		public int nextLevelPoints = 5000;
		public string title = "student";
		public string titleprefix = "average";
		public int gamesPlayed;
		public int wins;
		public int draws;
		public int losses;
		public int totalStars;
		public int stars0;
		public int stars1;
		public int stars2;
		public int stars3;
		public int stars4;
		public int lastRecord;
		public float totalPlayTime;
		public int survivalRecord;
		public int survivalCounter;
		public int lastSurvivalCounter;
		public bool survivalGameOver;
		public bool survivalContinue;
		public AnalisysTableRow[] analisysTable = new AnalisysTableRow[3];
		public SerializableDictionary<string, Unlockable> unlockables = new SerializableDictionary<string, Unlockable>();
		public SerializableDictionary<ColorType, int> cardColorCorrectAnswers = new SerializableDictionary<ColorType, int>();

		/// <summary>
		/// The three analysis rows with nine slots each, a count for each card colour and every
		/// unlockable, locked. A saved account's own values replace these when it is read.
		/// </summary>
		public OverallStatistics()
		{
			for (int i = 0; i < analisysTable.Length; i++)
			{
				analisysTable[i] = new AnalisysTableRow();
				for (int j = 0; j < 9; j++)
				{
					analisysTable[i].goodAnswers.Add(0);
					analisysTable[i].totalAnswers.Add(0);
					analisysTable[i].answerEffectivity.Add(0);
				}
			}
			for (int i = 0; i < cardColors.Length; i++)
			{
				cardColorCorrectAnswers[cardColors[i]] = 0;
				unlockables[cardColors[i].ToString()] = new Unlockable();
			}
			for (int i = 0; i < unlockableNames.Length; i++)
			{
				unlockables[unlockableNames[i]] = new Unlockable();
			}
		}
	}

	[Serializable]
	public class RankingGameStatistics
	{
		public int rank = 51;
		public int league = 10;
		public int winloseordraw;
		public int gamesPlayed;
		public int correctAnswers;
		public int stars;
		public float totalPlayTime;
	}

	[Serializable]
	public class QuizSubsession
	{
		public int questionCode;
		public int difficulty;
		public float remainingTime;
		public AnswerType answerType;
		public List<BonusType> usedBonuses = new List<BonusType>();
	}

	[Serializable]
	public class CardSubsession
	{
		public int extraMergePoints;
		public List<BonusType> usedBonuses = new List<BonusType>();
		public List<BonusType> gainedBonuses = new List<BonusType>();
	}

	[Serializable]
	public class SessionStatistics
	{
		public int points;
		public int sessionPoints;
		public int winPoints;
		public int winloseordraw;
		public int correctAnswers;
		public int incorrectAnswers;
		public float totalRemainingTime;
		public float totalTimeForAnswering;
		public int luckBonus;
		public int extraBonus;
		public bool levelRaised;
		public bool newRecord;
		public bool newRecordSurvival;
		public bool distinction;
		public bool[] stars = new bool[4];
		public int[] difficultyLevelCorrectCards = new int[3];
		public QuizSubsession currentQuizSubsession = new QuizSubsession();
		public CardSubsession currentCardSubsession = new CardSubsession();
		public List<QuizSubsession> quizSubsessions = new List<QuizSubsession>();
		public List<CardSubsession> cardSubsessions = new List<CardSubsession>();
	}

	/// <summary>
	/// The state of the match in play: the cards on the table are GameObjects, so it is not saved.
	/// </summary>
	public class SessionLogic
	{
		public List<GameObject> cards = new List<GameObject>();
		public List<int> lastCardDealIndex = new List<int>();
		public List<int> bonusMergeCards = new List<int>();
		public int chosenCard;
		public int chosenCardBonus;
		public int addCardCounter;
		public BonusType bonusToReceive = BonusType.Unassigned;
		public bool isAnswerCorrect;
		public bool isOutOfTime;
		public bool playThatCard;
		public bool isExchangeCardBonusActive;
		public bool isChooseAgainBonusActive;
		public bool isChooseCategoryBonusActive;
	}

	[Serializable]
	public class GameSession
	{
		public OverallStatistics overallStatistics = new OverallStatistics();
		public RankingGameStatistics rankingGameStatistics = new RankingGameStatistics();
		public SessionStatistics currentSessionStatistics = new SessionStatistics();
		[XmlIgnore]
		public SessionLogic sessionLogic = new SessionLogic();
	}

	public string nickname;
	public PlayerSide playerSide;
	public PlayerType playerType;
	public int gender;
	public int avatarSpriteIndex;
	public int avatarColorIndex;
	public int backgroundColorIndex;
	public int cardBannerIndex;
	public int quickgamesPlayed;
	public bool logged;
	public bool quickgameIntroShown;
	public bool standardgameIntroShown;
	public bool survivalgameIntroShown;
	public bool rankinggameIntroShown;
	public bool startVideoAdForBonusReward;
	public Bot bot;
	public LanguageSwitcher.TextLanguage currentLanguage = LanguageSwitcher.TextLanguage.NOT_SET;
	public float volume = 0f;
	public float volumeSpeech = 0f;
	public string seenListFileName;
	public List<int> playerCardsArray1080;
	public GameSession gameSession = new GameSession();

	private List<int> seenCodes = new List<int>();

	private static readonly string[] unlockableNames = {
		GameType.STANDARD_GAME.ToString(), GameType.RANKING_GAME.ToString(), GameType.SURVIVAL_MODE.ToString(),
		"AvatarMale_1", "AvatarMale_2", "AvatarMale_3", "AvatarFemale_1", "AvatarFemale_2", "AvatarFemale_3",
		"Card_1", "Card_2", "Card_3", "Card_4", "Background_1", "Background_2", "Background_3"
	};

	private static readonly ColorType[] cardColors = { ColorType.Red, ColorType.Orange, ColorType.Yellow, ColorType.Green, ColorType.Blue, ColorType.Purple };

	/// <summary>
	/// For XmlSerializer: the saved fields are filled in after this.
	/// </summary>
	public UserAccount()
	{
	}

	public UserAccount(Bot pbot)
	{
		nickname = pbot.nick;
		bot = pbot;
		playerSide = PlayerSide.PlayerB;
		playerType = PlayerType.AUTOMATIC_LOCAL;
		dealIfEmpty();
	}

	public UserAccount(string pnickname, PlayerSide pplayerSide, PlayerType pplayerType, int pgender, int pavatarSpriteIndex, int pavatarColorIndex)
	{
		nickname = pnickname;
		playerSide = pplayerSide;
		playerType = pplayerType;
		gender = pgender;
		avatarSpriteIndex = pavatarSpriteIndex;
		avatarColorIndex = pavatarColorIndex;
		startVideoAdForBonusReward = true;
		dealIfEmpty();
	}

	/// <summary>
	/// Takes the code at index out of the deck; an empty deck is dealt anew first.
	/// </summary>
	public int getNewQuestionCodeAt(int index)
	{
		dealIfEmpty();
		int code = playerCardsArray1080[index];
		playerCardsArray1080.RemoveAt(index);
		return code;
	}

	/// <summary>
	/// Reads the code at index and leaves it in the deck.
	/// </summary>
	public int sneakPeekQuestionCodeAt(int index)
	{
		dealIfEmpty();
		return playerCardsArray1080[index];
	}

	/// <summary>
	/// An account without a deck (a new one, or one whose deck ran out) is dealt a fresh one.
	/// </summary>
	private void dealIfEmpty()
	{
		if (playerCardsArray1080 == null || playerCardsArray1080.Count == 0)
		{
			playerCardsArray1080 = new CardSequenceGenerator().generateNewSequence();
		}
	}

	public void onCardSeen(int code)
	{
		if (!seenCodes.Contains(code))
		{
			seenCodes.Add(code);
		}
	}

	/// <summary>
	/// Saves the seen list in seenListFileName under PlayerManager.savepath.
	/// </summary>
	public void onEndSession()
	{
		if (string.IsNullOrEmpty(seenListFileName))
		{
			seenListFileName = nickname + "sList.dalsarel";
		}
		XmlSerializer serializer = new XmlSerializer(typeof(List<int>));
		using (var stream = new FileStream(Path.Combine(PlayerManager.savepath, seenListFileName), FileMode.Create))
		{
			serializer.Serialize(stream, seenCodes);
		}
	}

	public static bool myFileExist(string fileName)
	{
		return File.Exists(Path.Combine(PlayerManager.savepath, fileName));
	}

	public void loadSeenCodesList()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<int>));
		using (var stream = new FileStream(Path.Combine(PlayerManager.savepath, seenListFileName), FileMode.Open))
		{
			seenCodes = serializer.Deserialize(stream) as List<int>;
		}
	}

	/// <summary>
	/// Takes the seen codes out of the deck, so the profile meets new questions first.
	/// </summary>
	public void applySeenTo1080List()
	{
		if (playerCardsArray1080 == null)
		{
			return;
		}
		playerCardsArray1080.RemoveAll(code => seenCodes.Contains(code));
	}

	public void clearUnlockablesNotifications()
	{
		foreach (Unlockable unlockable in gameSession.overallStatistics.unlockables.Values)
		{
			unlockable.notify = false;
		}
	}

	/// <summary>
	/// The avatar colour unlocks once ten cards of that colour have been answered right.
	/// </summary>
	public void unlockAvatarColor(ColorType color)
	{
		if (gameSession.overallStatistics.cardColorCorrectAnswers[color] >= 10)
		{
			gameSession.overallStatistics.unlockables[color.ToString()].unlock();
		}
	}
}
