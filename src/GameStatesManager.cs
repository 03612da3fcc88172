/*
 * Runs a two-player quiz card match as a frame-driven state machine, together with its ads and
 * end-of-match statistics. Each frame, Update stretches delayTimer over animations still playing,
 * counts it down, calls the handler for currentGameState, and then steps subGameState from OnStart
 * to OnUpdate to OnEnd. Handlers set OnUpdateFinished to leave OnUpdate and set nextGameState to
 * choose the successor, which Update swaps in while resetting animationState, their sub-step
 * counter. Ad callbacks and public button methods move the flow on by changing animationState or
 * OnUpdateFinished. Handlers share players, whosTurn and the passed-card fields to find the card
 * in play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class GameStatesManager : MonoBehaviour {

	/// <summary>
	/// Maps each side to the animator integer parameter name that variablesSetOnce adds
	/// ("CardAnimA" or "CardAnimB"). A card's animator is driven through its owner's parameter, so
	/// a card passed to the opponent is still animated with the owner's key, which the handlers
	/// reach as cardAnim[opponent].
	/// </summary>
	public Dictionary <PlayerSide, string> cardAnim = new Dictionary<PlayerSide, string>();
	/// <summary>
	/// Set in Start and again in variablesSetForEveryReload, so after a simulation restart it still
	/// refers to this manager.
	/// </summary>
	public static GameStatesManager instance = null;

    /// <summary>
    /// Null whenever no banner exists. destroyBannerAd clears it, and showBannerAd requests a new
    /// banner when it finds null.
    /// </summary>
    public BannerView adMobBannerView;  

	/// <summary>
	/// Reset to 1 on each reload. CardComplement raises it when a new round begins and builds the
	/// "RUNDA " plus number translation key from it.
	/// </summary>
	public int roundCounter = 1;
	/// <summary>
	/// Static, so its value outlives a scene reload; variablesSetOnce sets it back to 0.
	/// </summary>
	public static int animationsInProgress;

	/// <summary>
	/// Sub-step counter inside the current state. Update sets it to 0 on every state change, and
	/// handlers, ad callbacks and button methods move it on. The same value means a different step
	/// in each state, and some states start it at -2, -1, 1 or 4 in their OnStart.
	/// </summary>
	public int animationState;

	/// <summary>
	/// Copied into QAContainer.colorPower before QAContainer.setMap fills the colour map in
	/// variablesSetOnce.
	/// </summary>
	public ColorBright colors = ColorBright.FINAL;

	/// <summary>
	/// Number of turns each side plays before the summary; GameStateTurnEnd compares both sides'
	/// addCardCounter with it.
	/// </summary>
	public int roundsPerSession;


	public Image gameBackground;
	public SpriteRenderer gameBackgroundSprite;

	/// <summary>
	/// Slots 0 and 1 of both players' avatar arrays are filled on each reload. Slot 3 is filled on
	/// reload for playerA only, and slot 2 when the summary opens.
	/// </summary>
	public Image[] playerAAvatars;
	public Image[] playerBAvatars;
	public Image[] playerAAvatarBgs;
	public Image[] playerBAvatarBgs;

	public Image currentGoodAnswer;
	public Image currentBadAnswer;

	/// <summary>
	/// Handed to GameMechanics.positionCards whenever a hand is laid out; element 0 is also
	/// assigned to the sneak-peek card.
	/// </summary>
	public RuntimeAnimatorController[] animatorControllers;
	
	public QAReader qaReader;
	public CardBuilder cardBuilder;

	public SoundManager soundManager;
	
	public GameSummaryController gameSummaryController;
	
	public LevelLoader levelLoader;
	
	public UserAccount playerA;
	public UserAccount playerB;
	
	/// <summary>
	/// Cleared and refilled with both accounts on each reload. Most handlers reach a player through
	/// players[whosTurn], so the same code serves whichever side has the move.
	/// </summary>
	public Dictionary<PlayerSide, UserAccount> players = new Dictionary<PlayerSide, UserAccount>();

	/// <summary>
	/// The state whose handler Update calls this frame.
	/// </summary>
	public GameState currentGameState;
	/// <summary>
	/// Successor picked by the handler. Update copies it into currentGameState right after the
	/// handler's OnEnd. BonusChecks picks it during OnUpdate, and bonusApplied can change it before
	/// CardOrBonusSelection ends.
	/// </summary>
	public GameState nextGameState;

	/// <summary>
	/// The state before the current one. CardComplement checks it for TurnStart to tell the start
	/// of a new round apart from a refill after a bonus.
	/// </summary>
	public GameState previousGameState;
	
	/// <summary>
	/// Phase inside currentGameState. OnStart runs for one frame, OnUpdate repeats until
	/// OnUpdateFinished is true, and OnEnd runs for one frame before the hand-over.
	/// </summary>
	public SubGameState subGameState;
	
	/// <summary>
	/// Seconds left to wait. Update raises it to cover running animations and subtracts
	/// Time.deltaTime every frame, so it goes negative once the wait has passed; handlers test
	/// &lt;= 0, or &lt; 0 in a few places.
	/// </summary>
	public float delayTimer;

	public Text playerANick;
	public Text playerBNick;
	public Text summaryNick;
	public Text survivalNick;

	public Text titleA;
	public Text titleB;
	
	public Text levelA;
	public Text levelB;

	/// <summary>
	/// Left, middle and right merge-bonus labels, filled from the three Text fields in
	/// variablesSetOnce. BonusChecks starts the labels whose animator "OnOff" value is -1 and
	/// indexes the matching particle effect by the same position.
	/// </summary>
	private GameObject[] mergeBonusTexts = new GameObject[3];
	public Text mergeBonusLeft;
	public Text mergeBonusMiddle;
	public Text mergeBonusRight;

	public GameObject rewardedAd;

	public GameObject particleLeft;
	public GameObject particleMiddle;
	public GameObject particleRight;
	
	public GameObject survivalYouSurvived;
	public GameObject survivalScreen;
	public GameObject survivalNewRecord;
	public GameObject survivalGameNum;
	public GameObject survivalScore;
	public GameObject survivalStatement;
		
	public GameObject overlayMenu;
	public GameObject gameSummary;
	public GameObject endGameText;
	
	/// <summary>
	/// Root of the animated scene objects. Update reads its animators to stretch delayTimer,
	/// optimize toggles its Text and Image components, and sceneCleanUp destroys any card still
	/// under it.
	/// </summary>
	public GameObject rootOfGOsWithAnimators;
	
	public GameObject arrows;
	public GameObject squares;
    /// <summary>
    /// Card anchor per side, filled in variablesSetOnce and passed to GameMechanics whenever cards
    /// are dealt or laid out.
    /// </summary>
    public Dictionary<PlayerSide, GameObject> cardPosition = new Dictionary<PlayerSide, GameObject>();
                  
    /// <summary>
    /// Built in variablesSetOnce from statementsArray, using the array index as the StatementType
    /// value. A null slot gets no entry, so looking up that statement throws KeyNotFoundException.
    /// </summary>
    public Dictionary<StatementType, GameObject> statementsMap = new Dictionary<StatementType, GameObject>();

	public GameObject popUpChooseCategory;
	
	public Light cardLight;
	
	/// <summary>
	/// Indexed by StatementType: slot i becomes statementsMap[(StatementType)i].
	/// </summary>
	public GameObject[] statementsArray;
	
	public GameObject baner1;
	public GameObject baner2;
	
	public GameObject zaslonaFejdowana;
	
	public GameObject versusScreen;
	
	public GameObject buttonDalej;
	public GameObject buttonBack;
	
	public GameObject player1pointsText;
	public GameObject player2pointsText;
	
	public GameObject answeredCards;
	
	public GameObject cardSelectedPopUp;
	
	public GameObject playerACardsPosition;
	public GameObject centerPosition;
	public GameObject defaultScale;
    public GameObject playerBCardsPosition;
    
    /// <summary>
    /// Holds only PlayerA's bonus bar; calculateAndSaveUserStatistics reads it for PlayerA alone.
    /// </summary>
    public Dictionary<PlayerSide, GameObject> playerBonuses = new Dictionary<PlayerSide, GameObject >();
	public GameObject playerABonuses;
	
	public GameObject playerACardBonuses;
	public GameObject playerAQuizBonuses;
	public GameObject playerALuckBonus;

	public GameObject timerRozgrywki;
	
	public GameObject cardPositions;
	
	/// <summary>
	/// The card the second player of a card cycle answers. AnswerSelected stores the chosen card
	/// here before CardPassToOpponent, and CardBonusLuck does the same for a luck card.
	/// </summary>
	public GameObject cardPassedToOpponent;
	/// <summary>
	/// True from CardPassToOpponent until TurnEnd, and also cleared at TurnStart. While it is set,
	/// every handler takes cardPassedToOpponent as the card in play instead of the chosen card of
	/// the side to move.
	/// </summary>
	public bool isCardPassedToOpponent;
	
	public GameObject cardSneakPeek;
	
	/// <summary>
	/// Set by handlers or button methods to end the OnUpdate phase. Each handler that waits resets
	/// it in its OnStart.
	/// </summary>
	public bool OnUpdateFinished;
	public bool turnDebug;
	
	/// <summary>
	/// Whether the YourTurn banner was already shown in this card cycle. TurnEnd clears it, so the
	/// first CardOrBonusSelection of a cycle shows YourTurn, and a later re-entry, for example
	/// after declining the pop-up, shows ChooseCategory and the arrows instead.
	/// </summary>
	public bool isYourTurnShown;

	/// <summary>
	/// The side whose move it is. In the second half of a card cycle it names the player answering
	/// the passed card, not the card's owner.
	/// </summary>
	public PlayerSide whosTurn;
	/// <summary>
	/// The side that opened the match; ChooseRandomPlayer sets it to PlayerA. TurnStart sends this
	/// side to CardComplement, which begins each round.
	/// </summary>
	public PlayerSide whoStartedSession;

	/// <summary>
	/// Index (0 to 2) of the button picked in the choose-category pop-up. It is added to the first
	/// category of the card's block of three.
	/// </summary>
	private int categoryChangeIndex;
	private bool isAnimatingCards;

	private bool isCardPositionsSet;

	/// <summary>
	/// Analysis bucket for playerA (0 easy, 1 medium, 2 hard), taken from playerB's bot difficulty;
	/// enemyBdifficulty is the reverse. Both are set only in bot-versus-bot matches, and an unknown
	/// difficulty string leaves the old value.
	/// </summary>
	private int enemyAdifficulty;
	private int enemyBdifficulty;
	
	/// <summary>
	/// Static so the handlers are added to the RewardBasedVideoAd singleton only once per process.
	/// Adding them on every request would make each event call the same handler several times.
	/// </summary>
	private static bool rewardBasedEventHandlersSet;
	private RewardBasedVideoAd rewardBasedVideo;

	private InterstitialAd interstitial;

	private BonusType randomBonusGained = BonusType.Unassigned;

	/// <summary>
	/// Lets the rewarded-ad offer in BonusReward appear at most once for this object. Whichever of
	/// BonusChecks or TurnStart sends the flow there first clears it.
	/// </summary>
	private bool showRewardedAdPopup = true;

	/// <summary>
	/// Update steps a state through these phases in order: OnStart, then OnUpdate, then OnEnd, and
	/// then OnStart of the next state.
	/// </summary>
	public enum SubGameState {
		OnStart = 0,
		OnEnd = 1,
		OnUpdate = 2,
	}


	/// <summary>
	/// Creates and loads a top smart banner only when PlayerManager exists, the player is on the
	/// free tier and banner ads are not disabled; otherwise it does nothing.
	/// </summary>
	private void RequestBanner()
	{

        string adUnitId = "BANNER_AD_UNIT_ID";
        
        if(PlayerManager.instance !=null && PlayerManager.instance.isPremium == Premium.Free)
        {

            if(PlayerManager.instance.disableBannerAds){
                return;
            }

            adMobBannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

            AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
            
            // The handler is attached before LoadAd so the load event cannot fire before anything
            // listens. The handler only prints a message.
            adMobBannerView.OnAdLoaded += this.HandleOnBannerAdLoaded;
            
            adMobBannerView.LoadAd(request);
        }
		
	}
    

    public void HandleOnBannerAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("Banner OnAdLoaded event received.");
    }

    /// <summary>
    /// Shows the existing banner, or requests a new one when none exists, for example after
    /// destroyBannerAd. Premium players get nothing.
    /// </summary>
    public void showBannerAd(){
    	
    	if(PlayerManager.instance.isPremium == Premium.Free){    	
	   		if (adMobBannerView != null)
			{
				adMobBannerView.Show();
			}
            else
            {
                this.RequestBanner();
            }
		}
    }
    
    /// <summary>
    /// Destroys the banner and clears the field, so the next showBannerAd builds a fresh one.
    /// </summary>
    public void destroyBannerAd(){
	    
	    if(PlayerManager.instance.isPremium == Premium.Free){		    
	    	if (adMobBannerView != null)
			{
				adMobBannerView.Destroy();
                adMobBannerView = null;
			}
		}
    }


	/// <summary>
	/// Loads a rewarded video through the RewardBasedVideoAd singleton unless video ads are
	/// disabled. Its handlers move BonusReward on to the granting step.
	/// </summary>
	private void RequestRewardBasedVideo()
	{

        if(PlayerManager.instance.disableVideoAds){
            return;
        }

		string adUnitId = "REWARDED_VIDEO_AD_UNIT_ID";
		
		
		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();

		if(!rewardBasedEventHandlersSet){
			// Register for ad events.
			rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
		}


		
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("RVideoOpened event received.");
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print("RVideoStarted event received.");
	}

	/// <summary>
	/// Closing the video, leaving the app and being rewarded each set animationState to 5, which
	/// makes GameStateBonusReward grant a random bonus on its next elapsed step.
	/// </summary>
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("RVideo Closed event received.");
		this.animationState = 5;

	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("RVideo LeftApplication event received.");
		this.animationState = 5;
	}
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("RVideo OnAdLoaded event received.");
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
	{
		MonoBehaviour.print("RewardBasedVideo Failed to load: " + args.ToString());
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
	{
		MonoBehaviour.print("User rewarded with: " + args.ToString());
		this.animationState = 5;
	}
	
	
	
	
	/// <summary>
	/// Replaces any previous interstitial with a new one and starts loading it. GameStateSummary
	/// calls this at its start, so the ad has the length of the summary to load before GameEndAd
	/// tries to show it.
	/// </summary>
	private void RequestInterstitial(){
		
    	string adUnitId = "INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd, releasing the one from the previous match.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();
           
        interstitial.LoadAd(request);
    }
    
    public void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("Interstitial Opened event received.");
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("Interstitial Opened event received.");
    }

    /// <summary>
    /// The closed, left-application and failed-to-load handlers each add 1 to animationState. This
    /// lets GameEndAd leave its waiting step 0 for step 1, which ends the state.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print(" Interstitial Closed event received.");
		animationState += 1;
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("Interstitial LeftApplication event received.");
    	animationState += 1;
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("Interstitial OnAdLoaded event received.");
        
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("Interstitial Failed to load: " + args.Message);
        this.animationState += 1;
    }

	/// <summary>
	/// One-time scene setup that reads playerA, so Start calls it after variablesSetForEveryReload
	/// has assigned playerA. Its Dictionary.Add calls would throw ArgumentException on a second run
	/// because the keys already exist, which is why the simulation restart in GameEndAd calls only
	/// variablesSetForEveryReload.
	/// </summary>
	private void variablesSetOnce(){
		

		gameBackground.color = AvatarManager.instance.gameBackgrounds[playerA.backgroundColorIndex];
		gameBackgroundSprite.color = AvatarManager.instance.gameBackgrounds[playerA.backgroundColorIndex];

		
		Debug.Log("variablesSetOnce");

		// The game type selects the value: 1 by default, 2 for ranking games and 3 for standard
		// games. A ranking game also sets the session's winloseordraw to -2 here.
		MainMenuController.cameBackFromGame = 1;

		if(PlayerManager.instance.gameType == GameType.RANKING_GAME)
		{
			MainMenuController.cameBackFromGame = 2;
            playerA.gameSession.rankingGameStatistics.winloseordraw = -2;
		}
		else if (PlayerManager.instance.gameType == GameType.STANDARD_GAME)
		{
			MainMenuController.cameBackFromGame = 3;
		}

		this.baner1.SetActive(true);          
		this.baner2.SetActive(true);

		// Null slots in statementsArray are skipped, so each entry's StatementType is its array
		// index.
		for (int i = 0; i < statementsArray.Length; i ++){
			if (statementsArray[i] != null){
			   statementsMap.Add((StatementType)i, statementsArray[i]);
			}
		}

    	cardPosition.Add(PlayerSide.PlayerA, playerACardsPosition);
    	cardPosition.Add(PlayerSide.PlayerB, playerBCardsPosition);

    	// Only PlayerA gets a bonus bar entry.
    	playerBonuses.Add(PlayerSide.PlayerA, this.playerABonuses);

    	
		this.cardAnim.Add(PlayerSide.PlayerA, "CardAnimA");
		this.cardAnim.Add(PlayerSide.PlayerB, "CardAnimB");		
	
		this.mergeBonusTexts[0] = this.mergeBonusLeft.gameObject;
		this.mergeBonusTexts[1] = this.mergeBonusMiddle.gameObject;
		this.mergeBonusTexts[2] = this.mergeBonusRight.gameObject;

		// Keeps the screen awake, and keeps the game running when the app loses focus.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.runInBackground = true;
		
		animationsInProgress = 0;
		

		
		// GameMechanics reaches this manager through this static field; nullifyStaticObjs clears
		// it again.
		GameMechanics.gameStatesManager = this;
		
		Input.multiTouchEnabled = false;
		
		RenderSettings.ambientLight = Color.black;
		
		RenderSettings.ambientSkyColor = Color.black;
		
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Skybox;

		// A fresh colour map is created, and setMap then fills it using the colorPower just set.
		QAContainer.colorMap = new Dictionary<ColorType, Color>();
		QAContainer.colorPower = this.colors;
		QAContainer.setMap ();	
		

		// A survival run marked as over is reset here, so the next survival series counts from 0.
		if (playerA.gameSession.overallStatistics.survivalGameOver) {
			playerA.gameSession.overallStatistics.survivalCounter = 0;
			playerA.gameSession.overallStatistics.survivalGameOver = false;
		}
	}
	
	/// <summary>
	/// Resets everything that belongs to one match: the state machine goes back to CheckForNetwork,
	/// both players get fresh session statistics and logic, and the analysis tables, names and
	/// avatars are set up. It runs at Start and again from GameEndAd before each bot-versus-bot
	/// simulation, so it clears what it fills rather than adding to it.
	/// </summary>
	private void variablesSetForEveryReload (){
		instance = this;

		if(PlayerManager.instance.isPremium == Premium.Free){
			RequestBanner();
		}
		
		currentGameState = GameState.CheckForNetwork;
		nextGameState = GameState.CheckForNetwork;
		previousGameState = GameState.CheckForNetwork;
		roundCounter = 1;

		this.playerAQuizBonuses.SetActive(false);         
		this.playerACardBonuses.SetActive(false);
		this.playerALuckBonus.SetActive(false);
		
		
		if (UserAccountManager.loggedUserA == null)
		{
			Debug.Log("BRAK ZALOGOWANEGO UŻYTKOWNIKA - ODPALE GRE Z MAINMENU!!");
		}
		
		
		playerA = UserAccountManager.loggedUserA;
		playerB = UserAccountManager.loggedUserB;
		
		playerA.playerSide = PlayerSide.PlayerA;
		playerB.playerSide = PlayerSide.PlayerB;
		
		playerA.clearUnlockablesNotifications();
		
		// Cleared first, so the two Add calls below do not throw on a reload.
		players.Clear();
		
		players.Add(PlayerSide.PlayerA, playerA);
		players.Add(PlayerSide.PlayerB, playerB);
		
		// Only bot-versus-bot matches choose analysis buckets: playerA's bucket follows playerB's
		// bot difficulty, and playerB's follows playerA's.
		if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL && playerB.playerType == PlayerType.AUTOMATIC_LOCAL)
		{
			if (playerB.bot.difficulty == "easy") {
				enemyAdifficulty = 0;
			}
			else if (playerB.bot.difficulty == "medium") {
				enemyAdifficulty = 1; 
			}
			else if (playerB.bot.difficulty == "hard") {
				enemyAdifficulty = 2;
			}
			
			
			if (playerA.bot.difficulty == "easy") {
				enemyBdifficulty = 0;
			}
			else if (playerA.bot.difficulty == "medium") {
				enemyBdifficulty = 1; 
			}
			else if (playerA.bot.difficulty == "hard") {
				enemyBdifficulty = 2;
			}
		}
		
		
		playerA.gameSession.currentSessionStatistics = new UserAccount.SessionStatistics();
		playerB.gameSession.currentSessionStatistics = new UserAccount.SessionStatistics();
		
		playerA.gameSession.sessionLogic = new UserAccount.SessionLogic();
		playerB.gameSession.sessionLogic = new UserAccount.SessionLogic();
		
		// Seeds lastCardDealIndex with 0, 1 and 2 for both sides on the new SessionLogic.
		playerA.gameSession.sessionLogic.lastCardDealIndex.Add(0);
		playerA.gameSession.sessionLogic.lastCardDealIndex.Add(1);
		playerA.gameSession.sessionLogic.lastCardDealIndex.Add(2);
		
		playerB.gameSession.sessionLogic.lastCardDealIndex.Add(0);
		playerB.gameSession.sessionLogic.lastCardDealIndex.Add(1);
		playerB.gameSession.sessionLogic.lastCardDealIndex.Add(2);
		
		
		// Three analysis rows are kept per player, one per opponent difficulty. Missing rows are
		// created, and the rows are labelled easy, medium and hard on every reload.
		for (int i = 0; i < 3; i++) {
			
			if (playerA.gameSession.overallStatistics.analisysTable[i] == null) {
				playerA.gameSession.overallStatistics.analisysTable[i] = new UserAccount.AnalisysTableRow();
			}
		}

		playerA.gameSession.overallStatistics.analisysTable[0].enemyDifficulty = "easy";
		playerA.gameSession.overallStatistics.analisysTable[1].enemyDifficulty = "medium"; 
		playerA.gameSession.overallStatistics.analisysTable[2].enemyDifficulty = "hard";	
		
		
		for (int i = 0; i < 3; i++) {
			
			if (playerB.gameSession.overallStatistics.analisysTable[i] == null) {
				playerB.gameSession.overallStatistics.analisysTable[i] = new UserAccount.AnalisysTableRow();
			}
		}
		
		playerB.gameSession.overallStatistics.analisysTable[0].enemyDifficulty = "easy";
		playerB.gameSession.overallStatistics.analisysTable[1].enemyDifficulty = "medium"; 
		playerB.gameSession.overallStatistics.analisysTable[2].enemyDifficulty = "hard";	
		
		
		// Pads each of the three lists in every row to 9 zeros and keeps existing entries.
		// onSubsessionEnd indexes the 9 slots as 3 × (question difficulty − 1) + subcategory
		// hardness, which covers 3 × 3 combinations.
		for (int j = 0; j < 3; j++) {
			for (int i = 0; i < 9; i++) {
				if (playerA.gameSession.overallStatistics.analisysTable[j].goodAnswers.Count < 9)
				{
					playerA.gameSession.overallStatistics.analisysTable[j].goodAnswers.Add(0);
				}
				
				if (playerB.gameSession.overallStatistics.analisysTable[j].goodAnswers.Count < 9)
				{
					playerB.gameSession.overallStatistics.analisysTable[j].goodAnswers.Add(0);
				}
				
				if (playerA.gameSession.overallStatistics.analisysTable[j].totalAnswers.Count < 9)
				{
					playerA.gameSession.overallStatistics.analisysTable[j].totalAnswers.Add(0);
				}
				
				if (playerB.gameSession.overallStatistics.analisysTable[j].totalAnswers.Count < 9)
				{
					playerB.gameSession.overallStatistics.analisysTable[j].totalAnswers.Add(0);
				}
				
				if (playerA.gameSession.overallStatistics.analisysTable[j].answerEffectivity.Count < 9)
				{
					playerA.gameSession.overallStatistics.analisysTable[j].answerEffectivity.Add(0);
				}
				if (playerB.gameSession.overallStatistics.analisysTable[j].answerEffectivity.Count < 9)
				{
					playerB.gameSession.overallStatistics.analisysTable[j].answerEffectivity.Add(0);
				}
			}
		}
		
		playerANick.text = playerA.nickname;
		playerANick.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
		
		survivalNick.text = playerA.nickname;
		survivalNick.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
		
		playerBNick.text = playerB.nickname;
		playerBNick.color =  AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserB.avatarColorIndex];

		// Avatar images 0 and 1 are filled for both players. A gender of 0 picks the male sprite
		// list, and any other value picks the female list.
		for (int i = 0; i < 2; i++) {
			if (UserAccountManager.loggedUserA.gender == 0 )
			{
				playerAAvatars[i].sprite = AvatarManager.instance.avatarsMale[UserAccountManager.loggedUserA.avatarSpriteIndex];
			}
			else 
			{
				playerAAvatars[i].sprite = AvatarManager.instance.avatarsFemale[UserAccountManager.loggedUserA.avatarSpriteIndex];
			}
			playerAAvatarBgs[i].color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
			
			if (UserAccountManager.loggedUserB.gender == 0 )
			{
				playerBAvatars[i].sprite = AvatarManager.instance.avatarsMale[UserAccountManager.loggedUserB.avatarSpriteIndex];
			}
			else   
			{
				playerBAvatars[i].sprite = AvatarManager.instance.avatarsFemale[UserAccountManager.loggedUserB.avatarSpriteIndex];
			}
			playerBAvatarBgs[i].color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserB.avatarColorIndex];
		}
		
		// Image 3 is filled for playerA only; image 2 waits until the summary opens.
		if (UserAccountManager.loggedUserA.gender == 0 )
		{
			playerAAvatars[3].sprite = AvatarManager.instance.avatarsMale[UserAccountManager.loggedUserA.avatarSpriteIndex];
		}
		else   
		{
			playerAAvatars[3].sprite = AvatarManager.instance.avatarsFemale[UserAccountManager.loggedUserA.avatarSpriteIndex];
		}
		playerAAvatarBgs[3].color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
		
		this.overlayMenu.SetActive(false);
		
		// The bonus buttons start unclickable. CardOrBonusSelection and QuizBonusOrAnswerSelection
		// later enable only the colliders of the bar that fits the phase.
		BoxCollider[] boxColliders = playerAQuizBonuses.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < boxColliders.Length; i ++) {
			boxColliders[i].enabled = false;
		}
		
		boxColliders = playerACardBonuses.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < boxColliders.Length; i ++) {
			boxColliders[i].enabled = false;
		}
		
        OnUpdateFinished = false;
	}
	
	
	// Use this for initialization
	void Start () {
		// Leaves for the menu and disables this object when PlayerManager or AvatarManager is
		// missing, because the setup below reads both. Question data is read first in either case.
		instance = this;
		QAContainer.readQuestionData();
		
		if (PlayerManager.instance == null)
		{
			levelLoader.LoadMenuScene();
			gameObject.SetActive(false);
			return;
		}
		
		if (AvatarManager.instance == null)
		{
			levelLoader.LoadMenuScene();
			gameObject.SetActive(false);
			return;
		}

		// The order matters: variablesSetOnce uses playerA, which the first call assigns.
		variablesSetForEveryReload();	
		variablesSetOnce();
	}
	
	
	/// <summary>
	/// Each frame, turns off every UI Text and Image under rootOfGOsWithAnimators whose colour
	/// alpha is exactly 0 and turns the rest back on, leaving objects named "fps" alone.
	/// GetComponentsInChildren skips only inactive GameObjects, not disabled components, so a
	/// component switched off here is found again and re-enabled once an animation raises its
	/// alpha.
	/// </summary>
	private void optimize ()
	{
		Text[] textComponents = this.rootOfGOsWithAnimators.GetComponentsInChildren<Text>();
		for (int i = 0; i < textComponents.Length; i++) {
			
			if (textComponents[i].gameObject.name == "fps") {
				continue;
			}
			
			if (textComponents[i].color.a == 0)
			{
				textComponents[i].enabled = false;
			}
			else
			{
				textComponents[i].enabled = true;
			}
		}
		
		
		Image[] imageComponents = this.rootOfGOsWithAnimators.GetComponentsInChildren<Image>();
		for (int i = 0; i < imageComponents.Length; i++) {
			
			if (imageComponents[i].gameObject.name == "fps") {
				continue;
			}
			
			if (imageComponents[i].color.a == 0)
			{
				imageComponents[i].enabled = false;
			}
			else
			{
				imageComponents[i].enabled = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Per-frame driver. It first toggles invisible UI, stretches the wait over running
		// animations, counts play time and applies cheat settings. It then runs the current
		// state's handler and only afterwards advances subGameState.
		optimize();
		// Raises delayTimer to the longest remaining time of any layer-0 animator state that is
		// partway through (normalized time strictly between 0 and 1), so every delayTimer wait in
		// the handlers also waits for those animations. Animators on inactive or disabled objects
		// and the object named "Arrows" are ignored. Example: normalizedTime 0.25 on a 2 s state
		// at speed 1 leaves 0.75 × 2 = 1.5 s, plus 0.0001.
		Animator[] animators = this.rootOfGOsWithAnimators.GetComponentsInChildren<Animator>();
		for (int i = 0; i < animators.Length; i ++) {
			
			if (animators[i].gameObject.activeInHierarchy && animators[i].isInitialized && animators[i].enabled && animators[i].gameObject.activeSelf && animators[i].gameObject.name != "Arrows") {  
				AnimatorStateInfo state = animators[i].GetCurrentAnimatorStateInfo(0);
				if  (state.normalizedTime > 0 && state.normalizedTime < 1) {    
					this.delayTimer = Mathf.Max(this.delayTimer, 0.0001f + (1.0f - state.normalizedTime) * state.length / state.speed / state.speedMultiplier);
				}
			}
		}
		
		
		// Overall play time is counted every frame. Ranking play time also requires PlayerManager
		// and a ranking game.
		playerA.gameSession.overallStatistics.totalPlayTime += Time.deltaTime;
		
		if (PlayerManager.instance != null)
		{
			if (PlayerManager.instance.gameType == GameType.RANKING_GAME)
			{
				playerA.gameSession.rankingGameStatistics.totalPlayTime += Time.deltaTime;
			}
			
			// Cheat mode: automaticWinOrLose 1 or 2 turns playerA into a bot copied from
			// fakeLocalUsers[0] and sets bestNormalOrWorst to 0 for 1 and 2 for 2. Both max-speed
			// flags are switched on, and the maxSpeedFPS test keeps this from repeating. A value
			// of 3 or 0 turns a bot playerA back into a manual player with bestNormalOrWorst 1 and
			// normal time settings.
			if (PlayerManager.instance.cheatMode)
			{
				if (PlayerManager.instance.automaticWinOrLose == 1 || PlayerManager.instance.automaticWinOrLose == 2)
				{
					if (!PlayerManager.instance.maxSpeedFPS)
					{
						PlayerManager.instance.maxSpeedFPS = true;
						PlayerManager.instance.maxSpeedTimeScale = true;
						playerA.bot = new Bot(PlayerManager.instance.userAccountManager.fakeLocalUsers[0].bot);
						playerA.playerType = PlayerType.AUTOMATIC_LOCAL;
						
						if (PlayerManager.instance.automaticWinOrLose == 1)
						{
							playerA.bot.bestNormalOrWorst = 0;
						}
						else
						{
							playerA.bot.bestNormalOrWorst = 2;
						}	
					}
					
					
				}
				else if (PlayerManager.instance.automaticWinOrLose == 3 || PlayerManager.instance.automaticWinOrLose == 0)  
				{
					

					if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL)
					{
						if (playerA.bot != null)
						{
							playerA.bot.bestNormalOrWorst = 1;
						}
						playerA.playerType = PlayerType.MANUAL_LOCAL;
						PlayerManager.instance.maxSpeedFPS = false;
						PlayerManager.instance.maxSpeedTimeScale = false;
						Time.fixedDeltaTime = 0.02F;
						Time.maximumDeltaTime = 0.33f; 
						Time.timeScale = 1;
					}

				}
				
				
				// Max speed uses physics and maximum frame steps of 10 s and a time scale of 99.
				// delayTimer is forced to -1 every frame, so no wait in any handler holds.
				if (PlayerManager.instance.maxSpeedFPS )
				{
					Time.fixedDeltaTime = 10F;
					Time.maximumDeltaTime = 10f; 
				}
				
				if (PlayerManager.instance.maxSpeedTimeScale )
				{
					Time.timeScale = 99;
				}
				
				
				if (PlayerManager.instance.maxSpeedFPS || PlayerManager.instance.maxSpeedTimeScale)
				{
					delayTimer = -1;
				}
				
			}
		}
		// Counted down after the stretch above, so a value a handler sets this frame is reduced by
		// the next frame's deltaTime before the handler tests it.
		delayTimer  -= Time.deltaTime;

		// Calls the handler for the current state; each handler branches on subGameState itself.
		switch (currentGameState) {
		case GameState.CheckForNetwork:
			this.GameStateCheckForNetwork ();
			break;
		case GameState.Initialization:
			this.GameStateInitialization ();
			break;
		case GameState.VersusScreen:
			this.GameStateVersusScreen ();
			break;
			
		case GameState.BonusReward:
			this.GameStateBonusReward ();
			break;
			
		case GameState.Deal:
			this.GameStateDeal ();
			break;
		case GameState.BonusChecks:
			this.GameStateBonusChecks ();
			break;
		case GameState.ReceiveBonus:
			this.GameStateReceiveBonus ();
			break;
		case GameState.CardComplement:
			this.GameStateCardComplement ();
			break;
		case GameState.ChooseRandomPlayer:
			this.GameStateChooseRandomPlayer ();
			break;
		case GameState.TurnStart:
			this.GameStateTurnStart ();
			break;
		case GameState.CardOrBonusSelection:
			this.GameStateCardOrBonusSelection ();
			break;
		case GameState.CardBonusChooseCategory:
			this.GameStateCardBonusChooseCategory ();
			break;
		case GameState.CardBonusSneakPeek:
			this.GameStateCardBonusSneakPeek ();
			break;
		case GameState.CardBonusExchangeCard:
			this.GameStateCardBonusExchangeCard ();
			break;
		case GameState.CardBonusLuck:
			this.GameStateCardBonusLuck ();
			break;
		case GameState.CardSelectionPopUp:
			this.GameStateCardSelectionPopUp ();
			break;
		case GameState.RotateCard:
			this.GameStateRotateCard ();
			break;
		case GameState.QuizBonusOrAnswerSelection:
			this.GameStateQuizBonusOrAnswerSelection ();
			break;
		case GameState.AnswerSelected:
			this.GameStateAnswerSelected ();
			break;
		case GameState.CardPassToOpponent:
			this.GameStateCardPassToOpponent ();
			break;
		case GameState.TurnEnd:
			this.GameStateTurnEnd ();
			break;
		case GameState.Summary:
			this.GameStateSummary ();
			break;
		case GameState.GameEndAd:
			this.GameStateGameEndAd ();
			break;
		default:
			break;
		}
		
		if (PlayerManager.instance.cheatMode)
			Debug.Log (this.subGameState.ToString() + " ; " + this.currentGameState.ToString() + " - " + this.whosTurn + " turn, animation state: " + this.animationState);
		
		
		// Debug keys in cheat mode: 8 and 9 set time scale 1 and 9, and 1 to 7 each toggle one
		// bonus through addBonus. 0 toggles showing the right answer, and Q, W and S set
		// automaticWinOrLose to 2, 1 and 3. E grants 1000 XP.
		if (PlayerManager.instance.cheatMode) {
			if (Input.GetKeyUp (KeyCode.Alpha8)) {
				Time.timeScale = 1;
			} else if (Input.GetKeyUp (KeyCode.Alpha9)) {
				Time.timeScale = 9;
			} else if (Input.GetKeyUp (KeyCode.Alpha1)) {
				addBonus (BonusType.ChangeCard);
			} else if (Input.GetKeyUp (KeyCode.Alpha2)) {
				addBonus (BonusType.SneakPeek);
			} else if (Input.GetKeyUp (KeyCode.Alpha3)) {
				addBonus (BonusType.ChooseCategory);
			} else if (Input.GetKeyUp (KeyCode.Alpha4)) {
				addBonus (BonusType.FiftyFifty);
			} else if (Input.GetKeyUp (KeyCode.Alpha5)) {
				addBonus (BonusType.DoubleTime);
			} else if (Input.GetKeyUp (KeyCode.Alpha6)) {
				addBonus (BonusType.ChooseAgain);
			} else if (Input.GetKeyUp (KeyCode.Alpha7)) {
				addBonus (BonusType.Luck);
			} else if (Input.GetKeyUp (KeyCode.Alpha0)) {
				this.showCardTrueAnswer ();
			} else if (Input.GetKeyUp (KeyCode.Q)) {
				PlayerManager.instance.automaticWinOrLose = 2;
			} else if (Input.GetKeyUp (KeyCode.W)) {
				PlayerManager.instance.automaticWinOrLose = 1;
			} else if (Input.GetKeyUp (KeyCode.S)) {
				PlayerManager.instance.automaticWinOrLose = 3;
			} else if (Input.GetKeyUp (KeyCode.E)) {
				// E adds 1000 XP and raises the level by one when xpPoints / 5000 reaches the
				// level. Example: 9500 + 1000 = 10500, and 10500 / 5000 = 2 against level 2 gives
				// level 3 and a new title.
				int addXPpoints = 1000;
				
				playerA.gameSession.overallStatistics.xpPoints += addXPpoints;
				if (playerA.gameSession.overallStatistics.xpPoints / 5000 >= playerA.gameSession.overallStatistics.xpLevel) {
					playerA.gameSession.overallStatistics.xpLevel++;
					playerA.gameSession.currentSessionStatistics.levelRaised = true;
					setNewTitle (playerA);
				}

				if (gameSummaryController != null)
				{
					gameSummaryController.addPoints(addXPpoints);
				}
				
			}
		}
		
		// Advances the phase after the handler has run for this frame. OnStart lasts one frame;
		// while PlayerB has the move outside the quiz state, stopIfDisconnected is called at each
		// state's start.
		switch (subGameState) {
		case SubGameState.OnStart:    
			if (whosTurn == PlayerSide.PlayerB && currentGameState != GameState.QuizBonusOrAnswerSelection)
			{
				EventsManager.instance.stopIfDisconnected();
			}
			
			subGameState = SubGameState.OnUpdate;
			break;
		case SubGameState.OnUpdate:
			// changeAAlevel is polled only while a state's OnUpdate is still running.
			if (OnUpdateFinished == true) {
				subGameState = SubGameState.OnEnd;
			} else {
				changeAAlevel ();
			}			
			break;
		// The switch happens in the same frame as the handler's OnEnd, right after it has set
		// nextGameState. animationState goes back to 0 for the new state.
		case SubGameState.OnEnd:
			subGameState = SubGameState.OnStart;
			previousGameState = currentGameState;
			currentGameState = nextGameState;
			animationState = 0;
			break;
		}
	}
	
	/// <summary>
	/// Cycles anti-aliasing through 0, 2, 4, 8 and back to 0 on keypad plus or the A key.
	/// </summary>
	public void changeAAlevel ()
	{
		if (Input.GetKeyDown (KeyCode.KeypadPlus) || Input.GetKeyDown (KeyCode.A)){
			if (QualitySettings.antiAliasing == 0) {
				QualitySettings.antiAliasing = 2;
			} else if (QualitySettings.antiAliasing < 8) {
				QualitySettings.antiAliasing *= 2;
			} else {
				QualitySettings.antiAliasing = 0;
			}

		}
	}
	
	/// <summary>
	/// Toggles the cheat display of the right answer on the card in play: the passed card if one
	/// was passed, otherwise the current player's chosen card. It only flips the flag when
	/// chosenCard is out of range.
	/// </summary>
	public void showCardTrueAnswer ()
	{
	    PlayerManager.instance.cheatModeCardAnswer = !PlayerManager.instance.cheatModeCardAnswer;

		GameObject cardPlayer1 = null;	
		
		if (isCardPassedToOpponent)
		{
			cardPlayer1 = cardPassedToOpponent;
		}
		else if (players[whosTurn].gameSession.sessionLogic.chosenCard < players[whosTurn].gameSession.sessionLogic.cards.Count)
		{
			cardPlayer1 = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		if (cardPlayer1 != null)
			cardPlayer1.GetComponent<CardController>().enableDisableShowingTrueAnswer();
	}
	
	/// <summary>
	/// Toggles one bonus on playerA's bar. A count of 0 becomes 1, is recorded in randomBonusGained
	/// and returns true; any other count becomes 0 and returns false. The bars are switched on
	/// first because GetComponentsInChildren skips inactive objects. Afterwards each bar is hidden
	/// again unless the current state is the one that shows it.
	/// </summary>
	public bool addBonus (BonusType bonusType) {
		this.playerAQuizBonuses.SetActive(true);
		this.playerACardBonuses.SetActive(true);
		this.playerALuckBonus.SetActive(true);

		BonusController[] bonuses = this.playerABonuses.GetComponentsInChildren<BonusController>();
		bool returnValue = false;
		for (int i = 0; i < bonuses.Length; i ++) {
			if (bonuses[i].type == bonusType) {
				if (bonuses[i].count == 0) {
					bonuses[i].count = 1;
					this.randomBonusGained = bonuses[i].type;
					returnValue = true;
				} else {
					bonuses[i].count = 0;
				}
			}
		}
		
		if (currentGameState != GameState.QuizBonusOrAnswerSelection)
		{
			this.playerAQuizBonuses.SetActive(false);
		}
		if (currentGameState != GameState.CardOrBonusSelection)
		{
			this.playerACardBonuses.SetActive(false);
		}
		
		if (currentGameState != GameState.CardOrBonusSelection && currentGameState != GameState.QuizBonusOrAnswerSelection)
		{
			this.playerALuckBonus.SetActive(false);
		}
		
		return returnValue;
	}

	/// <summary>
	/// Luck bonus used during card choice. The bonus card counts as answered correctly, with 20 s
	/// added to its remaining time, and its subsession is closed at once. It then goes to the
	/// opponent through CardPassToOpponent without a quiz of its own.
	/// </summary>
	void GameStateCardBonusLuck() {
		switch (subGameState) {
		case SubGameState.OnStart:

			playerA.gameSession.currentSessionStatistics.currentQuizSubsession.answerType = UserAccount.AnswerType.CORRECT;
			
			playerA.gameSession.sessionLogic.isAnswerCorrect = true;
			playerA.gameSession.sessionLogic.isOutOfTime = false;
			
			playerA.gameSession.currentSessionStatistics.correctAnswers++;
			
			playerA.gameSession.sessionLogic.chosenCard = playerA.gameSession.sessionLogic.chosenCardBonus;
			// The luck card becomes the chosen card and gets animation value -2; the cards before
			// it get 10 below.
			playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerA], -2);

			cardPassedToOpponent = playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCard];
			
			playerA.gameSession.currentSessionStatistics.currentQuizSubsession.remainingTime += 20;
			onSubsessionEnd(cardPassedToOpponent);



			// Collects the indexes before the chosen card: chosen 0 gives none, 1 gives {0}, and 2
			// gives {0, 1}, because 1 is added only for a non-zero choice and the chosen index is
			// then removed.
			List<int> selectedIndexes = new List<int>();
			selectedIndexes.Add(0);	

			if (players[whosTurn].gameSession.sessionLogic.chosenCard != 0)
			{
				selectedIndexes.Add(1);
			}
			
			
			selectedIndexes.Remove(players[whosTurn].gameSession.sessionLogic.chosenCard);
			for (int i = 0; i < selectedIndexes.Count; i++)
			{
				players[whosTurn].gameSession.sessionLogic.cards[selectedIndexes[i]].GetComponent<Animator>().SetInteger(this.cardAnim[(whosTurn)], 10);
			}
			
			delayTimer = 0.2f;
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.CardPassToOpponent;
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// ChangeCard bonus. It hides playerA's cards, removes and destroys the bonus card, and calls
	/// GameMechanics.cardsOnTheTable1, the same call cardCompletion makes for a two-card hand,
	/// before laying the hand out again and going to BonusChecks. isExchangeCardBonusActive stays
	/// true until the next CardOrBonusSelection, so BonusChecks and cardCompletion leave playerB's
	/// cards alone in the meantime.
	/// </summary>
	void GameStateCardBonusExchangeCard() {
		switch (subGameState) {
		case SubGameState.OnStart:
			playerA.gameSession.sessionLogic.isExchangeCardBonusActive = true;
			
			for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++)
			{
				playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 8);
			}
			delayTimer = 0.25f;				
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			// Three steps, each after a 0.25 s wait: animate the bonus card out, swap it, then
			// finish.
			if (this.animationState == 0 && delayTimer <= 0) {
				delayTimer = 0.25f;
				playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], -1);
				this.animationState = 1;
				
			}else if (this.animationState == 1 && delayTimer <= 0) {
				delayTimer = 0.25f;

				GameObject tempCard = playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus];
				playerA.gameSession.sessionLogic.cards.Remove(tempCard);
				tempCard.GetComponent<DestroyObj>().DestroyObject();
				
				
				GameMechanics.cardsOnTheTable1(playerA, players, this.cardPosition);
				GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
				
				this.animationState = 2;
			}else if (this.animationState == 2 && delayTimer <= 0) {
				this.OnUpdateFinished = true;
			}
			break;
		case SubGameState.OnEnd:
			playerA.gameSession.sessionLogic.isExchangeCardBonusActive = true;
			nextGameState = GameState.BonusChecks;
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Builds an extra card and parents it under rootOfGOsWithAnimators, so Update keeps delayTimer
	/// up while its reveal animation (value 18) plays. Once the wait ends the card is set to
	/// animation 1, and it is destroyed in OnEnd before the flow returns to CardOrBonusSelection.
	/// </summary>
	void GameStateCardBonusSneakPeek() {
		switch (subGameState) {
		case SubGameState.OnStart:
		    cardSneakPeek = cardBuilder.AddPrefabCardForSneakPeek();
		    cardSneakPeek.GetComponent<Animator>().runtimeAnimatorController = animatorControllers[0];
		    
		    cardSneakPeek.GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerA], 18);
			cardSneakPeek.transform.parent = this.rootOfGOsWithAnimators.transform;
			
			delayTimer = 0.25f;	
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 0) {
				cardSneakPeek.GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerA], 1);
				OnUpdateFinished = true;
			}			
			break;
		case SubGameState.OnEnd:
		    cardSneakPeek.GetComponent<DestroyObj>().DestroyObject();
		    nextGameState = GameState.CardOrBonusSelection;
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Opens a pop-up whose three buttons name the categories in the bonus card's block of three,
	/// coloured like the card. Example: category 7 gives 7 / 3 * 3 = 6 in integer division, so the
	/// buttons show categories 6, 7 and 8. categoryChangeButtonClicked clears
	/// isChooseCategoryBonusActive. After its 1.1 s wait the card is destroyed and cardsOnTheTable1
	/// is called with the block start plus the button index.
	/// </summary>
	void GameStateCardBonusChooseCategory() {
		switch (subGameState) {
		case SubGameState.OnStart:
			delayTimer = 0.25f;
			popUpChooseCategory.SetActive(true);
			
			int cardCategoryAsInt;
			int cardCategory;
			GameObject cardPlayer1 = playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus];
			cardCategory = (int)cardPlayer1.GetComponent<CardController>().questionCode;
			cardCategoryAsInt = (int)QAContainer.questionMap[cardCategory].getCategory();
			
			cardCategoryAsInt = cardCategoryAsInt / 3 * 3;

			Button[] buttons = popUpChooseCategory.GetComponentsInChildren<Button>(); 
			for (int i = 0; i < 3; i ++) {
				buttons[i].GetComponentInChildren<Text>().text = LanguageSwitcher.instance.translationDictionary[QAContainer.GetEnumDescription ((CategoryType)(cardCategoryAsInt + i))].getTranslation(LanguageSwitcher.currentLang) ;
				buttons[i].gameObject.GetComponent<Image>().color = QAContainer.colorMap[QAContainer.questionMap[cardCategory].getEnumColor()];
			}
			
			playerA.gameSession.sessionLogic.isChooseCategoryBonusActive = true;
			
			
			for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++)
			{
				playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 8);
			}
			
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:

			// Nothing happens until a category button clears the flag; this state sets no timeout
			// of its own.
			if (!playerA.gameSession.sessionLogic.isChooseCategoryBonusActive)
			{
				if (this.animationState == 0 && delayTimer <= 0) {
					delayTimer = 0.25f;
					cardPlayer1 = playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus];
					cardCategory = (int)cardPlayer1.GetComponent<CardController>().questionCode;
					cardCategoryAsInt = (int)QAContainer.questionMap[cardCategory].getCategory();
					
					cardCategoryAsInt = cardCategoryAsInt / 3 * 3;
					
					cardCategoryAsInt = cardCategoryAsInt + this.categoryChangeIndex;
					
					playerA.gameSession.sessionLogic.cards.Remove(cardPlayer1);
					cardPlayer1.GetComponent<DestroyObj>().DestroyObject();
					
					GameMechanics.cardsOnTheTable1(playerA, players, this.cardPosition, cardCategoryAsInt);
					GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
					
					this.animationState = 1;
				}else if (this.animationState == 1 && delayTimer <= 0) {
					this.OnUpdateFinished = true;
				}
			}			
			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.CardOrBonusSelection;
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Looks for merge bonuses in the hands, removes the cards that formed them and animates the
	/// merge labels. It then picks the next state: ReceiveBonus when either side earned a bonus,
	/// otherwise the one-time BonusReward offer, otherwise CardOrBonusSelection. The choice is made
	/// inside OnUpdate, so OnEnd has nothing left to do.
	/// </summary>
	void GameStateBonusChecks() {
		switch (subGameState) {
		case SubGameState.OnStart:

			GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
			playerA.gameSession.sessionLogic.bonusMergeCards = new List<int>();
			GameMechanics.findBonuses (PlayerSide.PlayerA, this.players);
			
			
			// While a ChangeCard bonus is active, only playerA's hand is checked.
			if (!playerA.gameSession.sessionLogic.isExchangeCardBonusActive) {
				GameMechanics.positionCards (cardPosition[PlayerSide.PlayerB], playerB.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerB, animatorControllers);
				playerB.gameSession.sessionLogic.bonusMergeCards = new List<int>();
				GameMechanics.findBonuses (PlayerSide.PlayerB, this.players);
			}

			delayTimer = 0.2f;
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 0) {
				
				
				switch (animationState) {
				case 0:
					// bonusToReceive is cleared before GameMechanics.getBonuses, so Unassigned
					// afterwards means no bonus was found.
					playerA.gameSession.sessionLogic.bonusToReceive = BonusType.Unassigned;
					playerB.gameSession.sessionLogic.bonusToReceive = BonusType.Unassigned;
					
					GameMechanics.getBonuses (PlayerSide.PlayerA, this.players);

					GameMechanics.deleteBonusCards(PlayerSide.PlayerA, this.players);

					if (!playerA.gameSession.sessionLogic.isExchangeCardBonusActive) {
					    
						GameMechanics.getBonuses (PlayerSide.PlayerB, this.players);

						GameMechanics.deleteBonusCards(PlayerSide.PlayerB, this.players);
					}
					
					animationState = 1;
					
					break;
				case 1:
					
					delayTimer = 0.2f;
					
					if (playerA.gameSession.sessionLogic.bonusToReceive != BonusType.Unassigned)
					{
						// For each merge label whose "OnOff" is -1, it plays "extra" and shows the
						// extra text when playerA already holds that bonus (count 1), and plays
						// "diamond" otherwise. It then starts the label and the particle effect at
						// the same position. The bars are shown only briefly, so that
						// GetComponentsInChildren finds their BonusControllers.
						for (int i = 0; i < 3; i++) {
							if (this.mergeBonusTexts[i].GetComponent<Animator>().GetInteger("OnOff") == -1) {
								
								this.playerAQuizBonuses.SetActive(true);	
								this.playerACardBonuses.SetActive(true);
								this.playerALuckBonus.SetActive(true);
								
								BonusController[] bonuses = this.playerABonuses.GetComponentsInChildren<BonusController>();
								for (int j = 0; j < bonuses.Length; j ++) {
									if (bonuses[j].type.Equals(playerA.gameSession.sessionLogic.bonusToReceive)) {
										if (bonuses[j].count == 1) {
											this.mergeBonusTexts[i].GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["extra"].getTranslation(LanguageSwitcher.currentLang);
											soundManager.playSound("extra");
										} else {
											soundManager.playSound("diamond");
										}
									}
								}
								this.playerAQuizBonuses.SetActive(false);	
								this.playerACardBonuses.SetActive(false);
								this.playerALuckBonus.SetActive(false);
								
								this.mergeBonusTexts[i].GetComponent<Animator>().SetInteger("OnOff", 1);
								
								switch (i) {
								case 0:
									this.particleLeft.SetActive(true);
									break;
								case 1:
									this.particleMiddle.SetActive(true);
									break;
								case 2:
									this.particleRight.SetActive(true);
									break;
								}
							}
						}
					}
					animationState = 2;
					break;
				case 2:
					for (int i = 0; i < 3; i++) {
						this.mergeBonusTexts[i].GetComponent<Animator>().SetInteger("OnOff", 0);
					}

					this.particleLeft.SetActive(false);
					this.particleMiddle.SetActive(false);
					this.particleRight.SetActive(false);

					// A bonus for either side leads to ReceiveBonus.
					if (playerA.gameSession.sessionLogic.bonusToReceive != BonusType.Unassigned || playerB.gameSession.sessionLogic.bonusToReceive != BonusType.Unassigned) {
						
						nextGameState = GameState.ReceiveBonus;
						OnUpdateFinished = true;
					}
					else if (showRewardedAdPopup)
					{
						showRewardedAdPopup = false;
						this.nextGameState = GameState.BonusReward;
					}
					else
					{
						this.nextGameState = GameState.CardOrBonusSelection;
					}
					this.OnUpdateFinished = true;
					break;
				}
			}
			break;
		case SubGameState.OnEnd:
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Credits playerA's bonusToReceive. An empty slot (count 0) gets 1 and is logged in
	/// gainedBonuses; a bonus already held instead adds 50 extraMergePoints, which
	/// calculateAndSaveUserStatistics later sums into luckBonus. CardComplement then refills the
	/// hand the merge emptied.
	/// </summary>
	void GameStateReceiveBonus() {
		switch (subGameState) {
		case SubGameState.OnStart:
			
			this.playerAQuizBonuses.SetActive(true);	
			this.playerACardBonuses.SetActive(true);
			this.playerALuckBonus.SetActive(true);
			
			BonusController[] bonuses = this.playerABonuses.GetComponentsInChildren<BonusController>();
			for (int i = 0; i < bonuses.Length; i ++) {
				if (bonuses[i].type.Equals(playerA.gameSession.sessionLogic.bonusToReceive)) {
					if (bonuses[i].count == 0) {
						bonuses[i].count += 1;
						playerA.gameSession.currentSessionStatistics.currentCardSubsession.gainedBonuses.Add(playerA.gameSession.sessionLogic.bonusToReceive);
					} else {
						playerA.gameSession.currentSessionStatistics.currentCardSubsession.extraMergePoints += 50;
					}
				}
			}
			this.playerAQuizBonuses.SetActive(false);	
			this.playerACardBonuses.SetActive(false);
			this.playerALuckBonus.SetActive(false);
			
			this.delayTimer = 0.25f;
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			
			if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			
			break;
		case SubGameState.OnEnd:
			
			nextGameState = GameState.CardComplement;
			
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Called when a bonus is used on card cardIndex, which it stores as chosenCardBonus. Card
	/// bonuses end card choice through cardBonusUsed, with nextGameState pointing at the bonus
	/// state. Quiz bonuses take effect at once. Used bonuses are logged on playerA's current
	/// subsessions.
	/// </summary>
	public void bonusApplied (BonusController bonus, int cardIndex) {

		players[whosTurn].gameSession.sessionLogic.chosenCardBonus = cardIndex;
		
		switch (bonus.type) {
		case BonusType.ChooseCategory:
			if (this.currentGameState == GameState.CardOrBonusSelection)
			{
				cardBonusUsed ();
			}
			
			nextGameState = GameState.CardBonusChooseCategory;
			playerA.gameSession.currentSessionStatistics.currentCardSubsession.usedBonuses.Add(bonus.type);
			break;
		case BonusType.SneakPeek:
			if (this.currentGameState == GameState.CardOrBonusSelection)
			{
				cardBonusUsed ();
			}
			nextGameState = GameState.CardBonusSneakPeek;
			playerA.gameSession.currentSessionStatistics.currentCardSubsession.usedBonuses.Add(bonus.type);
			break;
		case BonusType.ChangeCard:

			if (this.currentGameState == GameState.CardOrBonusSelection)
			{
				cardBonusUsed ();
			}
			nextGameState = GameState.CardBonusExchangeCard;
			
			playerA.gameSession.currentSessionStatistics.currentCardSubsession.usedBonuses.Add(bonus.type);
			break;
		case BonusType.ChooseAgain:

			
			// Quiz bonuses act only in QuizBonusOrAnswerSelection.
			if (this.currentGameState == GameState.QuizBonusOrAnswerSelection)
			{
				useQuizBonusChooseAgain ();
			}
			quizBonusUsed ();
			
			playerA.gameSession.currentSessionStatistics.currentQuizSubsession.usedBonuses.Add(bonus.type);
			break;
		case BonusType.DoubleTime:

			if (this.currentGameState == GameState.QuizBonusOrAnswerSelection)
			{
				useQuizBonusDoubleTime ();
			}	
			quizBonusUsed ();
			playerA.gameSession.currentSessionStatistics.currentQuizSubsession.usedBonuses.Add(bonus.type);
			break;
		case BonusType.FiftyFifty:
			if (this.currentGameState == GameState.QuizBonusOrAnswerSelection)
			{
				useQuizBonusHalfhalf ();
			}				
			quizBonusUsed ();
			playerA.gameSession.currentSessionStatistics.currentQuizSubsession.usedBonuses.Add(bonus.type);
			break;
		// Luck depends on the phase. During card choice it leads to CardBonusLuck, during the quiz
		// it submits the right answer at once, and in any other state it does nothing.
		case BonusType.Luck:

			if (this.currentGameState == GameState.CardOrBonusSelection)
			{
				cardBonusUsed ();
				nextGameState = GameState.CardBonusLuck;
				playerA.gameSession.currentSessionStatistics.currentCardSubsession.usedBonuses.Add(bonus.type);
			}
			else if (this.currentGameState == GameState.QuizBonusOrAnswerSelection)
			{
				useQuizBonusLuck ();
				quizBonusUsed ();
				playerA.gameSession.currentSessionStatistics.currentQuizSubsession.usedBonuses.Add(bonus.type);
			}
			break;
		default:
			break;
		}
	}
	
	void quizBonusUsed() {
	}
	
	/// <summary>
	/// Ends CardOrBonusSelection's OnUpdate, so its OnEnd finds the bonus state in nextGameState
	/// instead of sending the card to the pop-up.
	/// </summary>
	void cardBonusUsed ()
	{
		OnUpdateFinished = true;
	}
	
	/// <summary>
	/// Submits the first answer marked correct on the card in play, checking the four answers in
	/// order.
	/// </summary>
	void useQuizBonusLuck() {
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		
		for (int index = 0; index < 4; index++) {
			if (card.GetComponent<CardController>().answers[index].isAnswerCorrect()) {
				
				GameMechanics.answerSelected (index, whosTurn);
				break;
			}
		}
	}
	
	/// <summary>
	/// Hides two wrong answers by disabling their buttons and making their text transparent, and
	/// optimize then disables those texts because their alpha is 0. The scan starts at a random
	/// offset. Example: Random.value 0.7312 gives 731, and 731 % 4 = 3, so answers are tried in the
	/// order 3, 0, 1, 2 until two wrong ones are hidden.
	/// </summary>
	void useQuizBonusHalfhalf() {
		
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		
		int startingIndex = (int)((UnityEngine.Random.value) * 1000);
		int falsesEliminated = 0;
		
		for (int index = 0; index < 4; index++) {
			if (!card.GetComponent<CardController>().answers[(index + startingIndex) % 4].isAnswerCorrect()) {
				
				card.GetComponent<CardController>().answerObjects[ (index + startingIndex) % 4].GetComponent<Button>().enabled = false;
				var color =  card.GetComponent<CardController>().answerObjects[ (index + startingIndex) % 4].GetComponentInChildren<Text>().color;
				color.a = 0;
				card.GetComponent<CardController>().answerObjects[ (index + startingIndex) % 4].GetComponentInChildren<Text>().color = color;
				
				falsesEliminated++;
				if (falsesEliminated == 2) {
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the slider's current time as remainingTime before SliderTimer.doubleTimer changes it.
	/// </summary>
	void useQuizBonusDoubleTime() {
		
		GameObject card;
		
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		playerA.gameSession.currentSessionStatistics.currentQuizSubsession.remainingTime = card.GetComponentInChildren<SliderTimer>().currentTimer;
		card.GetComponentInChildren<SliderTimer>().doubleTimer();
	}
	
	/// <summary>
	/// Only raises the flag; QuizBonusOrAnswerSelection pulses the answer colours while it is set.
	/// </summary>
	void useQuizBonusChooseAgain() {
		
		playerA.gameSession.sessionLogic.isChooseAgainBonusActive = true;
		
	}
	
	/// <summary>
	/// Sets PlayerA both as the side to move and as the session starter, fades the curtain out and
	/// goes to TurnStart.
	/// </summary>
	void GameStateChooseRandomPlayer() {
		switch (subGameState) {
		case SubGameState.OnStart:
			showBannerAd();
			whosTurn = PlayerSide.PlayerA;
			whoStartedSession = whosTurn;
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:

			fadeZaslona(0);
			if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.TurnStart;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Calls EventsManager.stopIfDisconnectedNew, then waits in OnUpdate until animationState is 1
	/// before moving on to Initialization.
	/// </summary>
	void GameStateCheckForNetwork()	{
		switch (subGameState) {
		case SubGameState.OnStart:	
			
			animationState = 0;
			EventsManager.instance.stopIfDisconnectedNew();
			
			
			break;
		case SubGameState.OnUpdate:
			switch (animationState) {
			case 0:
				break;
			case 1:
				OnUpdateFinished = true;
				break;
			}
			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.Initialization;
			break;
		default:
			break;    
		}
	}
	
	/// <summary>
	/// Creates three hidden prefab cards per side and makes the curtain opaque. Outside survival
	/// mode it finishes at once. In survival mode it shows the game number (survivalCounter + 1),
	/// waits 1.8 s and steps the survival screen, holding in step 2 while survivalGameOver is set.
	/// </summary>
	void GameStateInitialization() {
		switch (subGameState) {
		case SubGameState.OnStart:	
			
			for (int i = 0; i < 3; i ++) {
				playerA.gameSession.sessionLogic.cards.Add(this.cardBuilder.AddPrefabCard());
			}
			
			for (int i = 0; i < 3; i ++) {
				playerB.gameSession.sessionLogic.cards.Add(cardBuilder.AddPrefabCard());
			}
			
			
			for (int i = 0; i < 3; i ++) {
				playerA.gameSession.sessionLogic.cards[i].SetActive(false);			
			}
			
			for (int i = 0; i < 3; i ++) {
				playerB.gameSession.sessionLogic.cards[i].SetActive(false);			
			}    
			
			setZaslona(1);
			
			OnUpdateFinished = false;
			
			delayTimer = 0.01f;
			
			if (PlayerManager.instance.gameType == GameType.SURVIVAL_MODE)
			{
				animationState = 0;
				this.survivalGameNum.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Game"].getTranslation(LanguageSwitcher.currentLang) + " " + (playerA.gameSession.overallStatistics.survivalCounter + 1);
				this.survivalScreen.GetComponent<Animator>().SetInteger("Survival", 2);
				delayTimer = 1.8f;
			}
			else
			{                     
				OnUpdateFinished = true;
			}

			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 0)
			{
				switch (animationState)
				{
				case 0:
					animationState += 1;
					break;
				case 1:
					// Step 1 shows the new-record animation when survivalGameOver is set, and the
					// survival screen's value 1 otherwise.
					if (playerA.gameSession.overallStatistics.survivalGameOver)
					{
						this.survivalNewRecord.GetComponent<Animator>().SetInteger("NewRecord", 1);
					}
					else
					{
						this.survivalScreen.GetComponent<Animator>().SetInteger("Survival", 1);
					}
					animationState += 1;
					break;
				case 2:
					if (playerA.gameSession.overallStatistics.survivalGameOver)
					{
						this.survivalNewRecord.GetComponent<Animator>().SetInteger("NewRecord", 2);
					}
					else
					{
						animationState += 1;
						break;
					}
					break;
				case 3:
					OnUpdateFinished = true;
					break;
				}
			}
			
			break;
		case SubGameState.OnEnd:  
			nextGameState = GameState.VersusScreen;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reveals and lays out both hands with the deal animation, shows the round-one banner and
	/// closes the versus screen, each step waiting for delayTimer. Step 0 uses a 0.4 s threshold
	/// and OnStart sets only 0.015 s, so it runs on the first OnUpdate frame unless a running
	/// animation stretches the wait.
	/// </summary>
	void GameStateDeal() {
		switch (subGameState) {
		case SubGameState.OnStart:
			OnUpdateFinished = false;
			delayTimer = 0.015f;
			break;
		case SubGameState.OnUpdate:
			fadeZaslona(0);
			
			switch (animationState) {
			case 0:
				
				if (delayTimer <= 0.4f) {
					
					for (int i = 0; i < 3; i ++) {
						playerA.gameSession.sessionLogic.cards[i].SetActive(true);			
					}
					for (int i = 0; i < 3; i ++) {
						playerB.gameSession.sessionLogic.cards[i].SetActive(true);			
					}    
					
					
					GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
					GameMechanics.positionCards (cardPosition[PlayerSide.PlayerB], playerB.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerB, animatorControllers);
					
					((SoundManager)this.soundManager).GetComponent<SoundManager>().playSound ("deal");
					
					for (int i = 0; i < 3; i ++) {
						playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerA], 1);			
						playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerB], 1);			
					}
					
					animationState = 1;
				}
				break;
			case 1:
				if (delayTimer <= 0) {
					
					statementsMap[StatementType.Round].GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["RUNDA 1"].getTranslation(LanguageSwitcher.currentLang);
					statementsMap[StatementType.Round].GetComponent<Animator>().SetInteger("OnOff", 1);
					delayTimer = 0.3f;
					
					animationState = 2;
				}
				break;
			case 2:
				if (delayTimer <= 0) {
					delayTimer = 0.3f;
					animationState = 3;
				}
				break;
			case 3:
				if (delayTimer <= 0) {
					statementsMap[StatementType.Round].GetComponent<Animator>().SetInteger("OnOff", 0);
					versusScreen.GetComponent<Animator>().SetInteger("AnimParam", 2);
					delayTimer = 0.1f;
					animationState = 4;
				}
				break;
			case 4:
				if (delayTimer <= 0) {
					
					versusScreen.SetActive(false);
					OnUpdateFinished = true;
				}
				break;
			}

			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.ChooseRandomPlayer;
			
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Offers a random bonus for watching a rewarded video and then returns to
	/// CardOrBonusSelection. The curtain is kept clear every frame, and each step waits for
	/// delayTimer.
	/// </summary>
	void GameStateBonusReward() {
		switch (subGameState) {
		case SubGameState.OnStart:
			OnUpdateFinished = false;
			animationState = 0;
			
			
			break;
		case SubGameState.OnUpdate:
			setZaslona(0);
			if (delayTimer <= 0) {
				switch (animationState) {
				// Step 0: a free player with startVideoAdForBonusReward sees the offer. A premium
				// player with the flag skips to granting (5), and without the flag the offer is
				// hidden and the state ends (6).
				case 0:
					if (playerA.startVideoAdForBonusReward)
					{
						if (PlayerManager.instance.isPremium == Premium.Free)
						{
							this.rewardedAd.GetComponent<Animator>().SetInteger("OnOff", 1);
							animationState = 1;
						}
						else
						{
							this.rewardedAd.SetActive(false);
							animationState = 5;
						}
					}
					else {
						this.rewardedAd.SetActive(false);
						animationState = 6;
					}
					
					
					
					break;
					
				// Step 1 waits for the offer's buttons: showVideoAdOrGetBonus moves to 2, and
				// cancelVideoAdOrBonus moves to 6.
				case 1:
					break;
				// Step 2 hides the offer and calls stopIfDisconnectedNew every frame until
				// animationState is moved on from outside.
				case 2:
					this.rewardedAd.GetComponent<Animator>().SetInteger("OnOff", 0);

					EventsManager.instance.stopIfDisconnectedNew();
					break;

				// Step 3 plays the Unity Ads "rewardedVideo" placement when it is ready and waits
				// in step 4 for HandleShowResult. When no video is ready, or for a premium player,
				// it grants the bonus directly.
				case 3:


					if (PlayerManager.instance.isPremium == Premium.Free)
					{

						if (Advertisement.IsReady("rewardedVideo"))
						{
							ShowOptions options = new ShowOptions();
							options.resultCallback = HandleShowResult;
							Advertisement.Show ("rewardedVideo", options);
							
							animationState = 4;
						}
						else
						{
							animationState = 5;
						}
						
						
					}
					else
					{
						animationState = 5;
					}
					
					break;
					
				// Step 4 waits for HandleShowResult to set 5 or 6.
				case 4:
					break;
					
				case 5:
					getRandomBonus();
					animationState = 6;
					break;
				case 6:
					this.showBannerAd();
					OnUpdateFinished = true;
					break;
					
				default:
					this.showBannerAd();
					OnUpdateFinished = true;
					break;
				}
			}
			break;
		case SubGameState.OnEnd:
			nextGameState = GameState.CardOrBonusSelection;
			break;
		}
	}

	/// <summary>
	/// Unity Ads callback: a finished or failed video grants the bonus (step 5), and a skipped one
	/// ends the offer without it (step 6).
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			animationState = 5;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			animationState = 6;
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			animationState = 5;
			break;
		}
	}
	
	/// <summary>
	/// Fills both titles and levels and shows the versus screen; a non-empty title prefix is
	/// translated and followed by a space. With 2.01 s set, it finishes once delayTimer drops to
	/// 1.0, about a second later, clearing the curtain; Deal closes the screen afterwards.
	/// </summary>
	void GameStateVersusScreen() {
		switch (subGameState) {
		case SubGameState.OnStart:
			
			string titlePrefixA = this.playerA.gameSession.overallStatistics.titleprefix;
			if (titlePrefixA.Length != 0)
			{
				titlePrefixA = LanguageSwitcher.instance.translationDictionary[this.playerA.gameSession.overallStatistics.titleprefix].getTranslation(LanguageSwitcher.currentLang) + " ";
			}
			
			string titlePrefixB = this.playerB.gameSession.overallStatistics.titleprefix;
			if (titlePrefixB.Length != 0)
			{
				titlePrefixB = LanguageSwitcher.instance.translationDictionary[this.playerB.gameSession.overallStatistics.titleprefix].getTranslation(LanguageSwitcher.currentLang) + " ";
			}
			
			this.titleA.text = titlePrefixA + LanguageSwitcher.instance.translationDictionary[this.playerA.gameSession.overallStatistics.title].getTranslation(LanguageSwitcher.currentLang);
			this.titleB.text = titlePrefixB + LanguageSwitcher.instance.translationDictionary[this.playerB.gameSession.overallStatistics.title].getTranslation(LanguageSwitcher.currentLang);
			
			this.levelA.text = LanguageSwitcher.instance.translationDictionary["Poziom"].getTranslation(LanguageSwitcher.currentLang) + " " + this.playerA.gameSession.overallStatistics.xpLevel;
			this.levelB.text = LanguageSwitcher.instance.translationDictionary["Poziom"].getTranslation(LanguageSwitcher.currentLang) + " " + this.playerB.gameSession.overallStatistics.xpLevel;
			
			versusScreen.SetActive(true);
			
			
			delayTimer = 2.01f;	
			OnUpdateFinished = false;
			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 1.0f) {
				setZaslona(0);
				OnUpdateFinished = true;
			}
			
			break;
		case SubGameState.OnEnd:
			
			nextGameState = GameState.Deal;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Opens a turn and clears isCardPassedToOpponent. The session starter goes to CardComplement,
	/// which begins each round. The other side goes to card choice, and PlayerA on that path first
	/// sees the one-time rewarded-ad offer if it is still pending.
	/// </summary>
	void GameStateTurnStart () {
		isCardPassedToOpponent = false;
		
		if (whosTurn == PlayerSide.PlayerA) {
			switch (subGameState) {
			case SubGameState.OnStart:
				setZaslona(0);
				delayTimer = 0.10f;	
				OnUpdateFinished = false;
				break;
			case SubGameState.OnUpdate:
				if (delayTimer <= 0) {
					OnUpdateFinished = true;
				}			
				break;
			case SubGameState.OnEnd:
				if (whoStartedSession == whosTurn) {
					nextGameState = GameState.CardComplement;
				} else if (showRewardedAdPopup) {
					showRewardedAdPopup = false;
					this.nextGameState = GameState.BonusReward;
				} else {
					nextGameState = GameState.CardOrBonusSelection;
				}
				break;
			default:
				break;
			}
		} else {
			switch (subGameState) {
			case SubGameState.OnStart:
				delayTimer = 0.10f;	
				OnUpdateFinished = false;
				break;
			case SubGameState.OnUpdate:
				if (delayTimer < 0) {
					OnUpdateFinished = true;
				}			
				break;
			case SubGameState.OnEnd:
				if (whoStartedSession == whosTurn) {
					nextGameState = GameState.CardComplement;
				} else {
					nextGameState = GameState.CardOrBonusSelection;
				}
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// PlayerA's branch starts a 30 s turn timer and shows YourTurn once per cycle. It then enables
	/// only the card-bonus colliders and tags the luck bonus as a card bonus. A bot playerA picks
	/// its card in step 4; otherwise an outside call such as bonusApplied or timerRozgrywkiEnd ends
	/// OnUpdate. PlayerB's branch only plays the opponent-turn banners before its quiz state, where
	/// its bot chooses.
	/// </summary>
	void GameStateCardOrBonusSelection() {
		
		if (whosTurn == PlayerSide.PlayerA) {
			switch (subGameState) {
			case SubGameState.OnStart:
				showBannerAd();
				
				this.timerRozgrywki.GetComponent<TimerRozgrywki>().enabled = true;
				this.timerRozgrywki.GetComponent<TimerRozgrywki>().startTimer(30);
				playerA.gameSession.sessionLogic.isExchangeCardBonusActive = false;
				OnUpdateFinished = false;
				delayTimer = 0.25f;
				
				animationState = 0;
				if (!this.isYourTurnShown)
				{
					this.isYourTurnShown = true;
					statementsMap[StatementType.YourTurn].GetComponent<Animator>().SetInteger("OnOff", 1);
					soundManager.playSound("twoja_tura");
				}
				else {
					statementsMap[StatementType.ChooseCategory].GetComponent<Animator>().SetInteger("OnOff", 1);
					arrows.GetComponent<Animator>().SetInteger("Arrows", 1);
				}
				
				break;
			case SubGameState.OnUpdate:
				BoxCollider[] boxColliders;
				
				switch (animationState) {
				case 0:
					if (delayTimer <= 0) {
						statementsMap[StatementType.YourTurn].GetComponent<Animator>().SetInteger("OnOff", 0);
						delayTimer = 0.09f;
						animationState = 1;
					}
					break;
				case 1:
					if (delayTimer <= 0) {
						
						for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++)
						{
							playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 2);
						}
						delayTimer = 0.15f;
						animationState = 2;
					}
					break;
				case 2:
					if (delayTimer <= 0.12f) {
						statementsMap[StatementType.ChooseCategory].GetComponent<Animator>().SetInteger("OnOff", 1);
						
						arrows.GetComponent<Animator>().SetInteger("Arrows", 1);
						
						playerACardBonuses.SetActive(true);
						playerALuckBonus.SetActive(true);

						boxColliders = playerAQuizBonuses.GetComponentsInChildren<BoxCollider>();
						
						for (int i = 0; i < boxColliders.Length; i ++) {
							boxColliders[i].enabled = false;
						}
						
						boxColliders = playerACardBonuses.GetComponentsInChildren<BoxCollider>();
						for (int i = 0; i < boxColliders.Length; i ++) {
							boxColliders[i].enabled = true;
						}
						
						// The shared luck button is retagged for each phase: Card here, and Quiz
						// in QuizBonusOrAnswerSelection.
						playerALuckBonus.GetComponentInChildren<BonusController>().bonusMainType = BonusController.BonusMainType.Card;
						
						overlayMenu.SetActive(true);
						delayTimer = 0.15f;
						animationState = 3;
					}
					break;
				case 3:
					if (delayTimer <= 0) {
						animationState = 4;
					}
					break;
				case 4:
					
					if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL)
					{
						
						// The bot is given the category of each card in hand and returns the index
						// to play.
						CategoryType[] categoriesOnTable = new CategoryType[playerA.gameSession.sessionLogic.cards.Count];
						for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++) {
							categoriesOnTable [i] = QAContainer.questionMap [((int)playerA.gameSession.sessionLogic.cards [i].GetComponent<CardController> ().questionCode)].getCategory();
						}
						playerA.gameSession.sessionLogic.chosenCard = playerA.bot.chooseCard(categoriesOnTable);
						
						OnUpdateFinished = true;
					}
					else if (Input.GetKeyDown(KeyCode.Escape))
					{
						// Escape opens the options overlay and disables this object, which stops
						// Update until the object is active again.
						Debug.Log("ESCAPE");
						this.overlayMenu.GetComponent<Animator>().SetTrigger("OptionsOn");
						EventsManager.instance.loadVolume();
						gameObject.SetActive(false);
					}
					
					
					break;
				}
				fadeZaslona(0);
				break;
			case SubGameState.OnEnd:

				overlayMenu.SetActive(false);
				arrows.GetComponent<Animator>().SetInteger("Arrows", 0);
				statementsMap[StatementType.YourTurn].GetComponent<Animator>().SetInteger("OnOff", 0);
				statementsMap[StatementType.ChooseCategory].GetComponent<Animator>().SetInteger("OnOff", 0);
				
				// A nextGameState still equal to this state means no bonus redirected it, so the
				// chosen card goes to the confirmation pop-up. A Luck bonus also stops the turn
				// timer.
				if (nextGameState == GameState.CardOrBonusSelection)
				{
					nextGameState = GameState.CardSelectionPopUp;
				}
				else if (nextGameState == GameState.CardBonusLuck)
				{
					this.timerRozgrywki.GetComponent<TimerRozgrywki>().endTimer();
				}
				
				playerACardBonuses.SetActive(false);
				playerALuckBonus.SetActive(false);

				boxColliders = playerAQuizBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = false;
				}	
				
				boxColliders = playerACardBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = false;
				}
				break;
			default:
				break;
			}
		} else {
			switch (subGameState) {
			case SubGameState.OnStart:
				OnUpdateFinished = false;
				delayTimer = 0.15f;
				break;
			case SubGameState.OnUpdate:
				if (delayTimer <= 0) {
					switch (animationState ) {
					case 0:
						animationState = 1;
						delayTimer = 0.3f;
						
						statementsMap[StatementType.OpponentTurn].GetComponent<Animator>().SetInteger("OnOff", 1);
						soundManager.playSound("tura_przeciwnika");
						break;
					case 1:
						animationState = 2;
						delayTimer = 0.3f;
						statementsMap[StatementType.OpponentTurn].GetComponent<Animator>().SetInteger("OnOff", 0);
						break;
					case 2:
						
						animationState = 3;
						delayTimer = 0.3f;
						
						for (int i = 0; i < 3; i ++) {
							playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 2);
						}
						
						
						statementsMap[StatementType.WaitingForOpponent].GetComponent<Animator>().SetInteger("OnOff", 1);
						
						squares.GetComponent<Animator>().SetInteger("Squares", 1);
						break;
					case 3:
						animationState = 4;
						delayTimer = 0.03f;
						
						break;
					case 4:
						
						OnUpdateFinished = true;
						
						break;
					}
				}
				break;
			case SubGameState.OnEnd:
				
				nextGameState = GameState.QuizBonusOrAnswerSelection;
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Asks the card's player to confirm the card. For PlayerA the card is lifted, its category
	/// sound is played and a yes/no pop-up appears over the curtain, and a passed card gets a 10 s
	/// timer. PlayerB's playThatCard is set at once and its banners run for 1.05 s. A yes flips the
	/// card on to RotateCard; a no sends PlayerA's cards back and restarts card choice.
	/// </summary>
	void GameStateCardSelectionPopUp() {
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		PlayerSide opponent = PlayerSide.PlayerA;
		
		if (whosTurn == PlayerSide.PlayerA)
		{
			opponent = PlayerSide.PlayerB;
		}
		
		// Indexes before the chosen card (chosen 0 gives none, 1 gives {0}, 2 gives {0, 1}). These
		// cards are animated aside (10) while the chosen one is lifted, and back (9) if it is
		// declined.
		List<int> selectedIndexes = new List<int>();
		selectedIndexes.Add(0);	
		
		if (players[whosTurn].gameSession.sessionLogic.chosenCard != 0)
		{
			selectedIndexes.Add(1);	
		}
		
		selectedIndexes.Remove(players[whosTurn].gameSession.sessionLogic.chosenCard);
		
		switch (subGameState) {
		case SubGameState.OnStart:
			card.GetComponent<CardController>().setKomentarzRewers("gotowy?");
			delayTimer = 0.09f;
			
			if (whosTurn == PlayerSide.PlayerA)
			{
				OnUpdateFinished = false;
			}
			
			
			if (whosTurn == PlayerSide.PlayerB)
			{
				// PlayerB confirms automatically: playThatCard is set as soon as the pop-up state
				// starts.
				players[whosTurn].gameSession.sessionLogic.playThatCard = true;
				OnUpdateFinished = false;
			}
			
			if (whosTurn == PlayerSide.PlayerA) {
				delayTimer = 0.35f;
				if (isCardPassedToOpponent) {
					cardPassedToOpponent.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 5);

					timerRozgrywki.GetComponent<TimerRozgrywki>().enabled = true;
					timerRozgrywki.GetComponent<TimerRozgrywki>().startTimer(10);
					
					
				} else {


					// startTimer(-1) is skipped once the turn timer has run out.
					if (!timerRozgrywki.GetComponent<TimerRozgrywki>().getOutOfTime())
					{
						timerRozgrywki.GetComponent<TimerRozgrywki>().startTimer(-1);
					}

					card.GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 3);
					soundManager.playSound(QAContainer.questionMap[(int)card.GetComponent<CardController>().questionCode].getCategory().ToString().ToLower());
					
					for (int i = 0; i < selectedIndexes.Count; i++)
					{
						players[whosTurn].gameSession.sessionLogic.cards[selectedIndexes[i]].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 10);
					}
				}
			} else {
				delayTimer = 1.05f;
				if (isCardPassedToOpponent) {
					
					
					cardPassedToOpponent.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 3);
					statementsMap[StatementType.OpponentAnswersYourCard].GetComponent<Animator>().SetInteger("OnOff", 1);					
					squares.GetComponent<Animator>().SetInteger("Squares", 1);
				} else {
					
					card.GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 5);
					statementsMap[StatementType.OpponentAnswersHisCard].GetComponent<Animator>().SetInteger("OnOff", 1);
				}
			}
			break;
		case SubGameState.OnUpdate:

			
			if (whosTurn == PlayerSide.PlayerA) {
				
				fadeZaslona(1);
				if (delayTimer <= 0) {
					
					switch (animationState) {
					case 0:
						delayTimer = 0.0001f;
						animationState += 1;
						break;
					case 1:
						setZaslona(1);
						cardSelectedPopUp.SetActive(true);	
						
						
						if (isCardPassedToOpponent) {
							this.buttonBack.gameObject.SetActive(false);
						}else {
							this.buttonBack.gameObject.SetActive(true);
						}
						
						animationState += 1;
						break;
					case 2:

						
						break;
					}
				
				}
				
				// A bot playerA accepts without waiting for the pop-up.
				if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL)
				{
					players[whosTurn].gameSession.sessionLogic.playThatCard = true;	
					OnUpdateFinished = true;
				}
				
			} else if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			
			
			break;
		case SubGameState.OnEnd:
			
			closePopUpCardSelection();
			
			if (players[whosTurn].gameSession.sessionLogic.playThatCard) {
				
				if (whosTurn == PlayerSide.PlayerA) {
					if (isCardPassedToOpponent) {
						// A passed card is animated through its owner's parameter (opponent here),
						// and the player's own card through whosTurn's.
						card.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 6);
					} else {
						card.GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 4);
					}
				} else {
					if (isCardPassedToOpponent) {
						card.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 4);
					} else {
						card.GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 6);
					}
				}
				

				GameMechanics.enableCardContentAndShuffleAnswers(players[whosTurn]);
				
				nextGameState = GameState.RotateCard;
			} else {
				
				if (whosTurn == PlayerSide.PlayerA && !isCardPassedToOpponent) {
					card.GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 7);

					for (int i = 0; i < selectedIndexes.Count; i++)
					{
					 	if(selectedIndexes[i] != 2)
		                    players[whosTurn].gameSession.sessionLogic.cards[selectedIndexes[i]].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 9);
					}
				}
				nextGameState = GameState.CardOrBonusSelection;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Moves the curtain's alpha 3 units per second toward 1 (v == 1) or toward 0 (any other v). It
	/// returns true once the alpha passes 0.975 or 0.025 and snaps to the end value. Example: at 60
	/// fps each frame moves about 0.05, so a full fade takes about 20 frames. In training mode the
	/// alpha is set to v at once and true is returned.
	/// </summary>
	bool fadeZaslona(int v) {
		
		Color c = this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color;
		
		
		if (v == 1) {
			c.a = c.a + Time.deltaTime * 3;
			if (c.a >= 0.975f)
			{
			    c.a =  1;
			    this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color = c;
			    return true;
			}
		} else {
			
			c.a = c.a - Time.deltaTime * 3;
			if (c.a <= 0.025f)
			{
			    c.a = 0;
			    this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color = c;
			    return true;
			}
		}
		
		if ( PlayerManager.instance.doTraining )
		{
			c.a = v;
			this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color = c;
			return true;
		}
		
		
		this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color = c;
		return false;
	}
	
	/// <summary>
	/// Sets the curtain alpha to v at once, with no fade.
	/// </summary>
	void setZaslona(int v) {
		
		Color c = this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color;
		
		c.a = v;
		this.zaslonaFejdowana.GetComponent<SpriteRenderer>().color = c;
	}
	
	/// <summary>
	/// Answer phase for the card in play. PlayerA's OnStart enables the quiz-bonus colliders and
	/// tags the luck bonus as a quiz bonus; a human's answer arrives from outside, while a bot
	/// answers in a single frame. PlayerB's bot picks its card unless it is answering a passed one,
	/// starts the card timer and decides correctness in OnStart, and submits an answer in OnEnd
	/// after the banners.
	/// </summary>
	void GameStateQuizBonusOrAnswerSelection() {
		BoxCollider[] boxColliders;
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		if (whosTurn == PlayerSide.PlayerA) {
			switch (subGameState) {
			case SubGameState.OnStart:
				
				// Before the answer, the profile is saved with the survival run marked as over and
				// not continuing. GameStateSummary overwrites these values, setting them back only
				// when a survival match is not lost, so they remain as saved if the match never
				// reaches the summary.
				playerA.gameSession.overallStatistics.survivalContinue = false;
				playerA.gameSession.overallStatistics.survivalGameOver = true;
				PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();
				
				players[whosTurn].gameSession.sessionLogic.isOutOfTime = false;
				playerAQuizBonuses.SetActive(true);
				playerALuckBonus.SetActive(true);
				
				boxColliders = playerAQuizBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = true;
				}
				
				boxColliders = playerACardBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = false;
				}
				
				playerALuckBonus.GetComponentInChildren<BonusController>().bonusMainType = BonusController.BonusMainType.Quiz;
				
				playerA.gameSession.sessionLogic.isOutOfTime = false;
				playerA.onCardSeen(((int)(card.GetComponent<CardController>().questionCode)));
				OnUpdateFinished = false;
				break;
			case SubGameState.OnUpdate:
				
				
				if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL)
				{
					int startingIndex;
					
					if (whosTurn == PlayerSide.PlayerA)
					{
						players[whosTurn].gameSession.sessionLogic.isAnswerCorrect = players[whosTurn].bot.answerQuestion(players[whosTurn], QAContainer.questionMap[(int)card.GetComponent<CardController>().questionCode].getCategory(), QAContainer.questionMap [(int)card.GetComponent<CardController>().questionCode].getDifficulty());
						
						// 15% of the bot's wrong answers become time-outs, and no answer is
						// submitted for those.
						if (!players[whosTurn].gameSession.sessionLogic.isAnswerCorrect && UnityEngine.Random.value < 0.15f) {
							players[whosTurn].gameSession.sessionLogic.isOutOfTime = true;
						}
						if (!players[whosTurn].gameSession.sessionLogic.isOutOfTime) {
							if (isCardPassedToOpponent)
							{
								card = cardPassedToOpponent;
							}
							else
							{
								card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
							}
							
							// Picks an answer whose correctness matches the bot's result.
							// startingIndex is only ever replaced by a matching index, so after
							// the loop it lies in 0 to 3 as long as the card has such an answer.
							// The random start only changes which match is found.
							startingIndex = (int)((UnityEngine.Random.value) * 1000);
							if (!players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
								for (int i = 0; i < 4; i++) {
									if (!card.GetComponent<CardController>().answers[(i + startingIndex) % 4].isAnswerCorrect()) {
										startingIndex = (i + startingIndex) % 4;
									}
								}
							} else {
								for (int i = 0; i < 4; i++) {
									if (card.GetComponent<CardController>().answers[(i + startingIndex) % 4].isAnswerCorrect()) {
										startingIndex = (i + startingIndex) % 4;
									}
								}
							}
							
							GameMechanics.answerSelected (startingIndex, whosTurn);
						}
						
						OnUpdateFinished = true;
					}
					
				} else {
					
					card.GetComponent<CardController>().rotateDifficulty();
					
					fadeZaslona(1);
					
					// While ChooseAgain is active, all four answer backgrounds pulse in grey
					// between 1 and 1 − 2/14 ≈ 0.86 with delayTimer. Otherwise every answer that
					// is neither white nor black is reset to the card colour.
					if (players[whosTurn].gameSession.sessionLogic.isChooseAgainBonusActive)
					{
						for (int i = 0; i < 4; i++) {
							card.GetComponent<CardController>().answerObjects[i].GetComponent<Image>().color = new UnityEngine.Color((1 - (1 + Mathf.Sin(this.delayTimer * 4)) / 14), (1 - (1 + Mathf.Sin(this.delayTimer * 4)) / 14), (1 - (1 + Mathf.Sin(this.delayTimer * 4)) / 14));
						}
					} else {
						for (int i = 0; i < 4; i++) {
							if (!(card.GetComponent<CardController>().answerObjects[i].GetComponent<Image>().color == UnityEngine.Color.white
								  || card.GetComponent<CardController>().answerObjects[i].GetComponent<Image>().color == UnityEngine.Color.black)) {
								card.GetComponent<CardController>().answerObjects[i].GetComponent<Image>().color = card.GetComponent<CardController>().color;
							}
						}
					}
				}
				break;
			case SubGameState.OnEnd:
				
				playerAQuizBonuses.SetActive(false);
				playerALuckBonus.SetActive(false);
				
				boxColliders = playerAQuizBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = false;
				}
				
				boxColliders = playerACardBonuses.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < boxColliders.Length; i ++) {
					boxColliders[i].enabled = false;
				}
				
				nextGameState = GameState.AnswerSelected;
				
				break;
			default:
				break;
			}
		} else {
			switch (subGameState) {
			case SubGameState.OnStart:
				OnUpdateFinished = false;
				
				if (!isCardPassedToOpponent) {
					CategoryType[] categoriesOnTable = new CategoryType[playerB.gameSession.sessionLogic.cards.Count];
					for (int i = 0; i < playerB.gameSession.sessionLogic.cards.Count; i++) {
						categoriesOnTable[i] = QAContainer.questionMap[(int)playerB.gameSession.sessionLogic.cards[i].GetComponent<CardController>().questionCode].getCategory();
					}
					playerB.gameSession.sessionLogic.chosenCard = playerB.bot.chooseCard(categoriesOnTable);
					
					players[PlayerSide.PlayerB].gameSession.sessionLogic.cards[playerB.gameSession.sessionLogic.chosenCard].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerB], 4);
					
					// Indexes after the chosen card: chosen 0 gives {1, 2}, 1 gives {2}, and 2
					// gives none. These cards get animation value -1.
					List<int> selectedIndexes = new List<int>();
					

					if (players[whosTurn].gameSession.sessionLogic.chosenCard != 2)
					{
						selectedIndexes.Add(1);	
					}
					selectedIndexes.Add(2);	
					selectedIndexes.Remove(players[whosTurn].gameSession.sessionLogic.chosenCard);

					for (int i = 0; i < selectedIndexes.Count; i++)
					{
						players[whosTurn].gameSession.sessionLogic.cards[selectedIndexes[i]].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], -1);
					}
				}
				
				players[whosTurn].gameSession.sessionLogic.isOutOfTime = false;
				
				activateCard (whosTurn);
				
				players[whosTurn].gameSession.sessionLogic.isAnswerCorrect = playerB.bot.answerQuestion(players[whosTurn], QAContainer.questionMap[(int)card.GetComponent<CardController>().questionCode].getCategory(), QAContainer.questionMap [(int)card.GetComponent<CardController>().questionCode].getDifficulty());
				delayTimer = 1;
				
				break;
			case SubGameState.OnUpdate:
				
				if (delayTimer < 0) {
					
					// Step 0 hides the waiting banners, adding 0.2 s for a passed card; the next
					// elapsed wait ends the phase.
					if (this.animationState == 0) {
						if (isCardPassedToOpponent) {
							delayTimer = 0.2f;
							
							statementsMap[StatementType.OpponentAnswersYourCard].GetComponent<Animator>().SetInteger("OnOff", 0);
						}
						
						squares.GetComponent<Animator>().SetInteger("Squares", 0);
						statementsMap[StatementType.WaitingForOpponent].GetComponent<Animator>().SetInteger("OnOff", 0);
						animationState = 1;
					} else {
						OnUpdateFinished = true;
					}
				}
				
				break;
			case SubGameState.OnEnd:
				
				statementsMap[StatementType.OpponentAnswersHisCard].GetComponent<Animator>().SetInteger("OnOff", 0);
				
				if (!players[whosTurn].gameSession.sessionLogic.isOutOfTime) {
					if (isCardPassedToOpponent)
					{
						card = cardPassedToOpponent;
					}
					else
					{
						card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
					}
					
					
					// Uses the same match search as playerA's bot branch, so the submitted index
					// agrees with isAnswerCorrect.
					int startingIndex = (int)((UnityEngine.Random.value) * 1000);
					if (!players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
						for (int i = 0; i < 4; i++) {
							if (!card.GetComponent<CardController>().answers[(i + startingIndex) % 4].isAnswerCorrect()) {
								startingIndex = (i + startingIndex) % 4;
							}
						}
					} else {
						for (int i = 0; i < 4; i++) {
							if (card.GetComponent<CardController>().answers[(i + startingIndex) % 4].isAnswerCorrect()) {
								startingIndex = (i + startingIndex) % 4;
							}
						}
					}
					
					GameMechanics.answerSelected (startingIndex, whosTurn);
				}
				
				nextGameState = GameState.AnswerSelected;
				EventsManager.instance.stopIfDisconnected();
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Marks the card as passed. When PlayerA passes, its other cards are dimmed and the curtain is
	/// cleared. The move then goes to the opponent, and CardSelectionPopUp opens again for them.
	/// </summary>
	void GameStateCardPassToOpponent() {
		switch (subGameState) {
		case SubGameState.OnStart:
			isCardPassedToOpponent = true;
			
			if (whosTurn == PlayerSide.PlayerA) {
				for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++) {
					if (i != playerA.gameSession.sessionLogic.chosenCard) {
						playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 8);
					}
				}

				setZaslona(0);
			}
			delayTimer = 0.25f;		
			OnUpdateFinished = false;
			
			break;
		case SubGameState.OnUpdate:
			if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			
			break;
		case SubGameState.OnEnd:
			
			if (whosTurn == PlayerSide.PlayerA) {
				whosTurn = PlayerSide.PlayerB;
			} else {
				whosTurn = PlayerSide.PlayerA;
			}
			
			
			nextGameState = GameState.CardSelectionPopUp;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Closes a card cycle. It is reached after the passed card has been answered, so whosTurn is
	/// still the answering side. When PlayerA answered, playerB's other cards are turned back and
	/// the result banners are shown and then hidden. When PlayerB answered, AnswerSelected has
	/// already shown the results.
	/// </summary>
	void GameStateTurnEnd() {
		switch (subGameState) {
		case SubGameState.OnStart:
			if (whosTurn == PlayerSide.PlayerA) {
				if (isCardPassedToOpponent) {
					
					animationState = 0;
					
					delayTimer = 0.25f;
					OnUpdateFinished = false;	
				}
			} else {
				delayTimer = 0.10f;	
				OnUpdateFinished = true;
			}
			break;
		case SubGameState.OnUpdate:
			
			if (whosTurn == PlayerSide.PlayerA) {
				fadeZaslona(0);
				if (delayTimer <= 0) {
					
					switch (animationState) {
					case 0:
						for (int i = 0; i < playerB.gameSession.sessionLogic.cards.Count; i++) {
							if (i != playerB.gameSession.sessionLogic.chosenCard) {
								playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerB], 3);
							}
						}
						delayTimer = 0.25f;
						animationState = 1;
						break;
					case 1:
						summaryStatement(1);
						delayTimer = 0.25f;
						animationState = 2;
						break;
					case 2:
						summaryStatement(0);
						delayTimer = 0.25f;
						animationState = 3;
						break;  
					case 3:
						OnUpdateFinished = true;
						break;
					}
				}
				
				
				
			} else {
				OnUpdateFinished = true;
			}
			break;
		case SubGameState.OnEnd:
			
			summaryStatement(0);
			PlayerSide otherPlayerSide = PlayerSide.PlayerA;
			if (whoStartedSession == PlayerSide.PlayerA) {
				otherPlayerSide = PlayerSide.PlayerB;
			}
			
			
			// The match ends when the starter has played roundsPerSession turns, the other side
			// one fewer, and the starter has just answered the other side's passed card, so the
			// other side's last turn is closing. Example with 3 and counters starting at 0: the
			// starter's counter is 3 and the other's is 2, since the other's own increment has not
			// happened yet, so each side has played three turns.
			if (players[whoStartedSession].gameSession.sessionLogic.addCardCounter == roundsPerSession &&
				players[otherPlayerSide].gameSession.sessionLogic.addCardCounter == roundsPerSession - 1 &&
				whosTurn == whoStartedSession && isCardPassedToOpponent)
			{
				nextGameState = GameState.Summary;
			}
			else
			{
				
				// Gives the move back to the card's owner and calls GameMechanics.putOffCard for
				// that owner, then clears the pass flag and the YourTurn marker.
				if (isCardPassedToOpponent)
				{
					if (whosTurn == PlayerSide.PlayerA) {
						whosTurn = PlayerSide.PlayerB;
					} else {
						whosTurn = PlayerSide.PlayerA;
					}
					isCardPassedToOpponent = false;

					GameMechanics.putOffCard(players[whosTurn]);
					this.isYourTurnShown = false;
				}
				
				
				// The owner's turn count goes up and the move passes to the other side.
				if (whosTurn == PlayerSide.PlayerA) {
					
					for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++) {
						playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 8);
					}
					
					playerA.gameSession.sessionLogic.addCardCounter++;
					whosTurn = PlayerSide.PlayerB;
				} else {
					for (int i = 0; i < playerB.gameSession.sessionLogic.cards.Count; i++) {
						playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 3);
					}
					
					playerB.gameSession.sessionLogic.addCardCounter++;
					whosTurn = PlayerSide.PlayerA;
				}
				
				nextGameState = GameState.TurnStart;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Refills the hands. Coming from TurnStart with playerA down to 2 cards marks a new round: the
	/// round number rises, and the curtain fades in over the versus screen showing both scores for
	/// about 2.25 s before it fades out and the round banner appears (steps 1 to 3). Otherwise the
	/// state starts at step 4, which calls cardCompletion and deals the cards in with animation
	/// value 1.
	/// </summary>
	void GameStateCardComplement() {
		switch (subGameState) {
		case SubGameState.OnStart:
			if (previousGameState == GameState.TurnStart && players[PlayerSide.PlayerA].gameSession.sessionLogic.cards.Count == 2) {
				
				roundCounter++;
				
				// The banner text is a translation looked up by "RUNDA " plus the round number.
				statementsMap[StatementType.Round].GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["RUNDA "+  roundCounter].getTranslation(LanguageSwitcher.currentLang);
				
				this.animationState = 1;
				
				OnUpdateFinished = false;
			} else {
				this.animationState = 4;
			}
			break;
		case SubGameState.OnUpdate:
			
			switch(animationState) {
			case 1:
				// fadeZaslona has to report the curtain fully shown before the versus screen
				// appears.
				if (delayTimer <= 0 && fadeZaslona(1)) {
					setZaslona(1);
					versusScreen.SetActive(true);
					versusScreen.GetComponent<Animator>().SetInteger("AnimParam", 1);
					this.player1pointsText.GetComponent<Text>().text = ""+ playerA.gameSession.currentSessionStatistics.points;
					this.player1pointsText.GetComponent<Text>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
					this.player2pointsText.GetComponent<Text>().text = ""+ playerB.gameSession.currentSessionStatistics.points;
					this.player2pointsText.GetComponent<Text>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserB.avatarColorIndex];
					
					
					delayTimer = 2.25f;
					
					animationState +=1;
				}
				break;
			case 2:
				// The curtain fades out during the last half second of the 2.25 s wait, and the
				// step ends only once both have finished.
				if (delayTimer <= 0.50f && fadeZaslona(0)) {
					setZaslona(0);
					if (delayTimer <= 0) {
						animationState +=1;
					}
				}
				break;  
			case 3:  
				if (delayTimer <= 0) {
					setZaslona(0);
					statementsMap[StatementType.Round].GetComponent<Animator>().SetInteger("OnOff", 1);
					delayTimer = 0.2f;
					
					animationState +=1;
				}
				break;
			case 4: 
				if (delayTimer <= 0) {	
					cardCompletion();
					
					for (int i = 0; i < playerA.gameSession.sessionLogic.cards.Count; i++) {
						playerA.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerA], 1);
					}
					
					for (int i = 0; i < playerB.gameSession.sessionLogic.cards.Count; i++) {
						playerB.gameSession.sessionLogic.cards[i].GetComponent<Animator>().SetInteger(this.cardAnim[PlayerSide.PlayerB], 1);
					}
					
					
					versusScreen.GetComponent<Animator>().SetInteger("AnimParam", 2);
					delayTimer = 0.25f;
					animationState += 1;
				}
				break;
			case 5:
				if (delayTimer <= 0) {
					versusScreen.SetActive(false);
					statementsMap[StatementType.Round].GetComponent<Animator>().SetInteger("OnOff", 0);
					delayTimer = 0.25f;	
					animationState += 1;    
				}
				break;
			case 6:
				if (delayTimer <= 0) {
					OnUpdateFinished = true;
				}
				break;
			}
			
			
			break;
		case SubGameState.OnEnd:
			
			nextGameState = GameState.BonusChecks;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Tops up each hand through GameMechanics, using cardsOnTheTable1 for a hand of 2 and
	/// cardsOnTheTable2 for a hand of 1, and then lays it out. A hand with any other count is left
	/// as it is. PlayerB is skipped while a ChangeCard bonus is active.
	/// </summary>
	public void cardCompletion() {
		
		UnityEngine.Debug.Log("card completion");
		
		
		if (playerA.gameSession.sessionLogic.cards.Count == 2) {
			GameMechanics.cardsOnTheTable1(playerA, players, this.cardPosition);
			GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
		} else if (playerA.gameSession.sessionLogic.cards.Count == 1) {
			
			GameMechanics.cardsOnTheTable2(playerA, players, this.cardPosition);
			GameMechanics.positionCards (cardPosition[PlayerSide.PlayerA], playerA.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerA, animatorControllers);
			
		}
		
		
		if (!playerA.gameSession.sessionLogic.isExchangeCardBonusActive) {
			if (playerB.gameSession.sessionLogic.cards.Count == 2) {
				GameMechanics.cardsOnTheTable1(playerB, players, this.cardPosition);
				GameMechanics.positionCards (cardPosition[PlayerSide.PlayerB], playerB.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerB, animatorControllers);
			} else if (playerB.gameSession.sessionLogic.cards.Count == 1) {
				
				GameMechanics.cardsOnTheTable2(playerB, players, this.cardPosition);
				GameMechanics.positionCards (cardPosition[PlayerSide.PlayerB], playerB.gameSession.sessionLogic.cards, this.cardPositions, PlayerSide.PlayerB, animatorControllers);
				
			}  
		}
	}
	
	/// <summary>
	/// Shows the outcome of the answer, closes the quiz subsession and routes the card. A first
	/// answer sends the card to the opponent through CardPassToOpponent, and a second answer ends
	/// the cycle at TurnEnd. PlayerA gets a 10 s timer and the next button and waits for an outside
	/// call such as dalejClicked; PlayerB's steps run on timers.
	/// </summary>
	void GameStateAnswerSelected() {
		PlayerSide opponent = PlayerSide.PlayerA;
		
		if (whosTurn == PlayerSide.PlayerA) {
			opponent = PlayerSide.PlayerB;
		}
		
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		switch (subGameState) {
		case SubGameState.OnStart:
			
			// Scoring happens once the second answer is in: the point goes to the side that was
			// right while the other side was wrong. Example: playerA right and playerB wrong gives
			// playerA 1 point, and both right or both wrong gives nobody a point.
			if (isCardPassedToOpponent) {
				if (playerA.gameSession.sessionLogic.isAnswerCorrect) {
					if (!playerB.gameSession.sessionLogic.isAnswerCorrect) {
						players[PlayerSide.PlayerA].gameSession.currentSessionStatistics.points += 1;
					}
				} else {
					if (playerB.gameSession.sessionLogic.isAnswerCorrect) {
						players[PlayerSide.PlayerB].gameSession.currentSessionStatistics.points += 1;
					}
				}
			}
			
			if (players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
				card.GetComponent<CardController>().setKomentarz("dobrze!", false);
				if (whosTurn == PlayerSide.PlayerA) {
					soundManager.playSound("correct");
				}	
			} else if (players[whosTurn].gameSession.sessionLogic.isOutOfTime) {
				card.GetComponent<CardController>().setKomentarz("czas minął!", true);
				if (whosTurn == PlayerSide.PlayerA) {
					soundManager.playSound("end_of_time");
				}
			} else {
				card.GetComponent<CardController>().setKomentarz("źle!", true);
				if (whosTurn == PlayerSide.PlayerA) {
					soundManager.playSound("wrong");
				}
			}
			
			
			onSubsessionEnd(card);
			if (whosTurn == PlayerSide.PlayerA) {
				
				this.timerRozgrywki.GetComponent<TimerRozgrywki>().endTimer();
				this.timerRozgrywki.GetComponent<TimerRozgrywki>().enabled = true;
				this.timerRozgrywki.GetComponent<TimerRozgrywki>().startTimer(10);
				buttonDalej.SetActive(true);
				delayTimer = 10;
			} else {
				delayTimer = 0.25f;
			}
			OnUpdateFinished = false;
			
			break;
		case SubGameState.OnUpdate:	
			
			// The correct answer's image pulses in brightness as 0.75 + (sin(12t) + 1) / 6, from
			// 0.75 to about 1.08, and the wrong answer's image is kept opaque.
			if (this.currentGoodAnswer != null) {
				Color c = this.currentGoodAnswer.color;
				c.r = (0.750f  + (Mathf.Sin(12 * this.delayTimer) + 1) / 6);
				c.g = (0.750f  + (Mathf.Sin(12 * this.delayTimer) + 1) / 6);
				c.b = (0.750f  + (Mathf.Sin(12 * this.delayTimer) + 1) / 6);
				this.currentGoodAnswer.color = c;
			}
			
			if (this.currentBadAnswer != null) {
				Color c = this.currentBadAnswer.color;
				c.a = 1;
				this.currentBadAnswer.color = c;
			}
			
			if (whosTurn == PlayerSide.PlayerB) {
				if (delayTimer <= 0) {
					switch (animationState) {
					case 0:
						delayTimer = 0.25f;
						if (isCardPassedToOpponent) {
							summaryStatement(1);
						} else {
							statementsMap[StatementType.AnswerOpponentsCard].GetComponent<Animator>().SetInteger("OnOff", 1);
						}
						animationState = 1;
						break;
					case 1:
						delayTimer = 0.25f;
						if (isCardPassedToOpponent) {
							summaryStatement(0);
						}
						animationState = 2;
						break;
					case 2:
						if (isCardPassedToOpponent) {
							OnUpdateFinished = true;
						} else {
							delayTimer = 0.75f;
							animationState = 3;
						}
						break;
					case 3:
						statementsMap[StatementType.AnswerOpponentsCard].GetComponent<Animator>().SetInteger("OnOff", 0);
						delayTimer = 0.15f;
						animationState = 4;
						break;
					case 4:
						OnUpdateFinished = true;
						break;
						
					}
				}
			} else if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL) {
				
				OnUpdateFinished = true;
				
			} else {
				card.GetComponent<CardController>().rotateDifficulty();
			}
			break;
		case SubGameState.OnEnd:
			
			
			this.timerRozgrywki.GetComponent<TimerRozgrywki>().endTimer();
			
			buttonDalej.SetActive(false);
			
			if (!isCardPassedToOpponent) {
				if (whosTurn == PlayerSide.PlayerA) {
					players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 6);
					
				} else {
					players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], 5);
				}
				
				// The answered card is kept as cardPassedToOpponent for the opponent's answer.
				cardPassedToOpponent = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
				nextGameState = GameState.CardPassToOpponent;
			} else {
				if (whosTurn == PlayerSide.PlayerA) {
					
					// Animation 7 for a correct second answer and 8 for a wrong one, both on the
					// owner's parameter.
					if (players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
						cardPassedToOpponent.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 7);
					} else {
						cardPassedToOpponent.GetComponent<Animator>().SetInteger(this.cardAnim[opponent], 8);
					}
				} else {
					summaryStatement(0);
				}
				nextGameState = GameState.TurnEnd;
			}
			break;
		default:
			break;
		}
	}
	

	
	/// <summary>
	/// Shows (show 1) or hides (show 0) the result banners of a finished card cycle from PlayerA's
	/// point of view, and plays sounds only when showing. whosTurn is the second answerer. Both
	/// right or both wrong return the card to the deck; otherwise the card goes to whoever was
	/// right, which matches the scoring in GameStateAnswerSelected.
	/// </summary>
	void summaryStatement(int show) {
		
		PlayerSide opponent = PlayerSide.PlayerA;
		
		if (whosTurn == PlayerSide.PlayerA) {
			opponent = PlayerSide.PlayerB;
		}
		
		if (whosTurn == PlayerSide.PlayerA) {
			if (players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
				statementsMap[StatementType.YourRightAnswerBottom].GetComponent<Animator>().SetInteger("OnOff", show);
				if (players[opponent].gameSession.sessionLogic.isAnswerCorrect) {
					statementsMap[StatementType.OpponentRightAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.CardReturnsToDeck].GetComponent<Animator>().SetInteger("OnOff", show);
					if (show == 1) {
						this.soundManager.playSound("nikt_nie_zdobywa_karty");
					}
				} else {
					statementsMap[StatementType.OpponentWrongAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.YouGetCard].GetComponent<Animator>().SetInteger("OnOff", show);
                    // The card-winner banner takes that player's avatar colour.
                    statementsMap[StatementType.YouGetCard].GetComponent<Image>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
					if (show == 1) {
						this.soundManager.playSound("zdobywasz_karte");
					}
				}
			} else {
				statementsMap[StatementType.YourWrongAnswerBottom].GetComponent<Animator>().SetInteger("OnOff", show);
				if (players[opponent].gameSession.sessionLogic.isAnswerCorrect) {
					statementsMap[StatementType.OpponentRightAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.OpponentGetsCard].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.OpponentGetsCard].GetComponent<Image>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserB.avatarColorIndex];
					if (show == 1) {
						this.soundManager.playSound("przeciwnik_zdobywa_karte");
					}
				} else {
					statementsMap[StatementType.OpponentWrongAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.CardReturnsToDeck].GetComponent<Animator>().SetInteger("OnOff", show);
					if (show == 1) {
						this.soundManager.playSound("nikt_nie_zdobywa_karty");
					}
				}
			}
		} else {
			if (players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
				statementsMap[StatementType.OpponentRightAnswerBottom].GetComponent<Animator>().SetInteger("OnOff", show);
				if (players[opponent].gameSession.sessionLogic.isAnswerCorrect) {
					statementsMap[StatementType.YourRightAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.CardReturnsToDeck].GetComponent<Animator>().SetInteger("OnOff", show);
					if (show == 1) {
						this.soundManager.playSound("nikt_nie_zdobywa_karty");
					}
				} else {
					statementsMap[StatementType.YourWrongAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.OpponentGetsCard].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.OpponentGetsCard].GetComponent<Image>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserB.avatarColorIndex];
					if (show == 1) {
						this.soundManager.playSound("przeciwnik_zdobywa_karte");
					}
				}
			} else {
				statementsMap[StatementType.OpponentWrongAnswerBottom].GetComponent<Animator>().SetInteger("OnOff", show);
				if (players[opponent].gameSession.sessionLogic.isAnswerCorrect) {
					statementsMap[StatementType.YourRightAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.YouGetCard].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.YouGetCard].GetComponent<Image>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
					if (show == 1) {
						this.soundManager.playSound("zdobywasz_karte");
					}
				} else {
					statementsMap[StatementType.YourWrongAnswerTop].GetComponent<Animator>().SetInteger("OnOff", show);
					statementsMap[StatementType.CardReturnsToDeck].GetComponent<Animator>().SetInteger("OnOff", show);
					if (show == 1) {
						this.soundManager.playSound("nikt_nie_zdobywa_karty");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Stops the turn timer and resets the card in play, then starts its answer timer on the way to
	/// QuizBonusOrAnswerSelection.
	/// </summary>
	void GameStateRotateCard() {
		GameObject card = null;
		switch (subGameState) {
		case SubGameState.OnStart:
			
			timerRozgrywki.GetComponent<TimerRozgrywki>().endTimer();
			if (isCardPassedToOpponent)
			{
				card = cardPassedToOpponent;
			}
			else
			{
				card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
			}
			
			
			card.GetComponent<CardController>().resetCard();
			card.GetComponent<CardController>().disableKomentarz();
			OnUpdateFinished = false;
			delayTimer = 0.25f;
			break;
		case SubGameState.OnUpdate:
			
			if (delayTimer <= 0) {
				OnUpdateFinished = true;
			}
			
			OnUpdateFinished = true;
			break;
		case SubGameState.OnEnd:
			activateCard (whosTurn);
			nextGameState = GameState.QuizBonusOrAnswerSelection;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Ends the match. OnStart requests the interstitial, restores normal time and manual play,
	/// removes the banner, records the result and the survival, ranking and quick-game counters,
	/// and scores both players through calculateAndSaveUserStatistics. OnUpdate then fills the
	/// summary view, saves the profiles, waits for GameSummaryController and, in survival mode,
	/// shows the outcome of the run.
	/// </summary>
	void GameStateSummary() {
		
		switch (subGameState) {
		case SubGameState.OnStart:  
			OnUpdateFinished = false;
			delayTimer = 0.25f;
			
			this.RequestInterstitial();
			
			// Cheat speed and bot control are switched off for the summary, except that a bot
			// playerA stays a bot during training.
			PlayerManager.instance.automaticWinOrLose = 3;
			if (!PlayerManager.instance.doTraining) playerA.playerType = PlayerType.MANUAL_LOCAL;
			
			PlayerManager.instance.maxSpeedFPS = false;
			PlayerManager.instance.maxSpeedTimeScale = false;
			Time.fixedDeltaTime = 0.02F;
			Time.maximumDeltaTime = 0.33f; 
			Time.timeScale = 1;
			
			destroyBannerAd();

			delayTimer = 0.05f;
			versusScreen.SetActive(true);
			versusScreen.GetComponent<Animator>().SetInteger("AnimParam", 3);
			player1pointsText.GetComponent<Text>().text = "" + playerA.gameSession.currentSessionStatistics.points;
			player2pointsText.GetComponent<Text>().text = "" + playerB.gameSession.currentSessionStatistics.points;
			
			bool lost = false;
			
			// Equal points make a draw; the winner gets 1000 winPoints and star 2.
			if (playerA.gameSession.currentSessionStatistics.points == playerB.gameSession.currentSessionStatistics.points) {
				soundManager.playSound("draw");
				endGameText.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary ["draw"].getTranslation (LanguageSwitcher.currentLang);
				playerA.gameSession.overallStatistics.draws += 1;
				playerB.gameSession.overallStatistics.draws += 1;
				playerA.gameSession.currentSessionStatistics.winloseordraw = 0;
				playerB.gameSession.currentSessionStatistics.winloseordraw = 0;
			} else if (playerA.gameSession.currentSessionStatistics.points > playerB.gameSession.currentSessionStatistics.points) {
				soundManager.playSound("win");
				endGameText.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary ["you win!"].getTranslation (LanguageSwitcher.currentLang);
				playerA.gameSession.currentSessionStatistics.winPoints = 1000;
				playerA.gameSession.currentSessionStatistics.stars[2] = true;
				playerA.gameSession.overallStatistics.wins +=1;
				playerA.gameSession.currentSessionStatistics.winloseordraw = 1;
				playerB.gameSession.currentSessionStatistics.winloseordraw = -1;
				playerB.gameSession.overallStatistics.losses +=1;
				
			} else {
				lost = true;
				soundManager.playSound("lose");
				endGameText.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary ["you lose!"].getTranslation (LanguageSwitcher.currentLang);
				playerB.gameSession.overallStatistics.wins +=1;
				playerB.gameSession.currentSessionStatistics.winPoints = 1000;
				playerB.gameSession.currentSessionStatistics.stars[2] = true;
				playerB.gameSession.currentSessionStatistics.winloseordraw = 1;
				playerA.gameSession.overallStatistics.losses +=1;
				playerA.gameSession.currentSessionStatistics.winloseordraw = -1;
			}
			
			
			// The survival record is compared before the counter changes. A won or drawn match
			// keeps the run going and raises survivalCounter; a lost one stores the counter in
			// lastSurvivalCounter and resets it.
			if (PlayerManager.instance.gameType == GameType.SURVIVAL_MODE)
			{
				if (playerA.gameSession.overallStatistics.survivalRecord < playerA.gameSession.overallStatistics.survivalCounter)
				{
					playerA.gameSession.overallStatistics.survivalRecord = playerA.gameSession.overallStatistics.survivalCounter;
					playerA.gameSession.currentSessionStatistics.newRecordSurvival = true;
				}
				else
				{
					playerA.gameSession.currentSessionStatistics.newRecordSurvival = false;
				}
				
				if (!lost)
				{
					playerA.gameSession.overallStatistics.survivalContinue = true;
					playerA.gameSession.overallStatistics.survivalGameOver = false;
					playerA.gameSession.overallStatistics.survivalCounter++;
				}
				else
				{
					playerA.gameSession.overallStatistics.lastSurvivalCounter = playerA.gameSession.overallStatistics.survivalCounter;
					playerA.gameSession.overallStatistics.survivalCounter = 0;
					playerA.gameSession.overallStatistics.survivalContinue = false;
					playerA.gameSession.overallStatistics.survivalGameOver = true;
				}
				
				
			}
			else if (PlayerManager.instance.gameType == GameType.RANKING_GAME)
			{
				playerA.gameSession.rankingGameStatistics.gamesPlayed++;
				playerA.gameSession.rankingGameStatistics.winloseordraw = playerA.gameSession.currentSessionStatistics.winloseordraw;
				
				// A ranking win lowers rank by one.
				if (playerA.gameSession.rankingGameStatistics.winloseordraw == 1)
				{
					playerA.gameSession.rankingGameStatistics.rank--;
				}	
			}
			else if (PlayerManager.instance.gameType == GameType.QUICK_GAME)
			{
				playerA.quickgamesPlayed ++;
			}

			playerA.gameSession.overallStatistics.gamesPlayed +=1;
			playerB.gameSession.overallStatistics.gamesPlayed +=1;
			
			calculateAndSaveUserStatistics(PlayerSide.PlayerA);
			calculateAndSaveUserStatistics(PlayerSide.PlayerB);
			
			// Bot-versus-bot results go into the analysis rows chosen by each side's opponent
			// difficulty. Example: 3 wins in 4 sessions gives a winsPercentage of 0.75.
			if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL && playerB.playerType == PlayerType.AUTOMATIC_LOCAL)
			{
				if (playerA.gameSession.currentSessionStatistics.points == playerB.gameSession.currentSessionStatistics.points) {
					playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].draw ++;
					playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].draw ++;
				} else if (playerA.gameSession.currentSessionStatistics.points > playerB.gameSession.currentSessionStatistics.points) {
					playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].wins ++;
					playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].losses ++;
				} else {
					playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].wins ++;
					playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].losses ++;
				}
				
				playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].sessionCount ++;
				playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].sessionCount ++;
				
				playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].winsPercentage = (float)playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].wins / (float)playerA.gameSession.overallStatistics.analisysTable[enemyAdifficulty].sessionCount;
				playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].winsPercentage = (float)playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].wins / (float)playerB.gameSession.overallStatistics.analisysTable[enemyBdifficulty].sessionCount;
			}
			
			
			animationState = -1;
			break;
		case SubGameState.OnUpdate:
			
			fadeZaslona(1);
			if (delayTimer <= 0) {
				
				switch (animationState) {
					
				// Step -1 only waits for one more elapsed delay before the summary opens.
				case -1:
					animationState = 0;
					break;
				case 0:
					
					gameSummary.GetComponent<Animator>().SetInteger ("Summary", 1);
					
					
					
					if (UserAccountManager.loggedUserA.gender == 0 )
					{
						this.playerAAvatars[2].sprite = AvatarManager.instance.avatarsMale[UserAccountManager.loggedUserA.avatarSpriteIndex];
					}
					else   
					{
						this.playerAAvatars[2].sprite = AvatarManager.instance.avatarsFemale[UserAccountManager.loggedUserA.avatarSpriteIndex];
					}
					
					this.playerAAvatarBgs[2].color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];

					// Difficulty points are shown as 100, 200 and 300 per correct card, and
					// remaining time as 5 points per second, the same rates
					// calculateAndSaveUserStatistics uses.
					this.gameSummaryController.setValues 		   (playerA.gameSession.overallStatistics.titleprefix,
																	playerA.gameSession.overallStatistics.title,
																	
																	playerA.gameSession.overallStatistics.wins, 
																	playerA.gameSession.overallStatistics.draws, 
																	playerA.gameSession.overallStatistics.losses, 
																	
																	playerA.gameSession.currentSessionStatistics.winloseordraw, 
																	
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[0],
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[1],
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[2],
																	
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[0] * 100,
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[1] * 200,
																	playerA.gameSession.currentSessionStatistics.difficultyLevelCorrectCards[2] * 300,
																	
																	(int)playerA.gameSession.currentSessionStatistics.totalRemainingTime, 
																	(int)playerA.gameSession.currentSessionStatistics.totalRemainingTime * 5,
																	(int)playerA.gameSession.currentSessionStatistics.totalTimeForAnswering, 
																	
																	playerA.gameSession.currentSessionStatistics.extraBonus,
																	playerA.gameSession.currentSessionStatistics.luckBonus,
																	
																	playerA.gameSession.currentSessionStatistics.winPoints, 
																	
																	playerA.gameSession.currentSessionStatistics.newRecord, 
																	playerA.gameSession.currentSessionStatistics.sessionPoints, 
																	playerA.gameSession.currentSessionStatistics.stars,
																	
																	playerA.gameSession.overallStatistics.xpLevel,
																	playerA.gameSession.currentSessionStatistics.levelRaised,
																	playerA.gameSession.overallStatistics.xpPoints,
																	playerA.gameSession.overallStatistics.nextLevelPoints);
					
					summaryNick.text = playerA.nickname;
					summaryNick.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
					
			        setNewTitle (PlayerSide.PlayerA);
			        setNewTitle (PlayerSide.PlayerB);
					
					// Profiles are saved by player type. Bot profiles are saved, all of them at
					// once in training when no simulations remain, and the real profile is saved
					// when either side is manual.
					if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL || playerB.playerType == PlayerType.AUTOMATIC_LOCAL) {

						if ( PlayerManager.instance.doTraining )
						{
							if (PlayerManager.instance.training.simulations.Count == 0)
							{
								PlayerManager.instance.userAccountManager.SaveFakeLocalUserProfiles();								
							}			
						}
						else
						{
							PlayerManager.instance.userAccountManager.SaveCurrentFakeLocalUserProfile();	
						}
					}
					
					if (playerA.playerType == PlayerType.MANUAL_LOCAL || playerB.playerType == PlayerType.MANUAL_LOCAL)
					{
						PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();
					}
					
					this.gameSummaryController.nextButton.SetActive(false);
					this.gameSummaryController.returnButton.SetActive(false);
					
					animationState = 1;
					break;
					
				case 1:
					this.gameSummaryController.valuesSet = true;
					animationState = 2;
					break;
				case 2:
					
					// This step waits until GameSummaryController's animationState equals 13.
					if (this.gameSummaryController.animationState == 13)
					{
						animationState = 3;
					}
					
					break;
				case 3:
					
					// A bot-versus-bot match ends here. Otherwise, once GameSummaryController
					// reaches 13, the next button appears, along with the return button and the
					// survived text for a continuing survival run. Step 4 follows only when
					// animationState is raised from outside, as summarypopupclicked does.
					if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL && playerB.playerType == PlayerType.AUTOMATIC_LOCAL)
					{
						OnUpdateFinished = true;
					}
					else if (this.gameSummaryController.animationState == 13)
					{
						if (PlayerManager.instance.gameType == GameType.SURVIVAL_MODE && playerA.gameSession.overallStatistics.survivalContinue)
						{
							this.survivalYouSurvived.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["You survived game"].getTranslation(LanguageSwitcher.currentLang) + " " + playerA.gameSession.overallStatistics.survivalCounter;
							gameSummary.GetComponent<Animator>().SetInteger("Summary", 2);
							this.gameSummaryController.returnButton.SetActive(true);
						}
						this.gameSummaryController.nextButton.SetActive(true);
					}
					
					break;
				case 4:
					if (PlayerManager.instance.gameType == GameType.SURVIVAL_MODE)
					{
						if (playerA.gameSession.overallStatistics.survivalGameOver)
						{
							this.survivalScore.GetComponent<Text>().color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
							this.survivalScore.GetComponent<Text>().text = "" + playerA.gameSession.overallStatistics.lastSurvivalCounter;
							// The banner text depends on the run length: 0, 1–2, 3–5, 6–10, 11–15,
							// or above 15.
							if (playerA.gameSession.overallStatistics.lastSurvivalCounter == 0)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["You can do better"].getTranslation(LanguageSwitcher.currentLang);
							}
							else if (playerA.gameSession.overallStatistics.lastSurvivalCounter > 0 && playerA.gameSession.overallStatistics.lastSurvivalCounter <= 2)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Not bad"].getTranslation(LanguageSwitcher.currentLang);
							}
							else if (playerA.gameSession.overallStatistics.lastSurvivalCounter > 2 && playerA.gameSession.overallStatistics.lastSurvivalCounter <= 5)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Congratulations"].getTranslation(LanguageSwitcher.currentLang);
							}
							else if (playerA.gameSession.overallStatistics.lastSurvivalCounter > 5 && playerA.gameSession.overallStatistics.lastSurvivalCounter <= 10)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Splendid"].getTranslation(LanguageSwitcher.currentLang);
							}
							else if (playerA.gameSession.overallStatistics.lastSurvivalCounter > 10 && playerA.gameSession.overallStatistics.lastSurvivalCounter <= 15)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Spectacular"].getTranslation(LanguageSwitcher.currentLang);
							}
							else if (playerA.gameSession.overallStatistics.lastSurvivalCounter > 15)
							{
								this.survivalStatement.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["Respect, master"].getTranslation(LanguageSwitcher.currentLang);
							}
							
							// The sound name is found by using the displayed, translated text as a
							// dictionary key and taking its English translation.
							soundManager.playSound(LanguageSwitcher.instance.translationDictionary[this.survivalStatement.GetComponent<Text>().text].getTranslation(LanguageSwitcher.TextLanguage.ENGLISH));
							
							this.survivalScreen.GetComponent<Animator>().SetInteger("Survival", 3);
						}
						else
						{
							OnUpdateFinished = true;
						}
						
						animationState ++;
					}
					else
					{
						animationState = 7;
					}
					
					break;
				case 5:
					if (playerA.gameSession.overallStatistics.survivalGameOver)
					{
						
					}
					else
					{
						this.survivalScreen.GetComponent<Animator>().SetInteger("Survival", 1);
					}
					animationState ++;
					break;
				case 6:
					if (playerA.gameSession.overallStatistics.survivalGameOver)
					{
						if (playerA.gameSession.currentSessionStatistics.newRecordSurvival)
						{
							this.survivalNewRecord.GetComponent<Animator>().SetInteger("NewRecord", 2);
						}
					}
					else
					{
						animationState ++;
						break;
					}
					break;
				case 7:
					OnUpdateFinished = true;
					break;
					
				default:
					OnUpdateFinished = true;
					break;
				}
				
			}
			break;
		case SubGameState.OnEnd:
			gameSummary.SetActive(false);
			nextGameState = GameState.GameEndAd;
			break;
		}
	}
	
	/// <summary>
	/// Shows the interstitial and leaves the match. OnStart parks the state at step -2 and calls
	/// stopIfDisconnectedNew, and OnUpdate does nothing until animationState is moved to -1 from
	/// outside.
	/// </summary>
	public void GameStateGameEndAd () {
		switch (subGameState) {
		case SubGameState.OnStart:  
			OnUpdateFinished = false;
			animationState = -2;

			EventsManager.instance.stopIfDisconnectedNew();
			break;
		case SubGameState.OnUpdate:
			switch (animationState) {
			case -2:
				
				
				break;
			case -1:
				// For a free player with a loaded ad, the ad is shown and the step moves to 0,
				// where the interstitial's closed, left or failed handler adds the final 1.
				// Otherwise the extra increment here takes the step straight from -1 to 1, and the
				// state finishes on the next frame.
				if (PlayerManager.instance.isPremium == Premium.Free)
				{
					if(interstitial.IsLoaded()) {
					    interstitial.Show();
					}
					else
					{
						animationState += 1;
					}	
				}
				else
				{
					animationState += 1;
				}
				animationState += 1;
				break;
			case 0:
				break;
			case 1:
				OnUpdateFinished = true;
				break;
			default:
				OnUpdateFinished = true;
				break;
			}
			break;
		case SubGameState.OnEnd:

			// Bot-versus-bot training with simulations left restarts the match in place. The cards
			// are destroyed, the next simulation is assigned and the per-match state is reset, and
			// Update then copies the CheckForNetwork that the reset wrote into nextGameState.
			if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL && playerB.playerType == PlayerType.AUTOMATIC_LOCAL && PlayerManager.instance.training.simulations.Count > 0)
			{
				sceneCleanUp();
				PlayerManager.instance.assignNextSimulation();
				this.variablesSetForEveryReload();
				break;
			}

			
			if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL)
			{
				playerA.playerType = PlayerType.MANUAL_LOCAL;
			}
			// Survival mode reloads the game scene for its next game; the other game types return
			// to the menu.
			switch (PlayerManager.instance.gameType) {
			case GameType.QUICK_GAME:
				levelLoader.LoadMenuScene();
				break;
				
			case GameType.SURVIVAL_MODE:
				sceneCleanUp();
				PlayerManager.instance.assignNextSurvivalGame();
				levelLoader.LoadGameScene();
				break;
				
			case GameType.RANKING_GAME:
				levelLoader.LoadMenuScene();
				break;
			
			case GameType.STANDARD_GAME:
				levelLoader.LoadMenuScene();
				break;
			}
			
			gameObject.SetActive(false);
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Destroys both hands from the front through DestroyObj, then destroys every CardController
	/// object still under rootOfGOsWithAnimators.
	/// </summary>
	public void sceneCleanUp (){
		
		
		
		while (playerA.gameSession.sessionLogic.cards.Count > 0)
		{
			GameObject go = playerA.gameSession.sessionLogic.cards[0];
			playerA.gameSession.sessionLogic.cards.RemoveAt(0);
			go.GetComponent<DestroyObj>().DestroyObject();
		}

		while (playerB.gameSession.sessionLogic.cards.Count > 0)
		{
			GameObject go = playerB.gameSession.sessionLogic.cards[0];
			playerB.gameSession.sessionLogic.cards.RemoveAt(0);
			go.GetComponent<DestroyObj>().DestroyObject();
		}
		
		
		CardController[] objectsToDestroy = rootOfGOsWithAnimators.GetComponentsInChildren<CardController>();
		for (int i = 0; i < objectsToDestroy.Length; i ++) {
			
			Destroy(objectsToDestroy[i].gameObject);
		}
	}
	
	/// <summary>
	/// Same as the static overload, for the account on that side.
	/// </summary>
	public void setNewTitle(PlayerSide pPlayer) {
		
		setNewTitle (this.players[pPlayer]);
	}
	
	/// <summary>
	/// Sets the prefix from the share of possible stars (3 per game): up to 1/2, up to 3/4, or
	/// higher. The XP thresholds of 15000, 30000, 60000 and 120000 each overwrite the title in
	/// turn, so the highest one reached wins, and below 15000 the title is left unchanged. 240000
	/// XP together with a share of at least 0.9 gives "geniusz" and clears the prefix.
	/// </summary>
	public static void setNewTitle(UserAccount pPlayer) {
		// For example, 20 stars over 10 games gives 20 / 30 ≈ 0.67, which is "good". With no games
		// yet the share is 0.
		float proportion = (float)pPlayer.gameSession.overallStatistics.totalStars / (float)Mathf.Max(1, pPlayer.gameSession.overallStatistics.gamesPlayed * 3);
		if (proportion <= (1.0f / 2.0f)) {
			pPlayer.gameSession.overallStatistics.titleprefix = LanguageSwitcher.instance.translationDictionary["average"].getTranslation(LanguageSwitcher.currentLang);
		} else if (proportion <= (3.0f / 4.0f)) {
			pPlayer.gameSession.overallStatistics.titleprefix = LanguageSwitcher.instance.translationDictionary["good"].getTranslation(LanguageSwitcher.currentLang);
		} else {
			pPlayer.gameSession.overallStatistics.titleprefix = LanguageSwitcher.instance.translationDictionary["distinguished"].getTranslation(LanguageSwitcher.currentLang);
		}
		
		if (pPlayer.gameSession.overallStatistics.xpPoints >= 15000) {
			pPlayer.gameSession.overallStatistics.title = LanguageSwitcher.instance.translationDictionary["student"].getTranslation(LanguageSwitcher.currentLang);
		}
		if (pPlayer.gameSession.overallStatistics.xpPoints >= 30000) {
			pPlayer.gameSession.overallStatistics.title = LanguageSwitcher.instance.translationDictionary["magister"].getTranslation(LanguageSwitcher.currentLang);
		}
		if (pPlayer.gameSession.overallStatistics.xpPoints >= 60000) {
			pPlayer.gameSession.overallStatistics.title = LanguageSwitcher.instance.translationDictionary["doktor"].getTranslation(LanguageSwitcher.currentLang);
		}
		if (pPlayer.gameSession.overallStatistics.xpPoints >= 120000) {
			pPlayer.gameSession.overallStatistics.title = LanguageSwitcher.instance.translationDictionary["profesor"].getTranslation(LanguageSwitcher.currentLang);
		}
		
		if (pPlayer.gameSession.overallStatistics.xpPoints >= 240000 && proportion >= 0.9f) {
			pPlayer.gameSession.overallStatistics.title = LanguageSwitcher.instance.translationDictionary["geniusz"].getTranslation(LanguageSwitcher.currentLang);
			pPlayer.gameSession.overallStatistics.titleprefix = "";
		}
	}
	
	/// <summary>
	/// Turns a finished match into stars, session points and XP for one side, then applies unlocks
	/// for PlayerA. Star 0 needs at least 4 correct answers, star 1 needs at least 55% of answer
	/// time left, star 2 is the win set in GameStateSummary, and star 3 needs 6 correct answers
	/// plus the other three stars.
	/// </summary>
	public void calculateAndSaveUserStatistics(PlayerSide pPlayer) {
		
		if (players[pPlayer].gameSession.currentSessionStatistics.correctAnswers >= 4) {
			players[pPlayer].gameSession.currentSessionStatistics.stars[0] = true;
		}
		
		for (int i = 0; i < players[pPlayer].gameSession.currentSessionStatistics.quizSubsessions.Count; i++) {
			
			if (players[pPlayer].gameSession.currentSessionStatistics.quizSubsessions[i].answerType == UserAccount.AnswerType.CORRECT)
			{
				// Quiz difficulty 1 to 3 maps to slot 0 to 2.
				players[pPlayer].gameSession.currentSessionStatistics.difficultyLevelCorrectCards[players[pPlayer].gameSession.currentSessionStatistics.quizSubsessions[i].difficulty - 1]++;
				
				if (PlayerManager.instance.gameType == GameType.RANKING_GAME && pPlayer == PlayerSide.PlayerA)
				{
					playerA.gameSession.rankingGameStatistics.correctAnswers++;
				}
			}
			
			// Each quiz counts as 20 s of answer time. Example: 6 quizzes give 120 s, and 70 s
			// left gives 0.58, enough for star 1. With no quizzes the ratio is 0/0, which is NaN,
			// and the test fails.
			players[pPlayer].gameSession.currentSessionStatistics.totalTimeForAnswering+=20f;
			players[pPlayer].gameSession.currentSessionStatistics.totalRemainingTime+=players[pPlayer].gameSession.currentSessionStatistics.quizSubsessions[i].remainingTime;
		}
		if (players[pPlayer].gameSession.currentSessionStatistics.totalRemainingTime / players[pPlayer].gameSession.currentSessionStatistics.totalTimeForAnswering >= 0.55f) {
			players[pPlayer].gameSession.currentSessionStatistics.stars[1] = true;
		}
		if (players[pPlayer].gameSession.currentSessionStatistics.correctAnswers == 6 && players[pPlayer].gameSession.currentSessionStatistics.stars[0] && players[pPlayer].gameSession.currentSessionStatistics.stars[1] && players[pPlayer].gameSession.currentSessionStatistics.stars[2]) {
			players[pPlayer].gameSession.currentSessionStatistics.distinction = true;
			players[pPlayer].gameSession.currentSessionStatistics.stars[3] = true;
			players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += 1000;
		}
		
		
		// Counts the stars for the lifetime total and for the per-match histogram stars0 to
		// stars4.
		int tempStars = 0;
		for (int i = 0; i < 4; i++) {
			if (players[pPlayer].gameSession.currentSessionStatistics.stars[i]) {
				tempStars++;
				players[pPlayer].gameSession.overallStatistics.totalStars++;
				
				if (PlayerManager.instance.gameType == GameType.RANKING_GAME && pPlayer == PlayerSide.PlayerA)
				{
					playerA.gameSession.rankingGameStatistics.stars++;
				}
			}
		}
		
		
		switch (tempStars) {
		case 0:
			players[pPlayer].gameSession.overallStatistics.stars0++;
			break;
		case 1:
			players[pPlayer].gameSession.overallStatistics.stars1++;
			break;
		case 2:
			players[pPlayer].gameSession.overallStatistics.stars2++;
			break;
		case 3:
			players[pPlayer].gameSession.overallStatistics.stars3++;
			break;
		case 4:
			players[pPlayer].gameSession.overallStatistics.stars4++;
			break;
		}
		
		
		
		
		// Session points add up winPoints, 100/200/300 per correct card of difficulty 1/2/3, 5 per
		// whole second left, the merge extras summed into luckBonus, and for PlayerA 100 per bonus
		// still held, on top of 1000 for star 3. Example: a win with 2 easy cards, 1 hard card and
		// 40 s left gives 1000 + 200 + 300 + 200 = 1700 before the extras.
		players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += players[pPlayer].gameSession.currentSessionStatistics.winPoints;
		
		for (int i = 0; i < 3; i++) {
			players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += players[pPlayer].gameSession.currentSessionStatistics.difficultyLevelCorrectCards[i] * ((i + 1) * 100);
		}
		
		players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += (int)players[pPlayer].gameSession.currentSessionStatistics.totalRemainingTime * 5;
		
		for (int i = 0; i < players[pPlayer].gameSession.currentSessionStatistics.cardSubsessions.Count; i++) {
			players[pPlayer].gameSession.currentSessionStatistics.luckBonus += players[pPlayer].gameSession.currentSessionStatistics.cardSubsessions[i].extraMergePoints;
		}
		
		this.players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += this.players[pPlayer].gameSession.currentSessionStatistics.luckBonus;

		if (pPlayer == PlayerSide.PlayerA) {
			playerACardBonuses.SetActive(true);
			playerAQuizBonuses.SetActive(true);
			playerALuckBonus.SetActive(true);
			
			BonusController[] bonusObjects = this.playerBonuses[pPlayer].GetComponentsInChildren<BonusController>();
			for (int i = 0; i < bonusObjects.Length; i ++) {
				if (bonusObjects[i].count == 1) {
					players[pPlayer].gameSession.currentSessionStatistics.extraBonus += 100;
				}
			}
			
			playerACardBonuses.SetActive(false);
			playerAQuizBonuses.SetActive(false);
			playerALuckBonus.SetActive(false);
		}
		
		players[pPlayer].gameSession.currentSessionStatistics.sessionPoints += players[pPlayer].gameSession.currentSessionStatistics.extraBonus;
		players[pPlayer].gameSession.overallStatistics.xpPoints += players[pPlayer].gameSession.currentSessionStatistics.sessionPoints;
		
		// When the level has fallen behind, it becomes xpPoints / 5000 + 1, and nextLevelPoints is
		// the next multiple of 5000. Example: 12300 XP gives level 3 and 15000.
		if (players[pPlayer].gameSession.overallStatistics.xpPoints / 5000 >= players[pPlayer].gameSession.overallStatistics.xpLevel) {
			players[pPlayer].gameSession.overallStatistics.xpLevel = players[pPlayer].gameSession.overallStatistics.xpPoints / 5000 + 1;
			players[pPlayer].gameSession.currentSessionStatistics.levelRaised = true;
		}
		players[pPlayer].gameSession.overallStatistics.nextLevelPoints = (players[pPlayer].gameSession.overallStatistics.xpPoints / 5000) * 5000 + 5000;
		// lastRecord keeps the best session score so far.
		if (players[pPlayer].gameSession.currentSessionStatistics.sessionPoints > players[pPlayer].gameSession.overallStatistics.lastRecord) {
			players[pPlayer].gameSession.currentSessionStatistics.newRecord = true;
			players[pPlayer].gameSession.overallStatistics.lastRecord = players[pPlayer].gameSession.currentSessionStatistics.sessionPoints;
		}

		
		
		if (pPlayer == PlayerSide.PlayerA) {

			// All six avatar colours are unlocked after every PlayerA match.
			players[pPlayer].unlockAvatarColor(ColorType.Red);
			players[pPlayer].unlockAvatarColor(ColorType.Orange);
			players[pPlayer].unlockAvatarColor(ColorType.Yellow);
			players[pPlayer].unlockAvatarColor(ColorType.Blue);
			players[pPlayer].unlockAvatarColor(ColorType.Green);
			players[pPlayer].unlockAvatarColor(ColorType.Purple);


			AppRaterController.onGamePlayed();

			// Standard games unlock at exactly 1 win or draw in total and ranking games at exactly
			// 5, checked once per match.
			if (players[pPlayer].gameSession.overallStatistics.wins + players[pPlayer].gameSession.overallStatistics.draws == 1)
			{
				players[pPlayer].gameSession.overallStatistics.unlockables[GameType.STANDARD_GAME.ToString()].unlock();
			}
			
			if (players[pPlayer].gameSession.overallStatistics.wins  + players[pPlayer].gameSession.overallStatistics.draws == 5)
			{
				players[pPlayer].gameSession.overallStatistics.unlockables[GameType.RANKING_GAME.ToString()].unlock();
			}
			

			// On a level-up, every unlock at or below the new level is applied again, from
			// survival mode at level 2 up to Background_3 at level 30.
			if (players[pPlayer].gameSession.currentSessionStatistics.levelRaised)
			{
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 2)
				{
					AppRaterController.IsRaterNeedToBeShown = true;
					players[pPlayer].gameSession.overallStatistics.unlockables[GameType.SURVIVAL_MODE.ToString()].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 3)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Background_1"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 5)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Card_1"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 7)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarFemale_1"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 9)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarMale_1"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 10)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Background_2"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 12)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Card_2"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 14)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Card_3"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 15)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarFemale_2"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 17)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarMale_2"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 20)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarFemale_3"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 22)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Card_4"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 25)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["AvatarMale_3"].unlock();
				}
				if (players[pPlayer].gameSession.overallStatistics.xpLevel >= 30)
				{
					players[pPlayer].gameSession.overallStatistics.unlockables["Background_3"].unlock();
				}
			}
		}
	}
	
	/// <summary>
	/// dalejClicked ends the current OnUpdate, which lets AnswerSelected move on.
	/// </summary>
	public void dalejClicked() {
		OnUpdateFinished = true;
	}
	
	public void playGameClickedSimulation() {
		OnUpdateFinished = true;
	}
	
	/// <summary>
	/// Advances the summary steps, from 3 to 4 and on through the survival screens.
	/// </summary>
	public void summarypopupclicked() {
		animationState++;
	}
	
	public void summarypopupclickedReturn() {
		levelLoader.LoadMenuScene();
	}
	
	public void closePopUpCardSelection () {
		cardSelectedPopUp.SetActive(false);
		
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[whosTurn].gameSession.sessionLogic.cards[players[whosTurn].gameSession.sessionLogic.chosenCard];
		}
		
		card.GetComponent<CardController>().setKomentarzRewers("");
		card.GetComponent<CardController>().disableKomentarzRewers();
	}
	
	/// <summary>
	/// Pop-up answers: CardSelectionPopUp's OnEnd reads playThatCard to decide whether to flip the
	/// card or go back to card choice.
	/// </summary>
	public void yesClickedPopUpCardSelection() {
		players[whosTurn].gameSession.sessionLogic.playThatCard = true;
		OnUpdateFinished = true;
	}
	
	public void noClickedPopUpCardSelection() {
		players[whosTurn].gameSession.sessionLogic.playThatCard = false;
		OnUpdateFinished = true;
	}
	
	/// <summary>
	/// Starts the SliderTimer of the card in play, taking the passed card first.
	/// </summary>
	public void activateCard (PlayerSide player) {
		GameObject card;
		
		if (isCardPassedToOpponent)
		{
			card = cardPassedToOpponent;
		}
		else
		{
			card = players[player].gameSession.sessionLogic.cards[players[player].gameSession.sessionLogic.chosenCard];
		}
		
		card.GetComponentInChildren<SliderTimer>().enabled = true;
	}
	
	/// <summary>
	/// Closes the category pop-up, stores the chosen index, animates the old card out and waits 1.1
	/// s; GameStateCardBonusChooseCategory then swaps the card.
	/// </summary>
	public void categoryChangeButtonClicked (int buttonIndex) {
		this.popUpChooseCategory.SetActive(false);
		this.categoryChangeIndex = buttonIndex;
		playerA.gameSession.sessionLogic.isChooseCategoryBonusActive = false;
		playerA.gameSession.sessionLogic.cards[playerA.gameSession.sessionLogic.chosenCardBonus].GetComponent<Animator>().SetInteger(this.cardAnim[whosTurn], -1);
		
		delayTimer = 1.1f;
		
		isAnimatingCards = true;
	}
	
	public void setOnUpdateFinished(bool value) {
		OnUpdateFinished = value;
	}
	
	public bool getOnUpdateFinished() {
		return OnUpdateFinished;
	}
	
	/// <summary>
	/// When the timer runs out, it ends the current OnUpdate and picks a random card index 0 to 2
	/// for playerA. Example: Random.value 0.4567 gives 456, and 456 % 3 = 0.
	/// </summary>
	public void timerRozgrywkiEnd() {
		OnUpdateFinished = true;
		playerA.gameSession.sessionLogic.chosenCard = (int) ((UnityEngine.Random.value) * 1000) % 3; 
	}
	
	/// <summary>
	/// Leaves the match for scene index 1 after removing the banner, closing playerA's session and
	/// clearing the static links.
	/// </summary>
	public void quit() {
		destroyBannerAd();
		playerA.onEndSession();
		nullifyStaticObjs();
		SceneManager.LoadScene(1);
	}
	
	/// <summary>
	/// Clears this scene's static links, including GameMechanics.gameStatesManager and the colour
	/// map, and drops playerA.
	/// </summary>
	public void nullifyStaticObjs ()
	{
		destroyBannerAd();
		GameMechanics.cardBuilder = null;
		GameMechanics.gameStatesManager = null;
		
		playerA = null;
		
		QAContainer.colorMap = null;
	}
	
	/// <summary>
	/// Closes the quiz subsession of whosTurn's player for a card. The difficulty is parsed from
	/// the card's difficulty text, and int.Parse throws on a non-numeric value. Both current
	/// subsessions are then appended to the session lists and replaced with new ones.
	/// </summary>
	public void onSubsessionEnd(GameObject card) {
		
		players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.difficulty = int.Parse(card.GetComponent<CardController>().difficulty.GetComponentInChildren<Text>().text);
		if (playerA.playerType == PlayerType.AUTOMATIC_LOCAL && playerB.playerType == PlayerType.AUTOMATIC_LOCAL)
		{
			// Bot-versus-bot only: the analysis slot is 3 × (difficulty − 1) + hardness, with
			// hardness 1 for the bot's medium subcategories and 2 for its bad ones. Example:
			// difficulty 2 in a medium subcategory gives slot 4, whose effectivity is good answers
			// divided by total answers.
			int difficultyDivergence = players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.difficulty - 1;
			int subcategoryDivergenceHardness = 0;
			if (players[whosTurn].bot.subcategoriesMedium.Contains(QAContainer.questionMap[(int)card.GetComponent<CardController>().questionCode].getCategory())) {
				subcategoryDivergenceHardness = 1;
			} else if (players[whosTurn].bot.subcategoriesBad.Contains(QAContainer.questionMap[(int)card.GetComponent<CardController>().questionCode].getCategory())) {
				subcategoryDivergenceHardness = 2;
			}
			
			int enemyDifficulty = enemyAdifficulty;
			if (whosTurn == PlayerSide.PlayerB) {
				enemyDifficulty = enemyBdifficulty;
			}
			
			if (players[whosTurn].gameSession.sessionLogic.isAnswerCorrect) {
				players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].goodAnswers [3 * difficultyDivergence + subcategoryDivergenceHardness]++;
				players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].totalAnswers [3 * difficultyDivergence + subcategoryDivergenceHardness]++;
			} else {
				players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].totalAnswers [3 * difficultyDivergence + subcategoryDivergenceHardness]++;
			}
			players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].answerEffectivity [3 * difficultyDivergence + subcategoryDivergenceHardness] = (float)players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].goodAnswers [3 * difficultyDivergence + subcategoryDivergenceHardness] / (float)players[whosTurn].gameSession.overallStatistics.analisysTable [enemyDifficulty].totalAnswers [3 * difficultyDivergence + subcategoryDivergenceHardness];
		}
		
		players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession.questionCode = ((int)card.GetComponent<CardController>().questionCode);
		
		players[whosTurn].gameSession.currentSessionStatistics.cardSubsessions.Add( players[whosTurn].gameSession.currentSessionStatistics.currentCardSubsession);
		players[whosTurn].gameSession.currentSessionStatistics.currentCardSubsession = new UserAccount.CardSubsession();
		players[whosTurn].gameSession.currentSessionStatistics.quizSubsessions.Add( players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession);
		players[whosTurn].gameSession.currentSessionStatistics.currentQuizSubsession = new UserAccount.QuizSubsession();
		
	}
	
	/// <summary>
	/// Accept button for the rewarded-ad offer: moves BonusReward from step 1 to step 2.
	/// </summary>
	public void showVideoAdOrGetBonus() {
		this.animationState += 1;
	}
	
	public void getRandomBonus() {
		
		List<BonusType> bonusTypes = new List<BonusType>();
		
		bonusTypes.Add(BonusType.ChangeCard);
		bonusTypes.Add(BonusType.SneakPeek);
		bonusTypes.Add(BonusType.ChooseCategory);
		bonusTypes.Add(BonusType.FiftyFifty);
		bonusTypes.Add(BonusType.DoubleTime);
		bonusTypes.Add(BonusType.ChooseAgain);
		
		QAContainer.Shuffle<BonusType>(bonusTypes);
		
		// Gives the first shuffled type the player does not already hold, and takes none away.
		// Luck is never given here. If all six are held, nothing is given.
		BonusController[] held = this.playerABonuses.GetComponentsInChildren<BonusController>(true);
		// includeInactive is true here, so bonuses on hidden bars count as held; addBonus instead
		// switches the bars on first.
		bonusTypes.RemoveAll(type => Array.Exists(held, bonus => bonus.type == type && bonus.count > 0));
		if (bonusTypes.Count > 0) {
			this.addBonus(bonusTypes[0]);
		}
	}
	
	/// <summary>
	/// Hides the offer and jumps BonusReward to step 6, which ends it without a bonus.
	/// </summary>
	public void cancelVideoAdOrBonus() {
		this.rewardedAd.GetComponent<Animator>().SetInteger("OnOff", 0);
		this.rewardedAd.SetActive(false);
		this.animationState = 6;
	}
}
