/*
 * Menu button handlers: one quits the application, and the other passes a play click on to
 * eventsManager.
 */
using UnityEngine;

public class MenuConfig : MonoBehaviour {

    public EventsManager eventsManager;

    public void wyjscieClicked()
    {
        Application.Quit();
    }

    public void graj()
    {
        eventsManager.playGameClickedSimulation();
    }
}
