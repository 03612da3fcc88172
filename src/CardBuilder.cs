/*
 * Creates question card objects from the KartaPrefab resource and wires each answer button to
 * EventsManager.answerSelection with that button's index. Start loads the question data and
 * registers the builder in GameMechanics, so it has to run before any card is built. The three
 * builders differ only in which question code they pass to CardController.setCard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CardBuilder : MonoBehaviour
{


    EventsManager eventManager;


    private void Start()
    {
        QAContainer.readQuestionData();
        GameMechanics.cardBuilder = this;
        eventManager = GameObject.Find("Managers/EventsManager").GetComponent<EventsManager>();
    }

    public GameObject AddPrefabCard()
    {
        GameObject returnableObject = Instantiate<GameObject>(Resources.Load<GameObject>("KartaPrefab"));
        Button[] butt = returnableObject.GetComponentsInChildren<Button>();

        int i = UserAccountManager.loggedUserA.getNewQuestionCodeAt(0);

        for (int i1 = 0; i1 < butt.Length; i1++)
        {
            // The copy is needed because the lambda captures a variable, and the loop's i1 is
            // shared across iterations. Without temp, every button would report butt.Length.
            int temp = i1;
            butt[i1].onClick.AddListener(() =>
            {
               eventManager.answerSelection(temp);
            });
        }
        
        returnableObject.GetComponent<CardController>().setCard(i);

        return returnableObject;
    }

    public GameObject AddPrefabCardForSneakPeek()
    {
        GameObject returnableObject = Instantiate<GameObject>(Resources.Load<GameObject>("KartaPrefab"));
        Button[] butt = returnableObject.GetComponentsInChildren<Button>();

        int i = UserAccountManager.loggedUserA.sneakPeekQuestionCodeAt(0);

        for (int i1 = 0; i1 < butt.Length; i1++)
        {
            int temp = i1;
            butt[i1].onClick.AddListener(() =>
            {
               eventManager.answerSelection(temp);
            });
        }

        returnableObject.GetComponent<CardController>().setCard(i);

        return returnableObject;
    }

    public GameObject AddPrefabCardByCategory(UserAccount player, int cardCategory)
    {
        GameObject returnableObject = Instantiate<GameObject>(Resources.Load<GameObject>("KartaPrefab"));
        Button[] butt = returnableObject.GetComponentsInChildren<Button>();

        // Stays 0 if no card matches, so a card with question code 0 is still built. With an empty
        // card list the loop never runs and no error is logged.
        int cardToAdd = 0;

        for (int i = 0; i < player.playerCardsArray1080.Count; i++)
        {
            // The category is read through sneakPeekQuestionCodeAt at index i, and the code at
            // that same index is then taken with getNewQuestionCodeAt.
            if (cardCategory == (int)QAContainer.questionMap[player.sneakPeekQuestionCodeAt(i)].getCategory())
            {
                cardToAdd = player.getNewQuestionCodeAt(i);
                break;
            }
            else if(i == player.playerCardsArray1080.Count - 1)
            {
                Debug.LogError("Nie znaleziono karty o kategorii nr: " + cardCategory);
            }
        }

        for (int i1 = 0; i1 < butt.Length; i1++)
        {
            int temp = i1;
            butt[i1].onClick.AddListener(() =>
            {
                eventManager.answerSelection(temp);
            });
        }

        returnableObject.GetComponent<CardController>().setCard(cardToAdd);

        return returnableObject;
    }
}
