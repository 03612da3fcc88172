using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a one-line caption for a bonus or difficulty level, fades it in, scrolls it right to left
/// at a fixed height of 880, and fades it out. Tap calls give a short fade-in and then a fade-out.
/// Hold calls keep the caption scrolling until the touch ends or the text passes the left edge. The
/// banner ad is hidden while scrolling and shown again once the caption is gone.
/// </summary>
public class TextHorizontal : MonoBehaviour {
    public GameObject text;
    public Text horizontalText;
    public Canvas canvasForValues;

    /// <summary>
    /// Units per second along x; the negative sign moves the caption leftward. With the default
    /// edges of 541 and -541, one full pass takes about 1082 / 130 ≈ 8.3 seconds.
    /// </summary>
    public float speed = -130;
    private float xValue;
    private float initialXValue;
    private bool isInitialized;
    /// <summary>
    /// Default edges, used only until initialValueAndPosition first sees a nonzero text width and
    /// replaces both with values based on the canvas.
    /// </summary>
    private float startXValue = 541;
    private float endXValue = -541;

    /// <summary>
    /// The last bonus and level shown, compared by the hold handlers to decide whether to restart
    /// the scroll or keep the current position.
    /// </summary>
    private BonusType lastBonusType;
    private int lastDifficulty;

    public enum TextState { GONE, FADINGIN, SCROLLING, FADINGOUT, }

    private float timer;

    public TextState textState;

    public void onTap(BonusType type)
    {
        horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
        // The fade-in lasts while timer stays at 1 or above, so starting at 2 gives about one
        // second before Update switches to FADINGOUT.
        timer = 2;
        textState = TextState.FADINGIN;
        lastBonusType = type;
        setText(type);
    }

    public void onTap(int type)
    {
        horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
        timer = 2;
        textState = TextState.FADINGIN;
        lastDifficulty = type;
        setText(type);
    }


    public void onTouchUp()
    {
        // Also called by initialValueAndPosition when the caption passes the left edge, so leaving
        // the screen and releasing the touch end the same way.
        textState = TextState.FADINGOUT;
        timer = 1;
    }

    public void onTouchHold(BonusType type)
    {
        // A different item, or a caption already past the left edge, restarts the scroll from the
        // right edge. Otherwise holding the same item keeps the current position.
        if (lastBonusType != type || horizontalText.rectTransform.anchoredPosition.x < endXValue)
        {
            horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
        }
        // The ad is hidden only when entering SCROLLING, so repeated hold calls during one scroll
        // hide it once.
        if (textState != TextState.SCROLLING)
        {
            GameStatesManager.instance.destroyBannerAd();
        }
        textState = TextState.SCROLLING;
        lastBonusType = type;
        setText(type);
    }

    public void onTouchHold(int type)
    {
        if (lastDifficulty != type || horizontalText.rectTransform.anchoredPosition.x < endXValue)
        {
            horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
        }
        if (textState != TextState.SCROLLING)
        {
            GameStatesManager.instance.destroyBannerAd();
        }
        textState = TextState.SCROLLING;
        lastDifficulty = type;
        setText(type);
    }

    void Update()
    {
        switch (textState)
        {
            case TextState.GONE:
                {
                    horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
                }
                break;
            case TextState.FADINGIN:
                {
                    // Only this state and FADINGOUT count the timer down. SCROLLING holds until
                    // onTouchUp or the left edge changes the state.
                    timer -= Time.deltaTime;
                    fadeIn();
                    initialValueAndPosition();

                    if (timer < 1)
                    {
                        textState = TextState.FADINGOUT;
                    }
                }
                break;
            case TextState.SCROLLING:
                {
                    fadeIn();
                    initialValueAndPosition();
                }
                break;
            case TextState.FADINGOUT:
                {
                    timer -= Time.deltaTime;
                    initialValueAndPosition();
                    fadeOut();
                    // Reads alpha from the Text on this GameObject, which is the same component
                    // fadeIn and fadeOut change.
                    if (base.gameObject.GetComponent<Text>().color.a <= 0.08f)
                    {
                    // This if governs only the ad call. The switch to GONE below runs whenever
                    // alpha is at or below 0.08.
                    if (PlayerManager.instance != null)
                        GameStatesManager.instance.showBannerAd();
                        textState = TextState.GONE;
                    }
                }
                break;
        }
    }

    private void initialValueAndPosition()
    {
        // While the text width is zero, as before layout has sized it, both setup and movement are
        // skipped, and the caption stays where it is.
        if (horizontalText.GetComponent<RectTransform>().rect.width != 0)
        {
            if (!isInitialized)
            {
                // The start edge is placed so the text begins just past the canvas's right side.
                // For example, a canvas rect.x of -540 and a text width of 400 give -1 * (-540 -
                // 200) = 740, and the end edge becomes -740.
                initialXValue = startXValue = -1 * (canvasForValues.GetComponent<RectTransform>().rect.x - horizontalText.GetComponent<RectTransform>().rect.width / 2);
                horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0);
                endXValue = startXValue * -1;
                isInitialized = true;
            }

            // Movement is scaled by Time.deltaTime, so the scroll speed does not depend on frame
            // rate, unlike the per-frame fades.
            horizontalText.rectTransform.anchoredPosition = new Vector3(horizontalText.rectTransform.anchoredPosition.x + speed * Time.deltaTime, 880f, 0);
            if (horizontalText.rectTransform.anchoredPosition.x < endXValue)
            {
                onTouchUp();
            }
        }
    }


    public void setText(BonusType bonusType)
    {
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
            switch (bonusType)
            {
                // A BonusType with no case here leaves the previous caption text in place.
                case BonusType.ChooseCategory: horizontalText.text = "WYBÓR-KATEGORII - wybierz kategorię danego koloru"; break;
                case BonusType.SneakPeek: horizontalText.text = "PODGLĄD-KARTY - podejrzyj kolor następnej karty z talii"; break;
                case BonusType.ChangeCard: horizontalText.text = "WYMIEŃ-KARTĘ - odrzuć wybraną kartę"; break;
                case BonusType.ChooseAgain: horizontalText.text = "SPRÓBUJ-JESZCZE-RAZ - możesz raz spudłować"; break;
                case BonusType.DoubleTime: horizontalText.text = "PODWÓJNY-CZAS - podwajasz czas odpowiedzi"; break;
                case BonusType.FiftyFifty: horizontalText.text = "PÓŁ-NA-PÓŁ - odrzucasz dwie błędne odpowiedzi"; break;
                case BonusType.Luck: horizontalText.text = "SZCZĘŚCIE - poprawnie odpowiadasz na pytanie"; break;
            }
        }
        else
        {
            switch (bonusType)
            {
                case BonusType.ChooseCategory: horizontalText.text = "CHOOSE-CATEGORY - change category of the same color"; break;
                case BonusType.SneakPeek: horizontalText.text = "SNEAK-PEEK - you can see the color of the next card"; break;
                case BonusType.ChangeCard: horizontalText.text = "CHANGE-CARD - discard the selected card"; break;
                case BonusType.ChooseAgain: horizontalText.text = "TRY-AGAIN - have another try if your answer is incorrect"; break;
                case BonusType.DoubleTime: horizontalText.text = "DOUBLE-TIME - your answer time is doubled"; break;
                case BonusType.FiftyFifty: horizontalText.text = "FIFTY-FIFTY - two incorrect answers are eliminated"; break;
                case BonusType.Luck: horizontalText.text = "LUCK - you get the correct answer to the question"; break;
            }
        }
    }

    public void setText(int difficulty)
    {
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
            // Values outside 1 to 3 leave the current text unchanged.
            switch (difficulty)
            {
                case 1: horizontalText.text = "POZIOM 1 - Łatwy"; break;
                case 2: horizontalText.text = "POZIOM 2 - Średni"; break;
                case 3: horizontalText.text = "POZIOM 3 - Trudny"; break;
            }
        }
        else
        {
            switch (difficulty)
            {
                case 1: horizontalText.text = "LEVEL 1 - Easy"; break;
                case 2: horizontalText.text = "LEVEL 2 - Medium"; break;
                case 3: horizontalText.text = "LEVEL 3 - Hard"; break;
            }
        }
    }

    public void fadeIn()
    {
        Color newColor = base.gameObject.GetComponent<Text>().color;
        // Each frame closes 1/30 of the gap to full opacity. For example, alpha 0 becomes 0.033,
        // then 0.066, so the fade slows as it nears 1 and depends on frame rate.
        newColor.a = base.gameObject.GetComponent<Text>().color.a + (1 - base.gameObject.GetComponent<Text>().color.a) / 30;
        base.gameObject.GetComponent<Text>().color = newColor;
    }

    public void fadeOut()
    {
        Color newColor = base.gameObject.GetComponent<Text>().color;
        // Each frame removes 1/25 of the current alpha, so alpha never reaches zero by itself. The
        // check below snaps it to zero once it drops under 0.03.
        newColor.a = base.gameObject.GetComponent<Text>().color.a + (0 - base.gameObject.GetComponent<Text>().color.a) / 25;
        if (base.gameObject.GetComponent<Text>().color.a < 0.03f)
        {
            newColor.a = 0;
            // Moving the text back to the start edge when it turns invisible means the next
            // fade-in begins off screen on the right.
            horizontalText.rectTransform.anchoredPosition = new Vector3(startXValue, 880f, 0f);
        }
        base.gameObject.GetComponent<Text>().color = newColor;
    }

    public void alphaZero()
    {
        // Hides the caption at once without changing textState, so Update keeps running whatever
        // state is current.
        Color newColor = base.gameObject.GetComponent<Text>().color;
        newColor.a = 0;
        base.gameObject.GetComponent<Text>().color = newColor;
    }

}
