/*
 * Lets the player drag a bonus icon with the mouse and drop it on a card, spending one of its
 * count. Two static fields record which bonus is held and whether a drag is in progress, and
 * BonusController and CardClickEventListener read them to disable colliders and highlight cards.
 * OnMouseDown starts the drag, OnMouseDrag moves the icon, and OnMouseUp raycasts for a card and
 * ends the drag. Between drags, Update eases the icon back home and uses the drag length to choose
 * whether the bonus text fades in or turns off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(BoxCollider))]
public class BonusDrag : MonoBehaviour
{
    /// <summary>
    /// Left set after release, because Update reads its type when reporting the finished drag.
    /// </summary>
    public static BonusController bonusDragged = null;
    public static bool isBonusDragged = false;

    private Vector3 screenPoint;
    private Vector3 offset;
    private Vector3 startPos;

    public EventsManager eventManager;
    /// <summary>
    /// Seconds the current drag has lasted; 0.25 s separates a tap from a hold.
    /// </summary>
    private float dragTime;

    private void Start()
    {
        // Every instance's Start resets these, so loading a scene clears a drag left over from
        // before.
        bonusDragged = null;
        isBonusDragged = false;
        startPos = transform.position;
    }

    private void Update()
    {
        if (GameMechanics.gameStatesManager != null && GameMechanics.gameStatesManager.gameObject != null)
        {
            if (GameMechanics.gameStatesManager.gameObject.activeSelf)
            {
                if (!isBonusDragged)
                {

                    // dragTime is per instance but isBonusDragged is static, so every instance
                    // counts time during any drag and each one reports on release. The zero check
                    // also keeps a null bonusDragged from being read before any drag.
                    if (dragTime > 0 && dragTime < 0.25f)
                    {
                        eventManager.fadeInBonusText(bonusDragged.type);
                    }
                    else if (dragTime >= 0.25f)
                    {
                        eventManager.turnOffBonusText(bonusDragged.type);
                    }

                    dragTime = 0;


                    // Moves one tenth of the remaining distance each frame: 1 unit away becomes
                    // 0.9, then 0.81, so the return slows as it nears.
                    transform.position = new Vector3(transform.position.x + (startPos.x - transform.position.x) / 10, transform.position.y + (startPos.y - transform.position.y) / 10, transform.position.z + (startPos.z - transform.position.z) / 10);
                }
                else
                {
                    dragTime += Time.deltaTime;
                    if (dragTime >= 0.25f)
                    {
                        eventManager.scrollBonusText(bonusDragged.type);
                    }
                }
            }
        }
    }

    void OnMouseDown()
    {
        if (GameMechanics.gameStatesManager.gameObject.activeSelf)
        {
            startPos = gameObject.transform.position;

            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The offset keeps the grab point under the cursor instead of snapping the icon's
            // centre to it, and the z of the icon's screen position keeps the drag at the same
            // depth.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            bonusDragged = GetComponent<BonusController>();
            // Turns off its own collider so the release raycast hits the card underneath rather
            // than this icon.
            GetComponent<BoxCollider>().enabled = false;

            isBonusDragged = true;
        }
    }

    void OnMouseDrag()
    {
        if (GameMechanics.gameStatesManager.gameObject.activeSelf)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
    }

    void OnMouseUp()
    {
        if (GameMechanics.gameStatesManager.gameObject.activeSelf)
        {
            if (isBonusDragged) // because bonuses can disable box colliders and void works
            {
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    CardClickEventListener cardClickEventListener = hit.collider.gameObject.GetComponent<CardClickEventListener>();
                    if (cardClickEventListener != null && !cardClickEventListener.isCardNotInteractable())  // bonuses can be used only on card and not on it's info field
                    {
                        // count is decremented before applyBonus, which hands the bonus to
                        // EventsManager.
                        if (bonusDragged.count > 0)
                        {
                            bonusDragged.count--;
                            cardClickEventListener.applyBonus();
                        }
                    }
                }

                GetComponent<BoxCollider>().enabled = true;
                isBonusDragged = false;
            }
        }
    }
}
