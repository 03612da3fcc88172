using UnityEngine;
using UnityEngine.UI;

public class TutorialList : MonoBehaviour {
    public Text helpPage; //to zmienna tekstu wyswietlająca aktualna pozycje tutoriala
    public Text helpTitle; //to zmienna tytułu
	public Text tutorialText;//to zmienna opisu w tutoralu

	public string[] helpTitlesPolish; //do nazworzenia w inspektorze
	public string[] tutorialTextsPolish; //to do napiasania w insepktorze
	public string[] helpTitlesEnglish; //do nazworzenia w inspektorze
	public string[] tutorialTextsEnglish; //to do napiasania w insepktorze
	public string[] helpPages; //miejsce na wyswietlanie aktualnej strony tutoriala
	public Text[] title; //do przypisania w inspektorze
    public int tutorialPage;//aktualny tutorial
    void Start() {
		// All three arrays need at least helpPages.Length entries. Strings typed in the inspector
		// hold a literal backslash-n, which becomes a real line break here.
		for (int i = 0; i < helpPages.Length; i++) {
			tutorialTextsPolish[i] = tutorialTextsPolish [i].Replace("\\n", "\n");
            tutorialTextsEnglish[i] = tutorialTextsEnglish [i].Replace("\\n", "\n");
        }
    }
	public void TutorialOpenList() {
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)//jezeli liste wyswietlamy po polsku
        {
			// title and the title arrays must be at least as long as helpPages. Any other language
			// leaves the titles unchanged.
			for (int i = 0; i < helpPages.Length; i++) {
				title [i].text = helpTitlesPolish [i];
				Debug.Log ("pol");
			}
		}
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH)//jezeli liste wyswietlamy po angielsku
        {
			for (int i = 0; i < helpPages.Length; i++) {
				title [i].text = helpTitlesEnglish [i];
				Debug.Log ("eng");	
			}
		}
	}
	/// <summary>
	/// tutorial must be a valid index into every array, as nothing checks it here.
	/// </summary>
	public void TutorialOpenPage(int tutorial){//co kazdorazowe wejscie na tutblok
        tutorialPage = tutorial;
		helpPage.text = helpPages [tutorialPage];
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
			helpTitle.text = helpTitlesPolish [tutorialPage];
			tutorialText.text = tutorialTextsPolish [tutorialPage];
				}
        else if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH)
        {
			helpTitle.text = helpTitlesEnglish [tutorialPage];
			tutorialText.text = tutorialTextsEnglish [tutorialPage];
		}
	}
	public void TutorialUp(){ //obsluga przycisku nastepny tutorial
		// Wraps forward, so with 5 pages, page 4 goes to 0. An empty helpPages throws
		// DivideByZeroException.
		tutorialPage = ((tutorialPage + 1) % helpPages.Length ); 
		helpPage.text = helpPages [tutorialPage];
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
			helpTitle.text = helpTitlesPolish [tutorialPage];
			tutorialText.text = tutorialTextsPolish [tutorialPage];
		}
        else if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH)
        {
			helpTitle.text = helpTitlesEnglish [tutorialPage];
			tutorialText.text = tutorialTextsEnglish [tutorialPage];
		}
	}
	public void TutorialDown(){ //obsluga przycisku poprzedni tutorial
		// C# % keeps the sign of the left operand, so page 0 gives -1, and the check below wraps
		// it to the last page.
		tutorialPage = ((tutorialPage - 1) % helpPages.Length);
			if (tutorialPage < 0) {
				tutorialPage = helpPages.Length - 1;
			}
			helpPage.text = helpPages [tutorialPage];
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
			helpTitle.text = helpTitlesPolish [tutorialPage];
			tutorialText.text = tutorialTextsPolish [tutorialPage];
		}
        else if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH)
        {
			helpTitle.text = helpTitlesEnglish [tutorialPage];
			tutorialText.text = tutorialTextsEnglish [tutorialPage];
		}
	}
}
