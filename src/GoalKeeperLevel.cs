/*
 * Holds a keeper level that other code reads through share, which each Awake points at the newest
 * instance.
 */
using UnityEngine;

public class GoalKeeperLevel : MonoBehaviour
{
    public static GoalKeeperLevel share;

    public int Level = 0;

    void Awake()
    {
        share = this;
    }

    public void setLevel(int level)
    {
        Level = level;
    }
}
