/*
 * Drives one on-screen question card. setCard looks up a question in QAContainer.questionMap,
 * paints the card and answer buttons with its color, and fills the category, difficulty, question
 * and four answer labels. resetCard later restores the buttons to that stored color and resets the
 * timer. Front and back comment texts are resolved through LanguageSwitcher's translation
 * dictionary. When PlayerManager sets its flag, the mesh renderer and child canvas are hidden on
 * start and on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CardController : MonoBehaviour {

	public int questionCode;
	public GameObject cardQA;
	public GameObject fill1;
	public GameObject fill2;
	public GameObject cardCategory;
	public GameObject cardQuestion;
	public Text komentarz;
	public Text komentarzRewers;
	public GameObject difficulty;
	public Slider slider;
	public Color color;

	public List<GameObject> answerObjects = new List<GameObject>();
	public List<QAContainer.Answer> answers = new List<QAContainer.Answer>();

	// Use this for initialization
	void Start () {
		QAContainer.readQuestionData ();

		if(PlayerManager.instance != null)
		{
			if(PlayerManager.instance.disableAnimatorsAndRenderers)
			{
				GetComponent<MeshRenderer>().enabled = false;
				GetComponentInChildren<Canvas>().enabled = false;
			}
		}

	}

	void OnEnable () {
		if(PlayerManager.instance != null)
		{
			if(PlayerManager.instance.disableAnimatorsAndRenderers)
			{
				GetComponent<MeshRenderer>().enabled = false;
				GetComponentInChildren<Canvas>().enabled = false;
			}
		}
	}

	public void setCard(int questionCode)
	{
		// Outside English, codes below 2000000 are shifted up by 1000000 before any lookup, so
		// 1500 becomes 1001500; codes at 2000000 or above stay unchanged.
		if (LanguageSwitcher.currentLang != LanguageSwitcher.TextLanguage.ENGLISH && questionCode < 2000000) {
			questionCode += 1000000;
		}

		this.questionCode = questionCode;

		// Kept in the color field because resetCard repaints the answer buttons with it.
		Color color = QAContainer.questionMap [questionCode].getColor ();
		this.color = color;

		fill1.GetComponent<Image>().color = color;
		fill2.GetComponent<SpriteRenderer>().color = color;

		// The SliderTimer on the slider is left disabled after a card is set, and this method
		// never re-enables it.
		slider.GetComponent<SliderTimer>().enabled = false;

		difficulty.GetComponentInChildren<Text>().text = QAContainer.questionMap[questionCode].getDifficulty() + "";
		cardCategory.GetComponent<Text> ().text = LanguageSwitcher.instance.translationDictionary [QAContainer.questionMap [questionCode].getCategoryString ()].getTranslation (LanguageSwitcher.currentLang);
		cardQuestion.GetComponent<Text> ().text = QAContainer.questionMap [questionCode].getQuestion ();

		// Reads answers 0 to 3 of the question, so answerObjects must hold at least four entries
		// or the indexing throws.
		for (int i = 0; i < 4; i++) {
			QAContainer.Answer pom = QAContainer.questionMap[questionCode].getAnswer(i);
			answers.Add(pom);
			answerObjects[i].GetComponentInChildren<Text>().text = pom.getAnswerContent();
		}

		cardQA.SetActive (false);
	}

	public void startAnimating()
	{
	}

	public void endAnimating()
	{
	}

	public void setAnswer(int index, QAContainer.Answer answer)
	{
		// Both the stored answer and its label are replaced, so index must already exist in
		// answers, which setCard fills.
		answers [index] = answer;
		answerObjects [index].GetComponentInChildren<Text> ().text = answer.getAnswerContent ();
	}

	public void resetCard()
	{
		for (int i = 0; i < 4; i++) {
			answerObjects[i].GetComponent<Image>().color = color;
			answerObjects[i].GetComponent<Button>().enabled = true;
			answerObjects[i].GetComponentInChildren<Text>().enabled = true;
			answerObjects[i].GetComponentInChildren<Text>().color = Color.black;

			// In cheat mode the correct answer's text turns white instead of black, which marks it
			// on the card.
			if(PlayerManager.instance.cheatModeCardAnswer && answers[i].isAnswerCorrect()){
				answerObjects[i].GetComponentInChildren<Text>().color = Color.white;
			}
		}
		// Also restarts the child SliderTimer and clears the front comment text.
		GetComponentInChildren<SliderTimer> ().reset ();
		komentarz.text = string.Empty;
	}

	public void enableDisableShowingTrueAnswer()
	{
		if(PlayerManager.instance.cheatModeCardAnswer)
		{
			for ( int i = 0; i < 4; ++i )
			{
				if(answers[i].isAnswerCorrect())
				{
					answerObjects[i].GetComponentInChildren<Text>().color = Color.white;
				}
			}
		}
	}

	public void setKomentarz(string ptext, bool fail)
	{
		string text = LanguageSwitcher.instance.translationDictionary [ptext].getTranslation (LanguageSwitcher.currentLang);

		komentarz.enabled = true;
		komentarz.text = text;
		if(fail)
		{
			komentarz.color = Color.black;
			komentarz.gameObject.GetComponent<Outline>().enabled = false;
		}
		else
		{
			komentarz.color = Color.black;
			komentarz.gameObject.GetComponent<Outline>().enabled = false;
		}

	}

	public void disableKomentarz()
	{
		komentarz.enabled = false;
	}

	public void setKomentarzRewers(string ptext)
	{
		string text = string.Empty;

		// An empty key skips the dictionary lookup, so the back comment is shown blank.
		if (ptext.Length > 0) {
			text = LanguageSwitcher.instance.translationDictionary [ptext].getTranslation (LanguageSwitcher.currentLang);
		}

		komentarzRewers.enabled = true;
		komentarzRewers.text = text;
	}

	public void disableKomentarzRewers()
	{
		komentarzRewers.enabled = false;
	}

	public void rotateDifficulty()
	{
		// Each call moves the z angle one degree toward zero and snaps it to zero once it is
		// within one degree: z = 2.5 becomes 1.5, then 0.5, then 0.
		if( difficulty.transform.localEulerAngles.z > 1f)
		{
			difficulty.transform.localEulerAngles = new Vector3(0f,0f,difficulty.transform.localEulerAngles.z-1f);
		}
		else if( difficulty.transform.localEulerAngles.z < -1f)
		{
			difficulty.transform.localEulerAngles = new Vector3(0f,0f,difficulty.transform.localEulerAngles.z+1f);
		}
		else
		{
			difficulty.transform.localEulerAngles = new Vector3(0f,0f,0f);
		}
	}
}
