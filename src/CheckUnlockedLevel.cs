/*
 * Enables this button when the PlayerPrefs key named after its GameObject holds 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckUnlockedLevel : MonoBehaviour
{
	void Start ()
	{
		if (PlayerPrefs.GetInt(this.name) == 1)
			this.GetComponent<Button>().interactable = true;
	}
}
