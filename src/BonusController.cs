/*
 * Runs one bonus icon each frame while the game-state manager is active. Once its count runs out,
 * it hides the icon and its collider. Otherwise it keeps the icon shown and spinning, and
 * clickable unless some bonus is being dragged. Start sorts the bonus type into card or quiz use,
 * and CardClickEventListener reads that to decide in which game state a dropped bonus stays valid.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BonusController : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances. Each Start adds 5, so the first bonus gets 5 and the second 10, and
    /// thisAngleBias keeps that instance's value.
    /// </summary>
    public static float angleBias = 0;
    public float thisAngleBias;

    public enum BonusMainType
    {
        Card,
        Quiz,
        Unassign
    }
    
    public BonusType type = BonusType.Unassigned;
    public BonusMainType bonusMainType = BonusMainType.Unassign;
    public PlayerSide playerSide;
    public Camera mycamera;
    public int count;
    public Vector3 eulerAngleVelocity;

    Vector3 startAngle;
    
	void Start ()
    {
        angleBias += 5;
        thisAngleBias = angleBias;
        startAngle = transform.eulerAngles;

        // ChangeCard and any type named in neither check keep Unassign, which
        // CardClickEventListener handles along with the quiz bonuses.
        if (type == BonusType.ChooseCategory || type == BonusType.Unassigned || type == BonusType.SneakPeek || type == BonusType.Luck)
            bonusMainType = BonusMainType.Card;

        if (type == BonusType.FiftyFifty || type == BonusType.DoubleTime || type == BonusType.ChooseAgain)
            bonusMainType = BonusMainType.Quiz;

        enableOrDisableRenderer();
    }
	
	void Update ()
    {
        enableOrDisableRenderer();
    }

    public void enableOrDisableRenderer()
    {
        if(GameMechanics.gameStatesManager != null && GameMechanics.gameStatesManager.gameObject.activeSelf)
        {
            if (count <= 0)
            {
                // Checking the collider first makes the hide run once rather than every frame.
                if (GetComponent<BoxCollider>().enabled)
                {
                    GetComponent<BoxCollider>().enabled = false;
                    SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
                    for (int iterator = 0; iterator < renderers.Length; iterator++)
                        renderers[iterator].enabled = false;
                }
            }
            else
            {
                // isBonusDragged is static, so every bonus stops taking clicks while any one is
                // held.
                if (BonusDrag.isBonusDragged)
                {
                    GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    GetComponent<BoxCollider>().enabled = true;
                }

                // The list includes the object's own renderer, and reading index 0 needs at least
                // one SpriteRenderer.
                SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
                if (!renderers[0].enabled) //should enable all renderers at once because if renderery are enabling one by one at first update all renderers will be disabled
                {
                    for (int iterator = 0; iterator < renderers.Length; iterator++)
                        renderers[iterator].enabled = true;
                }

                // Rotation is added per frame, not scaled by Time.deltaTime, so spin speed follows
                // frame rate.
                transform.eulerAngles = transform.eulerAngles + eulerAngleVelocity;
            }
        }
    }
}
