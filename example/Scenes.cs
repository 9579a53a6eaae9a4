// The example host's two scenes, laid out by code as their scene files would lay them out in Unity.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The same id goes to MenuManager, which asks the store for it on btnNoAds, and into the
    /// store's non-consumable list, so the product asked for is one the store was given.
    /// </summary>
    const string NoAdsProduct = "com.mirino.free.football.world.soccer.league.flick.shoots.noads";

    public static void MainMenu()
    {
        new GameObject("MenuManager").AddComponent<MenuManager>().NoAdsProductID = NoAdsProduct;
        StoreManager store = new GameObject("StoreManager").AddComponent<StoreManager>();
        store.ConsumableProductID = new string[0];
        store.NonConsumableProductID = new[] { NoAdsProduct };
        // Starts not clickable, so Host.Show prints it with ": not clickable".
        new GameObject("Level2", typeof(Button), typeof(CheckUnlockedLevel)).GetComponent<Button>().interactable = false;
    }

    public static void GamePlay()
    {
        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        MyGameManager game = new GameObject("MyGameManager").AddComponent<MyGameManager>();
        GameObject menu = new GameObject("GamePlayMenu");
        // btnPause sits under GamePlayMenu, so it is shown indented beneath it.
        new GameObject("btnPause", typeof(Button)).transform.parent = menu.transform;

        // Prefabs are made first and kept out of Engine.Objects, so these fields are no longer
        // null when Fill runs and get no scene object of their own.
        game.PerfectText = Prefab("PerfectText");
        game.GKUpgradedText = Prefab("GKUpgradedText");
        game.ScorePrefab = Prefab("ScorePrefab", typeof(Text));
        game.MissedText = Prefab("MissedText");
        game.NewHighScoreText = Prefab("NewHighScoreText");

        // Four keepers tagged Player, so a hit on one is a collision for the host. Only
        // GoalKeeper0 starts shown.
        game.GoalKeepers = Enumerable.Range(0, 4).Select(i => Body("GoalKeeper" + i, "Player", i == 0)).ToArray();
        game.GoalKeepers[0].AddComponent<GoalKeeperLevel>();
        // Each power-up's tag is its kind. For example, PowerUpTime has the tag "Time". All of
        // them start hidden.
        game.PowerUps = new[] { "2x", "4x", "6x", "Time" }.Select(tag => Body("PowerUp" + tag, tag, false)).ToArray();
        game.PowerUpsArcade = new[] { "2x", "4x", "6x", "Ball" }.Select(tag => Body("PowerUpArcade" + tag, tag, false)).ToArray();
        game.TargetRed = Target("TargetRed", "Red");
        game.TargetYellow = Target("TargetYellow", "Yellow");
        game.TargetGreen = Target("TargetGreen", "Green");
        Body("Goal", "Whiter", true);
        Body("Miss", "Miss", true);
        // The pole is tagged Player like the keepers, so hitting it is a collision, while Goal and
        // Miss are triggers.
        Body("pole", "Player", true);
        game.TargetAnims = new[] { new RuntimeAnimatorController { name = "TargetAnim1" }, new RuntimeAnimatorController { name = "TargetAnim2" } };
        new GameObject("Ball").AddComponent<BallController>();
        new GameObject("MovingWall").AddComponent<Horizontalmovement>();
        // Starts hidden. PanelOf later moves the ComboText that Fill makes under it, so
        // MyGameManager.Shoot's ComboText.transform.parent is this badge.
        new GameObject("ComboBadge").SetActive(false);

        // Runs after every field set above, because Fill only makes objects for fields that are
        // still null.
        Fill(level);
        Fill(game);
        // ChallengeCompletePanel exists only once Fill has run, so its Animator can be added only
        // here.
        level.ChallengeCompletePanel.AddComponent<Animator>();
        foreach (string colour in new[] { "Red", "Yellow", "Green" })
            Target("Scoring2" + colour, colour).transform.parent = game.Scoring2.transform;
        // Each object whose panel is not itself goes under the first object with that panel's
        // name. For example, YourScoreTextFail goes under ChallengeFailedPanel, while PausePanel
        // maps to itself and stays at the root.
        foreach (GameObject o in Engine.Objects.ToList())
        {
            string panel = PanelOf(o.name);
            if (panel != null && panel != o.name)
                o.transform.parent = Engine.Objects.First(p => p.name == panel).transform;
        }
    }

    // Kept out of the scene, as a prefab asset is; Instantiate puts copies in.
    static GameObject Prefab(string name, params Type[] types)
    {
        // A RectTransform is added to whatever types are asked for.
        GameObject prefab = new GameObject(name, types.Append(typeof(RectTransform)).ToArray());
        // Out of Engine.Objects, the prefab gets no Start or Update, and Host.Show never prints
        // it.
        Engine.Objects.Remove(prefab);
        return prefab;
    }

    // An object that the ball can touch.
    static GameObject Body(string name, string tag, bool shown, params Type[] types)
    {
        // A Collider is always added, so Host.Hit finds one to report as a trigger.
        GameObject body = new GameObject(name, types.Append(typeof(Collider)).ToArray());
        body.tag = tag;
        body.SetActive(shown);
        return body;
    }

    // A scoring target, its animator still until a goal starts it.
    static GameObject Target(string name, string colour)
    {
        GameObject target = Body(name, colour, true, typeof(Animator));
        // Disabled until a goal starts it.
        target.GetComponent<Animator>().enabled = false;
        return target;
    }

    // One object for each inspector field not set above, named after the field and holding the component
    // of its type; GameObject fields (panels, popups, images, effects) start hidden.
    static void Fill(MonoBehaviour script)
    {
        // Only public instance fields that are still null are filled. Value fields such as _timer
        // box to a non-null value, and the arrays set earlier are skipped.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
        {
            if (field.FieldType == typeof(GameObject))
            {
                GameObject o = new GameObject(field.Name);
                // Every GameObject field starts hidden except ScoreParent and Stopper.
                o.SetActive(field.Name == "ScoreParent" || field.Name == "Stopper");
                field.SetValue(script, o);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                // For example, the Text field ComboText gets an object named ComboText holding a
                // Text.
                field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
            }
        }
    }

    // The panel that holds an object, by the names the scripts give them.
    static string PanelOf(string name)
    {
        // The order of these checks matters. PausePanel and FinishPanel match their own prefix and
        // map to themselves. Any other name ending in Panel returns null before the Complete and
        // Fail checks, so ChallengeCompletePanel stays at the root.
        if (name.StartsWith("Pause"))
            return "PausePanel";
        if (name.StartsWith("Finish"))
            return "FinishPanel";
        if (name == "ComboText")
            return "ComboBadge";
        if (name.EndsWith("Panel"))
            return null;
        if (name.Contains("Complete") || name == "CheckPointImage")
            return "ChallengeCompletePanel";
        if (name.Contains("Fail"))
            return "ChallengeFailedPanel";
        if (name.StartsWith("PopUp"))
            return "TutorialPanel";
        // The tenth character picks the panel. For example, TimerText2 gives '2' - '1' = 1, which
        // is ExtraBallsPanel. A plain TimerText is nine characters long and stays unplaced.
        if (name.StartsWith("TimerText") && name.Length > 9)
            return new[] { "ExtraTimePanel", "ExtraBallsPanel", "ExtraBallsPanel2" }[name[9] - '1'];
        return null;
    }
}
