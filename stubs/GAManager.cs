// Stand-in for the analytics service's manager, as StoreManager calls it through Singleton<GAManager>.
// Nothing is sent: the event is printed.
using UnityEngine;

public class GAManager : MonoBehaviour
{
    public void PurchaseEvent(string currency, int amount, string itemType, string itemId, string cartType)
    {
        Debug.Log("analytics: business event " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
}
