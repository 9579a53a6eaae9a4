/*
 * Declares GoalEvent, a callback taking whether a goal occurred and an Area.
 */
using UnityEngine;

public delegate void GoalEvent(bool isGoal, Area area);
