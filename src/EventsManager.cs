/*
 * Forwards UI callbacks, timer expiries and connectivity checks to the GameStatesManager, acting
 * only when the current GameState, whose turn it is and, for most callbacks, whether the manager's
 * GameObject is active allow it. The volume sliders pass their values to MainMenuController and
 * raise flags that Update turns into one sound, played only after every touch and the left mouse
 * button are released. Pausing deactivates the game-state object and reloads the slider values;
 * unpausing reactivates it and saves the profile if a volume changed in between.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventsManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start rather than Awake, so code reading it from its own Awake, or before this
	/// Start has run, sees null.
	/// </summary>
	public static EventsManager instance;

	public GameObject networkErrorScreen;
	public GameObject horizontalText;
	public GameStatesManager gameStatesManager;
	public GameObject menu;
	public Slider volumeSlider;
	public Slider volumeSliderSpeech;
	/// <summary>
	/// Set when the round timer runs out during CardOrBonusSelection; Update consumes it once the
	/// state has reached CardSelectionPopUp in its OnUpdate sub-state, confirming the pop-up
	/// automatically.
	/// </summary>
	private bool timerOutOfTime = false;
	public bool volumeChanged = false;
	public AudioSource niezle;
	public AudioSource notbad;
	public AudioSource coin;
	/// <summary>
	/// Each sound uses a pair of flags: a slider callback sets the play flag, Update moves it into
	/// the Prev flag and clears it, and the sound starts only on a frame with no new change and no
	/// touch or held mouse button, so dragging a slider gives one sound on release.
	/// </summary>
	private bool playNotBadPrev = false;
	private bool playNotBad = false;
	private bool playCoinPrev = false;
	private bool playCoin = false;
    /// <summary>
    /// The first call to each slider callback still applies the volume but neither sets
    /// volumeChanged nor queues a sound; only later calls do.
    /// </summary>
    private bool firstPlay = true;
    private bool firstPlaySpeech = true;

    // Use this for initialization
    void Start () {
		instance = this;
	}

    public void onVolumeChanged() {
        // Anything below -29 is sent as -80, so a slider at -30 sets -80 while -29 passes through
        // unchanged.
        if(volumeSlider.value < -29.0f) {
            MainMenuController.SetMasterVolume(-80.0f);
        }
        else {
            MainMenuController.SetMasterVolume(volumeSlider.value);    
        }

        if(firstPlay) {
            firstPlay = false;
            return;
        }
        volumeChanged = true;
        playCoin = true;
    }

    public void onVolumeChangedSpeech() {
        if (volumeSliderSpeech.value < -29.0f) {
            MainMenuController.SetMasterVolumeSpeech(-80.0f);
        } else {
            MainMenuController.SetMasterVolumeSpeech(volumeSliderSpeech.value);
        }

        if(firstPlaySpeech) {
            firstPlaySpeech = false;
            return;
        }
        volumeChanged = true;
        playNotBad = true;
    }

    public void loadVolume() {
        // Assigning Slider.value raises the slider's onValueChanged event whenever the new value
        // differs from the old one.
        volumeSlider.value = MainMenuController.GetUserVolume();
        volumeSliderSpeech.value = MainMenuController.GetUserVolumeSpeech();
    }

	void Update() {

		// While the game-state object is inactive, for example during a pause, timerOutOfTime
		// stays set until the object is active again.
		if(gameStatesManager.gameObject.activeSelf) {
			if(gameStatesManager.currentGameState == GameState.CardSelectionPopUp 
				&& gameStatesManager.subGameState == GameStatesManager.SubGameState.OnUpdate 
				&& timerOutOfTime) {
				timerOutOfTime = false;
				gameStatesManager.yesClickedPopUpCardSelection();
			}
		}

		if(playNotBad == false) {
			if(playNotBadPrev 
				&& Input.touches.Length == 0
				&& !Input.GetMouseButton(0)) {

				// The clip follows LanguageSwitcher.currentLang: notbad for ENGLISH, niezle for
				// any other language. If that clip is already playing, playNotBadPrev stays true
				// and the play is retried on each later frame until the clip has stopped.
				if(LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH) {
					if(!notbad.isPlaying) {
						notbad.Play();
						playNotBadPrev = false;
					}
				}
				else {
					if(!niezle.isPlaying) {
						niezle.Play();
						playNotBadPrev = false;
					}
				}

			}
		}
		else {
			// A change arriving on this frame postpones the sound by at least one more frame, so
			// it never starts while a slider is still moving.
			playNotBadPrev = playNotBad;
			playNotBad = false;
		}

		if(playCoin == false) {
			if(playCoinPrev 
				&& Input.touches.Length == 0
				&& !Input.GetMouseButton(0)
				&& !coin.isPlaying) {
				coin.Play();
				playCoinPrev = false;
			}
		}
		else {
			playCoinPrev = playCoin;
			playCoin = false;
		}

	}
	
	/// <summary>
	/// Only shows the error screen; checkForNetwork or checkForNetworkAd reverse it.
	/// </summary>
	public void stopIfDisconnected() {
		if(PlayerManager.HasConnection() == false) {
			gameStatesManager.gameObject.SetActive(false);
			networkErrorScreen.SetActive(true);
		}
	}

	/// <summary>
	/// Uses HasConnectionAd. When connected, it moves a PlayerA animation forward: BonusReward goes
	/// from 2 to 3, CheckForNetwork goes up by one, and GameEndAd is set to -1.
	/// </summary>
	public void stopIfDisconnectedNew() {
		if(PlayerManager.HasConnectionAd() == false) {
			gameStatesManager.gameObject.SetActive(false);
			networkErrorScreen.SetActive(true);
		}
		else {
			// The animation is advanced only on PlayerA's turn; on the other side's turn nothing
			// changes.
			if(gameStatesManager.whosTurn == PlayerSide.PlayerA) {
				if(gameStatesManager.currentGameState == GameState.BonusReward) {
					if(gameStatesManager.animationState == 2) {
						gameStatesManager.animationState = 3;
					}		
				}
				else if(gameStatesManager.currentGameState == GameState.CheckForNetwork) {
					gameStatesManager.animationState += 1;
				}
				else if(gameStatesManager.currentGameState == GameState.GameEndAd) {
					gameStatesManager.animationState = -1;
				}
			}
		}
	}
	
	/// <summary>
	/// Reverses stopIfDisconnected when HasConnection returns true and advances PlayerA's
	/// animationState as stopIfDisconnectedNew does, but leaves GameEndAd untouched. For example,
	/// in BonusReward an animationState of 2 becomes 3 and any other value is kept.
	/// </summary>
	public void checkForNetwork() {
		if(PlayerManager.HasConnection()){
			networkErrorScreen.SetActive(false);
			gameStatesManager.gameObject.SetActive(true);

				if(gameStatesManager.whosTurn == PlayerSide.PlayerA) {
					if(gameStatesManager.currentGameState == GameState.BonusReward) {
						if(gameStatesManager.animationState == 2) {
							gameStatesManager.animationState = 3;
						}		
					}
					else if(gameStatesManager.currentGameState == GameState.CheckForNetwork) {
						gameStatesManager.animationState += 1;
					}		
				}
		}
	}

	/// <summary>
	/// Differs from checkForNetwork by using HasConnectionAd and by incrementing animationState in
	/// GameEndAd, whereas stopIfDisconnectedNew sets it to -1 there.
	/// </summary>
	public void checkForNetworkAd() {

		if(PlayerManager.HasConnectionAd()) {
			networkErrorScreen.SetActive(false);
			gameStatesManager.gameObject.SetActive(true);

				if(gameStatesManager.whosTurn == PlayerSide.PlayerA) {
					if(gameStatesManager.currentGameState == GameState.BonusReward) {
						if(gameStatesManager.animationState == 2) {
							gameStatesManager.animationState = 3;
						}		
					}
					else if(gameStatesManager.currentGameState == GameState.CheckForNetwork) {
						gameStatesManager.animationState += 1;
					}	
					else if(gameStatesManager.currentGameState == GameState.GameEndAd) {
						gameStatesManager.animationState += 1;
					}
				}
		}
	}
	
	public void pauseGame() {
		gameStatesManager.gameObject.SetActive(false);
        loadVolume();
    }

	/// <summary>
	/// Saving waits until unpause, so any number of slider changes during one pause lead to a
	/// single profile save.
	/// </summary>
	public void unpauseGame() {
		gameStatesManager.gameObject.SetActive(true);
        if(volumeChanged) {
            volumeChanged = false;
            PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();
        }
	}

	//Callbacks
	public void bonusApplied(BonusController bonusType, int cardIndex) {
		gameStatesManager.bonusApplied(bonusType, cardIndex);		
	}

	public void categoryChangeButtonClicked(int buttonIndex) {
		gameStatesManager.categoryChangeButtonClicked(buttonIndex);
	}

	public void fadeInBonusText(BonusType type) {
		horizontalText.GetComponent<TextHorizontal>().onTap(type);		
	}

	public void turnOffBonusText(BonusType type) {
		horizontalText.GetComponent<TextHorizontal>().onTouchUp();		
	}

	public void scrollBonusText(BonusType type) {
		horizontalText.GetComponent<TextHorizontal>().onTouchHold(type);		
	}

	public void turnOffBonusText(Text difficultyText) {
		horizontalText.GetComponent<TextHorizontal>().onTouchUp();
	}

	/// <summary>
	/// Parses the label text as an integer index; int.Parse throws FormatException on an empty or
	/// non-numeric label.
	/// </summary>
	public void scrollBonusText(Text difficultyText) {
		int index = int.Parse(difficultyText.text);
		horizontalText.GetComponent<TextHorizontal>().onTouchHold(index);
	}

	public void fadeInBonusText(Text difficultyText) {
		int index = int.Parse(difficultyText.text);
		horizontalText.GetComponent<TextHorizontal>().onTap(index);
	}

	//Callback dla przycisku 'Graj'
	public void playGameClickedSimulation() {
		if(gameStatesManager.currentGameState == GameState.Initialization) {
			menu.SetActive(false);
			gameStatesManager.playGameClickedSimulation();
		}
	}

	public void timerEnd() {
		if(gameStatesManager.currentGameState == GameState.QuizBonusOrAnswerSelection) {
			GameMechanics.answerSelected(5, gameStatesManager.whosTurn);
		}
	}

	/// <summary>
	/// The three checks are separate ifs, so a state change made by an earlier call is seen by the
	/// checks after it within the same call.
	/// </summary>
	public void timerRozgrywkiEnd() {
		if(gameStatesManager.currentGameState == GameState.CardOrBonusSelection) {
			gameStatesManager.timerRozgrywkiEnd();
			timerOutOfTime = true;
		}
		if(gameStatesManager.currentGameState == GameState.CardSelectionPopUp) {
			gameStatesManager.yesClickedPopUpCardSelection();
		}
		if(gameStatesManager.currentGameState == GameState.AnswerSelected) {
			gameStatesManager.dalejClicked();
		}
	}

	//Callback dla wyboru karty w fazie rozgrywki
	//Wywoływane na nacisnięcie przycisku
	public void cardClicked(int cardIndex, PlayerSide player) {

		// Every branch below requires the game-state object to be active, so clicks during a pause
		// or a network error are ignored.
		if(gameStatesManager.gameObject.activeSelf) {
			// In AnswerSelected, any card click on PlayerA's turn sets OnUpdateFinished, whichever
			// side the card belongs to.
			if(gameStatesManager.currentGameState == GameState.AnswerSelected) {
				if(gameStatesManager.whosTurn == PlayerSide.PlayerA) {
					gameStatesManager.OnUpdateFinished = true;
				}
			}
			else {
				if(gameStatesManager.whosTurn == player) {
					if(gameStatesManager.currentGameState == GameState.CardOrBonusSelection) {
						// A card is chosen only when animationState is 4, and the choice is always
						// passed to gameStatesManager.playerA.
						if(gameStatesManager.animationState == 4) {
							GameMechanics.chooseCard(cardIndex, gameStatesManager.playerA);
						}
					} else if(gameStatesManager.currentGameState == GameState.CardSelectionPopUp) { //Zatwierdzanie karty PRZECIWNIKA
						gameStatesManager.yesClickedPopUpCardSelection();
					}
				}
				else if(gameStatesManager.currentGameState == GameState.CardSelectionPopUp && gameStatesManager.isCardPassedToOpponent && gameStatesManager.whosTurn == PlayerSide.PlayerA) {
					gameStatesManager.yesClickedPopUpCardSelection();
				}
			}
		}
	}

	public void noClickedPopUpCardSelection() {
		if(gameStatesManager.gameObject.activeSelf) {
			if(gameStatesManager.currentGameState == GameState.CardSelectionPopUp) { 
				gameStatesManager.noClickedPopUpCardSelection();
			}
		}
	}

	//Callback dla wyboru odpowiedzi w fazie pytania QuizBonusOrAnswerSelection
	public void answerSelection(int index) {
		if(gameStatesManager.gameObject.activeSelf) {
			// Answers are taken only on PlayerA's turn; timerEnd supplies one on timeout without
			// this turn check.
			if(gameStatesManager.currentGameState == GameState.QuizBonusOrAnswerSelection && gameStatesManager.whosTurn == PlayerSide.PlayerA) {
				GameMechanics.answerSelected(index, gameStatesManager.whosTurn);
			}
		}
	}

	public void summaryButtonClick() {
		if(gameStatesManager.currentGameState == GameState.Summary) {
			gameStatesManager.summarypopupclicked();
		}
	}

	public void summaryButtonReturnClick() {
		if(gameStatesManager.currentGameState == GameState.Summary) {
			gameStatesManager.summarypopupclickedReturn();
		}
	}

	//Callback dla przycisku 'Dalej' w fazie AnswerSelected
	public void dalejClicked() {
		if(gameStatesManager.gameObject.activeSelf) {
			if(gameStatesManager.currentGameState == GameState.AnswerSelected) { 
				gameStatesManager.dalejClicked();
			}
		}
	}

	//Callback dla wyboru karty w fazie CardOrBonusSelection
	public void cardClicked(int cardIndex) {
		// Unlike the two-argument overload, this one does not check animationState.
		if(gameStatesManager.gameObject.activeSelf) {
			if(gameStatesManager.whosTurn == PlayerSide.PlayerA && 
				gameStatesManager.currentGameState == GameState.CardOrBonusSelection) {
				GameMechanics.chooseCard(cardIndex, gameStatesManager.playerA);
			}
		}
	}
}
