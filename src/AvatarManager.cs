/*
 * Holds the player's customization choices (avatar colour, avatar sprite and gender, table
 * background, card back) as indices into parallel inspector arrays. UI buttons step each index up
 * or down with wraparound, and each step updates the preview images and localized labels. After
 * every step the edited property moves to the front of propertiesListToCheck and
 * showAcceptOrBuyPremiumButton runs isCustomizationFree, which checks unlock status in that list
 * order and returns the first blocking status, so the latest edit that is locked decides which
 * control shows. AcceptCustomization saves the indices to the logged-in profile;
 * CancelCuztomization reloads them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake keeps this object alive across scene loads, but the static instance is only assigned in
/// Start, so other scripts see it once Start has run.
/// </summary>
public class AvatarManager : MonoBehaviour {
  public bool createdOnMenuScene;
  public static AvatarManager instance;
  /// <summary>
  /// Indexed by colorChosen, as are avatarColorNamesPL/EN, so those name arrays must be at least as
  /// long as this one.
  /// </summary>
  public Color[] avatarBackgrounds;
  /// <summary>
  /// Indexed by avatarChosen, as are avatarNamesPL/EN for both genders. GenderSwitch keeps the
  /// index when it swaps arrays, so the same index must exist in both sprite arrays.
  /// </summary>
  public Sprite[] avatarsMale;
  public Sprite[] avatarsFemale;
  public string[] avatarNamesPL;
  public string[] avatarNamesEN;
  public string[] avatarColorNamesPL;
  public string[] avatarColorNamesEN;
  public Image avatar;

  /// <summary>
  /// Gets the same sprite as avatar. Only this copy is tinted, dark or white, by isAvatarFree.
  /// </summary>
  public Image avatar2;

  public Image avatarBackground;

  public Image avatarBackground2;

  public Text avatarName;

  public Text avatarColorName;
  /// <summary>
  /// Previewed indices. The Up/Down wraparound keeps them within their array bounds, and only
  /// AcceptCustomization writes them to the profile.
  /// </summary>
  public int colorChosen;
  public int avatarChosen;
  public string[] gendersPL;
  public string[] gendersEN;
  public Text genderText;
  public Text genderText2;
  /// <summary>
  /// 0 selects avatarsMale and 1 selects avatarsFemale. The same value also indexes gendersPL/EN.
  /// </summary>
  public int gender;
  public Color[] gameBackgrounds;
  public string[] backgroundNamesPL;
  public string[] backgroundNamesEN;
  public int backgroundChosen;
  public Image gameBackground;
  public Text backgroundName;
  public Image cardBanner;
  /// <summary>
  /// Its mainTexture is replaced directly, so every renderer sharing this Material shows the new
  /// card back.
  /// </summary>
  public Material cardBack;
  public Image cardBackView;
  /// <summary>
  /// Indexed by cardChosen together with cardBacks and cardBackNamesPL/EN.
  /// </summary>
  public Sprite[] cardBacksView;
  public Texture[] cardBacks;
  public int cardChosen;
  public string[] cardBackNamesPL;
  public string[] cardBackNamesEN;
  public Text cardBackName;
  public int currentAvatarColor;
  public int currentAvatar;
  public int currentGender;

  public int currentCardBack;

  public int currentTableColor;

  /// <summary>
  /// Order in which isCustomizationFree evaluates properties. The Up/Down methods move the edited
  /// property to index 0, so the earliest nonzero status found comes from the latest edit.
  /// </summary>
  public List<PersonalizationProperty> propertiesListToCheck =
      new List<PersonalizationProperty>();
  /// <summary>
  /// Unlock hint shared by the is*Free checks and showAcceptOrBuyPremiumButton. It is reset to 0
  /// per evaluation and only set while still 0, so the first locked property in list order fixes
  /// it. -1 marks a colour unlocked by answering cards rather than by level.
  /// </summary>
  private int levelNeeded;

  /// <summary>
  /// Seeds one entry per property. The later Remove/Insert pairs only reorder existing entries, so
  /// the list keeps these four once Start has run.
  /// </summary>
  private void Start() {
    instance = this;
    propertiesListToCheck.Add(PersonalizationProperty.AVATAR);
    propertiesListToCheck.Add(PersonalizationProperty.AVATAR_BG);
    propertiesListToCheck.Add(PersonalizationProperty.CARD_REVERSE);
    propertiesListToCheck.Add(PersonalizationProperty.BACKGROUND);
  }

  void Awake() { DontDestroyOnLoad(transform.gameObject); }

  public void ColorUp() {
    // Wraps forward. With 7 colours, index 6 becomes (6+1)%7 = 0.
    colorChosen = (colorChosen + 1) % avatarBackgrounds.Length;
    avatarBackground.color = avatarBackgrounds[colorChosen];
    avatarBackground2.color = avatarBackgrounds[colorChosen];
    cardBanner.color = avatarBackgrounds[colorChosen];
    // Only Polish and English are handled; any other language leaves the label unchanged.
    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarColorName.text = avatarColorNamesPL[colorChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarColorName.text = avatarColorNamesEN[colorChosen];
    }

    // Moves AVATAR_BG to the front so its status takes precedence when the buttons are refreshed.
    var toRemove = PersonalizationProperty.AVATAR_BG;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void ColorDown() {
    // C# % keeps the dividend's sign, so from 0 this gives (0-1)%7 = -1, which the next check
    // wraps to the last index, 6.
    colorChosen = (colorChosen - 1) % (avatarBackgrounds.Length);

    if (colorChosen == -1) {
      colorChosen = avatarBackgrounds.Length - 1;
    }
    avatarBackground.color = avatarBackgrounds[colorChosen];
    avatarBackground2.color = avatarBackgrounds[colorChosen];
    cardBanner.color = avatarBackgrounds[colorChosen];
    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarColorName.text = avatarColorNamesPL[colorChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarColorName.text = avatarColorNamesEN[colorChosen];
    }

    var toRemove = PersonalizationProperty.AVATAR_BG;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  /// <summary>
  /// Swaps between the two sprite arrays while keeping avatarChosen. The avatar name label is left
  /// alone because names are indexed by avatarChosen regardless of gender.
  /// </summary>
  public void GenderSwitch() {
    if (gender == 0) {
      gender = 1;  // 1 - female, 0 - male
      avatar.sprite = avatarsFemale[avatarChosen];
      avatar2.sprite = avatarsFemale[avatarChosen];
    } else if (gender == 1) {
      gender = 0;
      avatar.sprite = avatarsMale[avatarChosen];
      avatar2.sprite = avatarsMale[avatarChosen];
    }

    // Labels use the new gender value, so gendersPL/EN need entries for both 0 and 1.
    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      genderText.text = gendersPL[gender];
      genderText2.text = gendersPL[gender];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      genderText.text = gendersEN[gender];
      genderText2.text = gendersEN[gender];
    }

    // A gender change counts as an avatar edit for lock checking.
    var toRemove = PersonalizationProperty.AVATAR;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void AvatarUp() {
    if (gender == 0) {  // 0 - male
      // The current gender's array length bounds the index, so stepping never leaves that array.
      avatarChosen = (avatarChosen + 1) % (avatarsMale.Length);
      avatar.sprite = avatarsMale[avatarChosen];
      avatar2.sprite = avatarsMale[avatarChosen];
    } else if (gender == 1) {  // 1 - female
      avatarChosen = (avatarChosen + 1) % (avatarsFemale.Length);
      avatar.sprite = avatarsFemale[avatarChosen];
      avatar2.sprite = avatarsFemale[avatarChosen];
    }

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarName.text = avatarNamesPL[avatarChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarName.text = avatarNamesEN[avatarChosen];
    }

    var toRemove = PersonalizationProperty.AVATAR;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void AvatarDown() {
    if (gender == 0) {
      // Same negative-remainder wrap as ColorDown, applied to the current gender's array.
      avatarChosen = (avatarChosen - 1) % (avatarsMale.Length);
      if (avatarChosen == -1) {
        avatarChosen = avatarsMale.Length - 1;
      }
      avatar.sprite = avatarsMale[avatarChosen];
      avatar2.sprite = avatarsMale[avatarChosen];
    } else if (gender == 1) {
      avatarChosen = (avatarChosen - 1) % (avatarsFemale.Length);
      if (avatarChosen == -1) {
        avatarChosen = avatarsFemale.Length - 1;
      }
      avatar.sprite = avatarsFemale[avatarChosen];
      avatar2.sprite = avatarsFemale[avatarChosen];
    }

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarName.text = avatarNamesPL[avatarChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarName.text = avatarNamesEN[avatarChosen];
    }

    var toRemove = PersonalizationProperty.AVATAR;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  /// <summary>
  /// The index also selects backgroundNamesPL/EN, which must be at least as long as
  /// gameBackgrounds.
  /// </summary>
  public void BackgroundColorUp() {
    backgroundChosen = (backgroundChosen + 1) % (gameBackgrounds.Length);
    gameBackground.color = gameBackgrounds[backgroundChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      backgroundName.text = backgroundNamesPL[backgroundChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      backgroundName.text = backgroundNamesEN[backgroundChosen];
    }

    var toRemove = PersonalizationProperty.BACKGROUND;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void BackgroundColorDown() {
    backgroundChosen = (backgroundChosen - 1) % (gameBackgrounds.Length);
    if (backgroundChosen == -1) {
      backgroundChosen = gameBackgrounds.Length - 1;
    }
    gameBackground.color = gameBackgrounds[backgroundChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      backgroundName.text = backgroundNamesPL[backgroundChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      backgroundName.text = backgroundNamesEN[backgroundChosen];
    }

    var toRemove = PersonalizationProperty.BACKGROUND;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void CardBackUp() {
    // Wraps by cardBacks.Length, so cardBacksView and both name arrays must be at least that long.
    cardChosen = (cardChosen + 1) % (cardBacks.Length);
    cardBack.mainTexture = cardBacks[cardChosen];
    cardBackView.sprite = cardBacksView[cardChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      cardBackName.text = cardBackNamesPL[cardChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      cardBackName.text = cardBackNamesEN[cardChosen];
    }

    var toRemove = PersonalizationProperty.CARD_REVERSE;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  public void CardBackDown() {
    cardChosen = (cardChosen - 1) % (cardBacks.Length);
    if (cardChosen == -1) {
      cardChosen = cardBacks.Length - 1;
    }
    cardBack.mainTexture = cardBacks[cardChosen];
    cardBackView.sprite = cardBacksView[cardChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      cardBackName.text = cardBackNamesPL[cardChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      cardBackName.text = cardBackNamesEN[cardChosen];
    }

    var toRemove = PersonalizationProperty.CARD_REVERSE;
    propertiesListToCheck.Remove(toRemove);
    propertiesListToCheck.Insert(0, toRemove);
    showAcceptOrBuyPremiumButton();
  }

  /// <summary>
  /// If there is no PremiumButtonController, it returns before isCustomizationFree runs, so neither
  /// the buttons nor the lock markers are refreshed. Otherwise status 0 shows accept, 1 shows
  /// locked plus a hint, and any other value shows premium.
  /// </summary>
  public void showAcceptOrBuyPremiumButton() {
    if (PremiumButtonController.instance == null) return;
    int isFree = isCustomizationFree();
    if (CustomizeController.instance != null) {
      // Hidden up front so the hint stays visible only in the locked case.
      CustomizeController.instance.howToUnlock.gameObject.SetActive(false);
    }

    if (isFree == 0) {
      PremiumButtonController.instance.accept.gameObject.SetActive(true);
      PremiumButtonController.instance.premium.gameObject.SetActive(false);
      PremiumButtonController.instance.locked.gameObject.SetActive(false);
    } else if (isFree == 1) {
      PremiumButtonController.instance.accept.gameObject.SetActive(false);
      PremiumButtonController.instance.premium.gameObject.SetActive(false);
      PremiumButtonController.instance.locked.gameObject.SetActive(true);

      if (CustomizeController.instance != null) {
        CustomizeController.instance.howToUnlock.gameObject.SetActive(true);
        // A positive value is a level requirement. -1 (set by isAvatarBgFree) or 0 falls through
        // to the card-count hint.
        if (levelNeeded > 0) {
          if (LanguageSwitcher.currentLang ==
              LanguageSwitcher.TextLanguage.POLISH) {
            CustomizeController.instance.howToUnlock.text =
                "wymagany POZIOM " + levelNeeded;
          } else {
            CustomizeController.instance.howToUnlock.text =
                "LEVEL " + levelNeeded + " needed";
          }
        } else {
          if (LanguageSwitcher.currentLang ==
              LanguageSwitcher.TextLanguage.POLISH) {
            CustomizeController.instance.howToUnlock.text =
                "odpowiedz na 10 kart tego koloru";
          } else {
            CustomizeController.instance.howToUnlock.text =
                "answer 10 cards of this color";
          }
        }
      }
    } else {
      // Status 2, a premium-only choice, lands here.
      PremiumButtonController.instance.accept.gameObject.SetActive(false);
      PremiumButtonController.instance.premium.gameObject.SetActive(true);
      PremiumButtonController.instance.locked.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Returns 0 when free, 1 when locked until an unlockable is earned, and 2 when premium-only. It
  /// tints avatar2 dark for 1 and 2 and white for 0. For a premium player, indices above 3 match no
  /// branch and end as free.
  /// </summary>
  public int isAvatarFree() {
    if (avatarChosen == 0) {
      avatar2.color = new Color32(255, 255, 255, 255);
      return 0;
    }

    // Returns before any unlockable lookup, so a premium-only avatar leaves levelNeeded unchanged.
    if (PlayerManager.instance.isPremium == 0) {  // not premium
      bool isPremiumCustomization = false;
      // avatars above [3] index
      if (avatarChosen > 3) {
        isPremiumCustomization = true;
      }

      // if it's premium avatar - set as not available in premium
      if (isPremiumCustomization) {
        avatar2.color = new Color32(26, 26, 26, 255);
        return 2;
      }
    }

    bool isAvatarNotAvailable = false;
    if (gender == 0) {  // 0 - male

      // Indices 1–3 each need a gender-specific unlockable from the logged-in user's statistics.
      // The stored level is only hint text (male 9/17/25, female 7/15/20) and is not compared with
      // the player's level here.
      if (avatarChosen == 1) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarMale_1"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 9;
          }
        }
      } else if (avatarChosen == 2) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarMale_2"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 17;
          }
        }
      } else if (avatarChosen == 3) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarMale_3"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 25;
          }
        }
      }
    } else {  // 1 - female

      if (avatarChosen == 1) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarFemale_1"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 7;
          }
        }
      } else if (avatarChosen == 2) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarFemale_2"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 15;
          }
        }
      } else if (avatarChosen == 3) {
        if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
                 .unlockables["AvatarFemale_3"].unlocked) {
          isAvatarNotAvailable = true;
          if (levelNeeded == 0) {
            levelNeeded = 20;
          }
        }
      }
    }

    if (isAvatarNotAvailable) {
      avatar2.color = new Color32(26, 26, 26, 255);
      return 1;
    }
    avatar2.color = new Color32(255, 255, 255, 255);
    return 0;
  }

  /// <summary>
  /// Colours 1–6 are gated by unlockables keyed by the ColorType names Red through Purple. There is
  /// no premium tier, so only 0 or 1 is returned, and any index above 6 is free.
  /// </summary>
  public int isAvatarBgFree() {
    if (colorChosen == 0) {
      return 0;
    }

    bool isBgNotAvailable = false;
    if (colorChosen == 1) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Red.ToString()].unlocked)
        isBgNotAvailable = true;
    } else if (colorChosen == 2) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Orange.ToString()].unlocked)
        isBgNotAvailable = true;
    } else if (colorChosen == 3) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Yellow.ToString()].unlocked)
        isBgNotAvailable = true;
    } else if (colorChosen == 4) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Green.ToString()].unlocked)
        isBgNotAvailable = true;
    } else if (colorChosen == 5) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Blue.ToString()].unlocked)
        isBgNotAvailable = true;
    } else if (colorChosen == 6) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables[ColorType.Purple.ToString()].unlocked)
        isBgNotAvailable = true;
    }

    if (isBgNotAvailable) {
      if (levelNeeded == 0) {
        // Setting -1 instead of a level makes showAcceptOrBuyPremiumButton show the answer-cards
        // hint. The ==0 guard keeps a level set earlier by a property nearer the front of the
        // list.
        levelNeeded = -1;
      }
      return 1;
    }
    return 0;
  }

  /// <summary>
  /// Uses the same 0/1/2 scheme as isAvatarFree, tinting cardBackView. Indices above 4 are
  /// premium-only for non-premium players, and 1–4 need Card_1..Card_4 (hint levels 5, 12, 14, 22).
  /// </summary>
  public int isCardReverseFree() {
    if (cardChosen == 0) {
      cardBackView.color = new Color32(255, 255, 255, 255);
      return 0;
    }

    if (PlayerManager.instance.isPremium == 0) {  // not premium
      bool isPremiumCustomization = false;
      // if card back from index 5 - premium only
      if (cardChosen > 4) {
        isPremiumCustomization = true;
      }

      // if it's premium back - set as not available in premium
      if (isPremiumCustomization) {
        cardBackView.color = new Color32(26, 26, 26, 255);
        return 2;
      }
    }

    bool isNotAvailable = false;
    if (cardChosen == 1) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Card_1"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 5;
        }
      }
    } else if (cardChosen == 2) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Card_2"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 12;
        }
      }
    } else if (cardChosen == 3) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Card_3"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 14;
        }
      }
    } else if (cardChosen == 4) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Card_4"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 22;
        }
      }
    }

    if (isNotAvailable) {
      cardBackView.color = new Color32(26, 26, 26, 255);
      return 1;
    }

    cardBackView.color = new Color32(255, 255, 255, 255);
    return 0;
  }

  /// <summary>
  /// For non-premium players, even indices 2, 4 and 6 are premium-only; odd indices 1, 3 and 5 need
  /// Background_1..3 (hint levels 3, 10, 30). This check tints nothing. For a premium player, even
  /// indices match no branch and are free.
  /// </summary>
  public int isBackgroundFree() {
    if (backgroundChosen == 0) {
      return 0;
    }

    if (PlayerManager.instance.isPremium == 0) {  // not premium
      bool isPremiumCustomization = false;
      if (backgroundChosen == 2 || backgroundChosen == 4 ||
          backgroundChosen == 6)
        isPremiumCustomization = true;

      // if it's premium bg - set as not available in premium
      if (isPremiumCustomization) return 2;
    }

    bool isNotAvailable = false;
    if (backgroundChosen == 1) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Background_1"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 3;
        }
      }
    } else if (backgroundChosen == 3) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Background_2"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 10;
        }
      }
    } else if (backgroundChosen == 5) {
      if (!UserAccountManager.loggedUserA.gameSession.overallStatistics
               .unlockables["Background_3"].unlocked) {
        isNotAvailable = true;
        if (levelNeeded == 0) {
          levelNeeded = 30;
        }
      }
    }

    if (isNotAvailable) {
      return 1;
    }
    return 0;
  }

  /// <summary>
  /// Resets levelNeeded, walks propertiesListToCheck in order, updates the per-slot lock and
  /// premium markers, and returns the first nonzero status, or 0 when everything is free.
  /// </summary>
  public int isCustomizationFree() {
    int front = 0;
    int back = 0;
    bool isFirstProperty = false;
    int currentFirst = 0;
    int currentSecond = 0;
    levelNeeded = 0;

    // Example: with [AVATAR, CARD_REVERSE, AVATAR_BG, BACKGROUND], avatar 0, card 2 and background
    // 1, back becomes 2 from the card. The premium button shows even though the background is
    // locked.
    for (int i = 0; i < propertiesListToCheck.Count; i++) {
      switch (propertiesListToCheck[i]) {
        // Avatar and avatar background share marker slot 0. A free result clears the slot only if
        // the other property's recorded result is 0, and a property not yet reached in this pass
        // still counts as 0.
        case PersonalizationProperty.AVATAR:
          front = currentFirst = isAvatarFree();
          switch (front) {
            case 0:
              if (currentSecond == 0) {
                // The ?. operator skips the whole marker update when no CustomizeController
                // exists.
                CustomizeController.instance?.locked[0].gameObject.SetActive(
                    false);
                CustomizeController.instance?.premium[0].gameObject.SetActive(
                    false);
              }
              break;
            case 1:
              CustomizeController.instance?.locked[0].gameObject.SetActive(
                  true);
              CustomizeController.instance?.premium[0].gameObject.SetActive(
                  false);
              break;
            case 2:
              CustomizeController.instance?.locked[0].gameObject.SetActive(
                  false);
              CustomizeController.instance?.premium[0].gameObject.SetActive(
                  true);
              break;
            default:
              break;
          }

          break;
        case PersonalizationProperty.AVATAR_BG:
          front = currentSecond = isAvatarBgFree();
          switch (front) {
            case 0:
              if (currentFirst == 0) {
                CustomizeController.instance?.locked[0].gameObject.SetActive(
                    false);
                CustomizeController.instance?.premium[0].gameObject.SetActive(
                    false);
              }
              break;
            case 1:
              CustomizeController.instance?.locked[0].gameObject.SetActive(
                  true);
              CustomizeController.instance?.premium[0].gameObject.SetActive(
                  false);
              break;
            case 2:
              CustomizeController.instance?.locked[0].gameObject.SetActive(
                  false);
              CustomizeController.instance?.premium[0].gameObject.SetActive(
                  true);
              break;
            default:
              break;
          }
          break;
        // The background has no marker slot; only its status counts toward the return value.
        case PersonalizationProperty.BACKGROUND:
          front = isBackgroundFree();
          break;
        // The card back owns slot 1 alone, so its markers follow its own result directly.
        case PersonalizationProperty.CARD_REVERSE:
          front = isCardReverseFree();
          switch (front) {
            case 0:
              CustomizeController.instance?.locked[1].gameObject.SetActive(
                  false);
              CustomizeController.instance?.premium[1].gameObject.SetActive(
                  false);
              break;
            case 1:
              CustomizeController.instance?.locked[1].gameObject.SetActive(true);
              CustomizeController.instance?.premium[1].gameObject.SetActive(
                  false);
              break;
            case 2:
              CustomizeController.instance?.locked[1].gameObject.SetActive(
                  false);
              CustomizeController.instance?.premium[1].gameObject.SetActive(
                  true);
              break;
          }
          break;
        default:
          break;
      }
      // Only the first nonzero status is kept. Later properties still update markers and may set
      // levelNeeded if it is still 0, but they do not change the result.
      if (isFirstProperty == false && front != 0) {
        isFirstProperty = true;
        back = front;
      }
    }

    return back;
  }

  /// <summary>
  /// Saves the previewed indices without consulting the is*Free checks itself. The gating here is
  /// that showAcceptOrBuyPremiumButton only activates accept for status 0.
  /// </summary>
  public void AcceptCustomization() {
    UserAccountManager.loggedUserA.avatarColorIndex = colorChosen;
    UserAccountManager.loggedUserA.avatarSpriteIndex = avatarChosen;
    UserAccountManager.loggedUserA.gender = gender;
    UserAccountManager.loggedUserA.cardBannerIndex = cardChosen;
    UserAccountManager.loggedUserA.backgroundColorIndex = backgroundChosen;
    PlayerManager.instance.userAccountManager.SaveRealLocalUserProfiles();
    // Tints the menu's profile button with the saved colour, so MainMenuController.instance must
    // exist.
    MainMenuController.instance.buttonProfile.color =
        AvatarManager.instance
            .avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
  }

  /// <summary>
  /// Restores the logged profile's saved look. The lock state is recomputed before the visuals are
  /// reapplied. isAvatarFree and isCardReverseFree already reflect the restored indices because the
  /// fields are assigned first.
  /// </summary>
  public void CancelCuztomization() {
    // Saved indices are used without bounds checks, so they must fit the current array lengths.
    colorChosen = UserAccountManager.loggedUserA.avatarColorIndex;
    avatarChosen = UserAccountManager.loggedUserA.avatarSpriteIndex;

    gender = UserAccountManager.loggedUserA.gender;

    cardChosen = UserAccountManager.loggedUserA.cardBannerIndex;

    backgroundChosen = UserAccountManager.loggedUserA.backgroundColorIndex;

    showAcceptOrBuyPremiumButton();

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      genderText.text = gendersPL[gender];
      genderText2.text = gendersPL[gender];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      genderText.text = gendersEN[gender];
      genderText2.text = gendersEN[gender];
    }

    avatarBackground.color = avatarBackgrounds[colorChosen];
    avatarBackground2.color = avatarBackgrounds[colorChosen];
    cardBanner.color = avatarBackgrounds[colorChosen];
    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarColorName.text = avatarColorNamesPL[colorChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarColorName.text = avatarColorNamesEN[colorChosen];
    }

    // A gender other than 0 or 1 leaves both avatar previews unchanged.
    if (gender == 0) {
      avatar.sprite = avatarsMale[avatarChosen];
      avatar2.sprite = avatarsMale[avatarChosen];
    } else if (gender == 1) {
      avatar.sprite = avatarsFemale[avatarChosen];
      avatar2.sprite = avatarsFemale[avatarChosen];
    }

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      avatarName.text = avatarNamesPL[avatarChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      avatarName.text = avatarNamesEN[avatarChosen];
    }

    gameBackground.color = gameBackgrounds[backgroundChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      backgroundName.text = backgroundNamesPL[backgroundChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      backgroundName.text = backgroundNamesEN[backgroundChosen];
    }

    // Restores the shared card-back material as well as the preview sprite.
    cardBack.mainTexture = cardBacks[cardChosen];
    cardBackView.sprite = cardBacksView[cardChosen];

    if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH) {
      cardBackName.text = cardBackNamesPL[cardChosen];
    } else if (LanguageSwitcher.currentLang ==
               LanguageSwitcher.TextLanguage.ENGLISH) {
      cardBackName.text = cardBackNamesEN[cardChosen];
    }
  }
}
