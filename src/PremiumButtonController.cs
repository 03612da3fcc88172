/*
 * Publishes the most recently enabled instance statically, so other scripts can reach its accept,
 * premium and locked buttons.
 */
using UnityEngine;
using UnityEngine.UI;

	public class PremiumButtonController : MonoBehaviour
{

    public static PremiumButtonController instance;

    public Button accept;
    public Button premium;
    public Button locked;

    private void OnEnable()
    {
        instance = this;
    }
}
