/*
 * Builds the scene in code before the first frame: named objects that are looked up later by name,
 * the inactive GUIPool prefabs that CellsController and GameController spawn from, and the
 * controllers. GameController gets its level, its tutorial flag and its FSMs here, before its
 * Start reads them. Finger turns a touch command into a finger event that is sent to the
 * HUDController, and Wait advances game time in fixed frames.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The host's part of the scene: builds in code the objects and the GUIPool prefabs that the engine's
/// scene file held, and hands a finger's touches to the HUDController.
/// </summary>
public static class Scene
{
    public static void Build(int level, bool tutorial)
    {
        // Program and others look up "Menu", "HUDController" and "StrVisualizer" by name, so these
        // names must not change.
        PlayMakerFSM menu = new GameObject("Menu").AddComponent<PlayMakerFSM>();
        PlayMakerFSM tutorialFsm = new GameObject("Tutorial").AddComponent<PlayMakerFSM>();
        PlayMakerFSM acManager = new GameObject("ACManager").AddComponent<PlayMakerFSM>();
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();

        var pool = new SpawnPool();
        // The pool is registered under "GUIPool", the key that createCells and startAttack spawn
        // from.
        PoolManager.Pools["GUIPool"] = pool;
        GameObject cell = Prefab(pool, "Cell");
        // The collider is what a finger event uses to pick this cell under a touch point.
        cell.AddComponent<SphereCollider>();
        cell.AddComponent<Rigidbody>();
        cell.AddComponent<Cell>().cellColorRenderer = cell.AddComponent<SpriteRenderer>();
        Child(Prefab(pool, "VCount"), "Label").AddComponent<TextMesh>();
        GameObject virion = Prefab(pool, "Virion");
        Child(virion, "Vir2").AddComponent<SpriteRenderer>();
        virion.AddComponent<Virion>().virScaleRef = Child(virion, "virScaleRef");
        Prefab(pool, "HUD_Select").AddComponent<CellSelector>();
        Prefab(pool, "HUD_Target");
        Prefab(pool, "HUD_Line");

        // The level id and tutorial flag must be set here, because GameController.Start reads them
        // to choose the level and whether the tutorial starts.
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.level = level;
        game.TutorialMode = tutorial;
        game.tutorialFSM = tutorialFsm;
        game.ACManager = acManager;
        new GameObject("CellsController").AddComponent<CellsController>();
        new GameObject("HUDController").AddComponent<HUDController>().cCamera = camera;
        new GameObject("AchievmentsController").AddComponent<AchievmentsController>();
        new GameObject("FacebookGame").AddComponent<FacebookGame>().menuManager = menu;
        new GameObject("AndroidGame").AddComponent<AndroidGame>();
        StrVisualizer strength = new GameObject("StrVisualizer").AddComponent<StrVisualizer>();
        strength.vizualizer = menu;
        // Eleven strength markers are made, all inactive, so "show" prints "strength shown none"
        // until some code activates one.
        strength.strVisualizers = new GameObject[11];
        for (int i = 0; i < strength.strVisualizers.Length; i++)
        {
            strength.strVisualizers[i] = new GameObject("Strength " + i);
            strength.strVisualizers[i].SetActive(false);
        }
    }

    /// <summary>A prefab is kept inactive, so only its spawned copies take part in the game.</summary>
    private static GameObject Prefab(SpawnPool pool, string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        pool.prefabs[name] = prefab.transform;
        return prefab;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>A finger going down, moving or going up at a screen point.</summary>
    public static void Finger(string phase, float x, float y)
    {
        var position = new Vector2(x, y);
        GameObject hud = GameObject.Find("HUDController");
        if (phase == "down")
        {
            // A phase other than "down" or "move" is treated as a finger going up. Program only
            // passes down, move or up.
            hud.SendMessage("OnFingerDown", new FingerDownEvent(position));
        }
        else if (phase == "move")
        {
            hud.SendMessage("OnFingerMove", new FingerMotionEvent(position));
        }
        else
        {
            hud.SendMessage("OnFingerUp", new FingerUpEvent(position));
        }
    }

    /// <summary>Runs frames of 1/60 s for that many seconds of game time.</summary>
    public static void Wait(float seconds)
    {
        // Wait 0.5 gives 30 frames and wait 0.004 gives 0. A negative time runs no frames.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
        {
            Engine.Frame(1 / 60f);
        }
    }
}
