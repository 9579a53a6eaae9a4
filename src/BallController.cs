/*
 * Scores each shot of the ball as it enters trigger zones. Power-up triggers set a score
 * multiplier in the PlayerPrefs key "PM", add a life or add time. Coloured target triggers add
 * points and drive the goalkeeper level, the combo and power-up spawning, and the "Miss" trigger
 * records a miss. Scoring state lives in LevelManager.instance and sounds, timer and UI live in
 * MyGameManager.instance, so both must exist before any trigger fires. Once a goal or miss sets
 * _isCollided, every later trigger is ignored until it is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BallController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to the latest instance, so other scripts reach the ball through it.
	/// </summary>
	public static BallController instance;

	public bool _shooted = false;

	public bool _isCollided = false;

	/// <summary>
	/// Points of the last target hit: base points times ComboMultiplyer times PM.
	/// </summary>
	int scoreL;

	/// <summary>
	/// Combo factor for the current goal; it is set from BonusGoals just before scoring and put
	/// back to 1 straight after.
	/// </summary>
	private int ComboMultiplyer = 1;

	void Awake()
	{
		instance = this;
	}

	bool _showTut2 = false;

	bool _showTut3 = false;

	void OnCollisionEnter(Collision other)
	{
		// Any solid contact drops a collected power-up multiplier back to 1, so it only pays if
		// the ball reaches a target first.
		PlayerPrefs.SetInt("PM", 1);
		// Objects tagged Player show the missed indicator; names containing "pole" get the post
		// sound instead of the normal hit sound.
		if (other.gameObject.tag == "Player")
		{
			MyGameManager.instance.MissedShowHide.SetActive(true);
			if (other.gameObject.name.Contains("pole"))
			{
				MyGameManager.instance.BallHitPostSound.Play();
			}
			else
			{
				MyGameManager.instance.BallHitSound.Play();
			}
		}
	}

	IEnumerator ShowPerfect()
	{
		// Waits half a second, then either shows the perfect text or, if LevelManager raised
		// _showperfect, consumes that flag and shows nothing this time.
		yield return new WaitForSeconds(0.5f);
		if (!LevelManager.instance._showperfect)
		{
			GameObject temp = Instantiate(MyGameManager.instance.PerfectText);
			temp.transform.parent = GameObject.Find("GamePlayMenu").transform;
			temp.transform.localPosition = new Vector3(0, 0, 0);
			// Index 0 places it first among the menu's children.
			temp.transform.SetSiblingIndex(0);
			temp.SetActive(true);
		}
		else
		{
			LevelManager.instance._showperfect = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{

		if (_isCollided == false)
		{
			// Tags are matched by substring and the first match wins; each power-up hides its
			// pickup object and zeroes TotalGoalsB.
			if (other.tag.Contains("2x"))
			{
				PlayerPrefs.SetInt("PM", 2);

				other.gameObject.SetActive(false);
				LevelManager.instance.TotalGoalsB = 0;
				MyGameManager.instance.PowerSound.Play();
			}
			else if (other.tag.Contains("4x"))
			{
				PlayerPrefs.SetInt("PM", 4);

				other.gameObject.SetActive(false);
				LevelManager.instance.TotalGoalsB = 0;
				MyGameManager.instance.PowerSound.Play();
			}
			else if (other.tag.Contains("6x"))
			{
				PlayerPrefs.SetInt("PM", 6);

				other.gameObject.SetActive(false);
				LevelManager.instance.TotalGoalsB = 0;
				MyGameManager.instance.PowerSound.Play();
			}
			else if (other.tag.Contains("Ball"))
			{
				LevelManager.instance.ArcadeLives++;
				other.gameObject.SetActive(false);
				LevelManager.instance.TotalGoalsB = 0;
				MyGameManager.instance.PowerSound.Play();
			}
			else if (other.tag.Contains("Time"))
			{
				MyGameManager.instance._timer = MyGameManager.instance._timer + 5;
				other.gameObject.SetActive(false);
				LevelManager.instance.TotalGoalsB = 0;
				MyGameManager.instance.PowerSound.Play();
			}
			// This is a separate if, so its else branch (Miss) is still tested after a power-up
			// branch above has run.
			if (other.tag.Contains("Red") == true || other.tag.Contains("Yellow") == true || other.tag.Contains("Green") == true || other.tag.Contains("Whiter") == true)
			{

				// Outside Challenge the keeper upgrades once TGoalsUP reaches UPGoals, and the
				// threshold then rises by 2; e.g. with UPGoals 3, the third goal upgrades and the
				// next upgrade needs 5 goals.
				if (PlayerPrefs.GetString("Mode") != "Challenge")
				{
					LevelManager.instance.TGoalsUP = LevelManager.instance.TGoalsUP + 1;

					if (LevelManager.instance.TGoalsUP >= LevelManager.instance.UPGoals)
					{
						GameObject UpT = Instantiate(MyGameManager.instance.GKUpgradedText);
						UpT.transform.parent = GameObject.Find("GamePlayMenu").transform;
						UpT.transform.localScale = new Vector3(1, 1, 1);
						UpT.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
						UpT.transform.SetAsFirstSibling();

						LevelManager.instance.GoalKepperLevel = LevelManager.instance.GoalKepperLevel + 1;
						GoalKeeperLevel.share.setLevel(LevelManager.instance.GoalKepperLevel);

						// Keeper ID cycles 0,1,2,3,0..., so GoalKeepers needs at least four
						// entries.
						LevelManager.instance.GoalKeeperID = LevelManager.instance.GoalKeeperID + 1;
						if (LevelManager.instance.GoalKeeperID > 3)
							LevelManager.instance.GoalKeeperID = 0;

						foreach (GameObject go in MyGameManager.instance.GoalKeepers)
						{
							go.SetActive(false);
						}
						MyGameManager.instance.GoalKeepers[LevelManager.instance.GoalKeeperID].SetActive(true);

						LevelManager.instance.UPGoals = LevelManager.instance.UPGoals + 2;
						LevelManager.instance.TGoalsUP = 0;
					}
					else
					{

						// Random.Range with ints excludes the upper bound, so this picks level 0
						// to 2.
						GoalKeeperLevel.share.setLevel(Random.Range(0, 3));
					}
				}
				else
				{
					// In Challenge, higher level IDs widen the random keeper level: 15 and up
					// gives 0-13, 10-14 gives 0-8, 5-9 gives 0-4, and below 5 it is always 0.
					if (LevelManager.instance.cLevelID >= 15)
					{
						GoalKeeperLevel.share.setLevel(Random.Range(0, 14));
					}
					else if (LevelManager.instance.cLevelID >= 10)
					{
						GoalKeeperLevel.share.setLevel(Random.Range(0, 9));
					}
					else if (LevelManager.instance.cLevelID >= 5)
					{
						GoalKeeperLevel.share.setLevel(Random.Range(0, 5));
					}
					else
					{
						GoalKeeperLevel.share.setLevel(0);
					}
				}



				// The combo reads BonusGoals before this goal's increment further down, so it
				// counts earlier goals in the run, and a miss resets it to 1. A count of 3 gives
				// 3x, any positive multiple of 5 gives that many x, and other counts keep 1x. Both
				// combo cases add 5 seconds outside Challenge.
				if (LevelManager.instance.BonusGoals == 3)
				{
					ComboMultiplyer = 3;
					MyGameManager.instance.ComboText.text = "3x";
					MyGameManager.instance.ComboText.transform.parent.gameObject.SetActive(true);
					MyGameManager.instance.LoudApplause.Play();

					if (PlayerPrefs.GetString("Mode") != "Challenge")
					{
						MyGameManager.instance._timer = MyGameManager.instance._timer + 5;
					}
				}
				else if (LevelManager.instance.BonusGoals % 5 == 0 && LevelManager.instance.BonusGoals > 0)
				{
					ComboMultiplyer = (int)LevelManager.instance.BonusGoals;
					MyGameManager.instance.ComboText.text = LevelManager.instance.BonusGoals + "x";
					MyGameManager.instance.ComboText.transform.parent.gameObject.SetActive(true);
					MyGameManager.instance.LoudApplause.Play();
					if (PlayerPrefs.GetString("Mode") != "Challenge")
					{
						MyGameManager.instance._timer = MyGameManager.instance._timer + 5;
					}
				}




				if (other.tag.Contains("Red") == true)
				{
					// E.g. combo 3 and PM 2 give 30*3*2 = 180 points.
					scoreL = 30 * ComboMultiplyer * PlayerPrefs.GetInt("PM");
					LevelManager.instance.cScore = LevelManager.instance.cScore + scoreL;
					GameObject temp = Instantiate(MyGameManager.instance.ScorePrefab);
					temp.transform.parent = MyGameManager.instance.ScoreParent.transform;
					temp.transform.localPosition = new Vector3(0, 0, 0);
					temp.GetComponent<Text>().text = scoreL.ToString();
					MyGameManager.instance.NormalApplause.Play();
					MyGameManager.instance.BallHitSound.Play();
					if (PlayerPrefs.GetString("Mode") != "Challenge")
					{
						MyGameManager.instance._timer = MyGameManager.instance._timer + 2;
					}
					// A hit on the child named Circle animates its parent; other targets animate
					// themselves.
					if (other.name == "Circle")
					{
						other.transform.parent.GetComponent<Animator>().enabled = true;
					}
					else
					{
						other.GetComponent<Animator>().enabled = true;
					}
				}
				if (other.tag.Contains("Yellow") == true)
				{
					scoreL = 60 * ComboMultiplyer * PlayerPrefs.GetInt("PM");
					LevelManager.instance.cScore = LevelManager.instance.cScore + scoreL;
					GameObject temp = Instantiate(MyGameManager.instance.ScorePrefab);
					temp.transform.parent = MyGameManager.instance.ScoreParent.transform;
					temp.transform.localPosition = new Vector3(0, 0, 0);
					temp.GetComponent<Text>().text = scoreL.ToString();
					if (PlayerPrefs.GetString("Mode") != "Challenge")
					{
						MyGameManager.instance._timer = MyGameManager.instance._timer + 3;
					}
					MyGameManager.instance.LoudApplause.Play();
					MyGameManager.instance.BallHitSound.Play();
					if (other.name == "Circle")
					{
						other.transform.parent.GetComponent<Animator>().enabled = true;
					}
					else
					{
						other.GetComponent<Animator>().enabled = true;
					}
				}
				if (other.tag.Contains("Green") == true)
				{
					scoreL = 90 * ComboMultiplyer * PlayerPrefs.GetInt("PM");
					LevelManager.instance.cScore = LevelManager.instance.cScore + scoreL;
					GameObject temp = Instantiate(MyGameManager.instance.ScorePrefab);
					temp.transform.parent = MyGameManager.instance.ScoreParent.transform;
					temp.transform.localPosition = new Vector3(0, 0, 0);
					temp.GetComponent<Text>().text = scoreL.ToString();
					MyGameManager.instance.LoudApplause.Play();
					MyGameManager.instance.BallHitSound.Play();
					// Green alone starts the delayed perfect text and the flames, and adds no
					// time.
					StartCoroutine(ShowPerfect());
					MyGameManager.instance.Flames.SetActive(true);
					if (other.name == "Circle")
					{
						other.transform.parent.GetComponent<Animator>().enabled = true;
					}
					else
					{
						other.GetComponent<Animator>().enabled = true;
					}
				}
				if (other.tag.Contains("Whiter") == true)
				{
					// Whiter scores 10 base points, adds no time and starts no animation.
					scoreL = 10 * ComboMultiplyer * PlayerPrefs.GetInt("PM");
					LevelManager.instance.cScore = LevelManager.instance.cScore + scoreL;
					GameObject temp = Instantiate(MyGameManager.instance.ScorePrefab);
					temp.transform.parent = MyGameManager.instance.ScoreParent.transform;
					temp.transform.localPosition = new Vector3(0, 0, 0);
					temp.GetComponent<Text>().text = scoreL.ToString();
					MyGameManager.instance.LoudApplause.Play();
					MyGameManager.instance.BallHitSound.Play();
				}
				// Reset so the next goal gets a combo only if BonusGoals again lands on a combo
				// count.
				ComboMultiplyer = 1;





				// Uses TotalGoals before this goal is counted. After a miss sets PowerMiss to 2,
				// the next two goals only count it down and the third spawns a power-up; while it
				// stays 0, every goal respawns one. The mode picks the pool: Random.Range(0,4)
				// picks one of the first four entries, and NotMiss picks only from the first
				// three.
				if (LevelManager.instance.TotalGoals >= 5)
				{
					if (LevelManager.instance.PowerMiss <= 0)
					{
						foreach (GameObject go in MyGameManager.instance.PowerUps)
						{
							go.SetActive(false);
						}

						foreach (GameObject go in MyGameManager.instance.PowerUpsArcade)
						{
							go.SetActive(false);
						}

						if (PlayerPrefs.GetString("Mode") == "Challenge" || PlayerPrefs.GetString("Mode") == "TimeAttack")
						{
							MyGameManager.instance.PowerUps[Random.Range(0, 4)].SetActive(true);
						}
						else if (PlayerPrefs.GetString("Mode") == "Arcade")
						{
							MyGameManager.instance.PowerUpsArcade[Random.Range(0, 4)].SetActive(true);
						}
						else if (PlayerPrefs.GetString("Mode") == "NotMiss")
						{
							MyGameManager.instance.PowerUpsArcade[Random.Range(0, 3)].SetActive(true);
						}
						LevelManager.instance.TotalGoalsB = 0;
					}
					else
					{
						LevelManager.instance.PowerMiss = LevelManager.instance.PowerMiss - 1;
					}
				}


				// Same test as above, so it is reached for every goal. The counters rise only
				// here, after scoring and spawning have used their old values, and PM is reset so
				// a power-up lasts one goal.
				if (other.tag.Contains("Red") == true || other.tag.Contains("Yellow") == true || other.tag.Contains("Green") == true || other.tag.Contains("Whiter") == true)
				{
					_isCollided = true;
					LevelManager.instance.TotalGoals = LevelManager.instance.TotalGoals + 1;
					LevelManager.instance.TotalGoalsB = LevelManager.instance.TotalGoalsB + 1;
					LevelManager.instance.BonusGoals = LevelManager.instance.BonusGoals + 1;
					PlayerPrefs.SetInt("PM", 1);
					// Tutorial steps: the first goal sets _tut2, the second shows PopUp3 with
					// Arrow2, and every later goal shows PopUp3Done.
					if (PlayerPrefs.GetString("Mode") == "Tut")
					{
						if (!_showTut2)
						{
							LevelManager.instance._tut2 = true;
							_showTut2 = true;
						}
						else if (_showTut2 == true && !_showTut3)
						{
							LevelManager.instance._tut3 = false;
							LevelManager.instance.TutorialPanel.SetActive(true);

							LevelManager.instance.PopUp1.SetActive(false);
							LevelManager.instance.PopUp1Done.SetActive(false);
							LevelManager.instance.PopUp2.SetActive(false);
							LevelManager.instance.PopUp2Done.SetActive(false);
							LevelManager.instance.PopUp3.SetActive(true);
							LevelManager.instance.Arrow1.SetActive(false);
							LevelManager.instance.Arrow2.SetActive(true);
							_showTut3 = true;
						}
						else if (_showTut2 == true && _showTut3 == true)
						{
							LevelManager.instance.Arrow0.SetActive(false);
							LevelManager.instance.Arrow1.SetActive(false);
							LevelManager.instance.Arrow2.SetActive(false);
							LevelManager.instance.TutorialPanel.SetActive(true);
							LevelManager.instance.PopUp3Done.SetActive(true);
						}
					}
				}
			}
			else if (other.tag == "Miss")
			{
				// A miss ends the shot, holds off power-ups for two goals, restarts the combo
				// count at 1 and costs one arcade life.
				_isCollided = true;
				LevelManager.instance.PowerMiss = 2;
				LevelManager.instance.BonusGoals = 1;
				LevelManager.instance.TotalMissed = LevelManager.instance.TotalMissed + 1;
				LevelManager.instance.ArcadeLives = LevelManager.instance.ArcadeLives - 1;
				GameObject temp = Instantiate(MyGameManager.instance.MissedText);
				temp.transform.parent = GameObject.Find("GamePlayMenu").transform;
				temp.transform.localPosition = new Vector3(0, 0, 0);
				temp.transform.SetSiblingIndex(0);
				temp.SetActive(true);
				if (PlayerPrefs.GetString("Mode") == "Tut")
				{
					LevelManager.instance.TutorialPanel.SetActive(true);
					LevelManager.instance.PopUpTryAgain.SetActive(true);
				}
			}
		}
	}
}
