// The two scenes as the editor would hold them, made in code: 1 the main menu, 2 the level.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each builder runs inside Engine.Frame after the previous scene's root objects are removed. Awake
/// and OnEnable fire as each component is added, before the fields set on the following lines, so
/// those scripts see their wiring only from Start on.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        // The panel carries mainMenu itself and is also its modeUnlockBuyPanel.
        GameObject panel = new GameObject("modeUnlockBuyPanel", typeof(RectTransform));
        mainMenu menu = panel.AddComponent<mainMenu>();
        menu.modeUnlockBuyPanel = panel;
        menu.buttonsParent = Make("buttonsParent", null, typeof(RectTransform));
        // Makes twenty level buttons named 1 to 20 under buttonsParent, each with an Image, a
        // Button and the fade script.
        for (int i = 1; i <= 20; i++)
            Make(i.ToString(), menu.buttonsParent, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ButtonFadeInFadeOut));
        GameObject lockButton = Make("lockButton", null, typeof(RectTransform), typeof(Image), typeof(Button));
        Make("Text", lockButton, typeof(RectTransform), typeof(Text));
        menu.levels = new GameObject("LevelLocks").AddComponent<lockLevels>();
        // lockLevels shares the menu's buttonsParent and points back to the menu.
        menu.levels.buttonsParent = menu.buttonsParent;
        menu.levels.lockButton = lockButton.GetComponent<Button>();
        menu.levels.menu = menu;
        menu.playButton_Blinking = Make("playButton_Blinking", null, typeof(RectTransform), typeof(Image));
        menu.BlinkObjScript = menu.playButton_Blinking.AddComponent<BlinkObj>();
        menu.camOrbitPanel = new GameObject("camOrbitPanel", typeof(RectTransform));
        menu.camOrbitPanel.AddComponent<myTouchCameraChanger>().camera = Cameras();
        // Fill must run before Hide, because the panels hidden next exist only once Fill has made
        // them.
        Fill(menu);
        Hide(menu.levelSelectionPanel, menu.modeSelectionPanel, menu.optionPanel, menu.storePanel, menu.progressPanel,
            menu.MenuStartLoading, menu.FirstTimeControlPanel);
        Services();
    }

    public static void Level()
    {
        GameObject gameController = new GameObject("GameController");
        levelManager manager = gameController.AddComponent<levelManager>();
        gameController.AddComponent<GameControllerParking>();
        levelController levels = gameController.AddComponent<levelController>();
        levels.lvlManager = manager;
        // Slot i holds Level(i+1), so slot 0 is Level1.
        levels.levels = new GameObject[20];
        for (int i = 0; i < 20; i++)
            levels.levels[i] = new GameObject("Level" + (i + 1));
        manager.BtnAuto = Make("BtnAuto", null, typeof(RectTransform), typeof(Image));
        manager.BtnManual = Make("BtnManual", null, typeof(RectTransform), typeof(Image));
        manager.mobileControls = new GameObject("RCC_MobileButtons").AddComponent<RCC_MobileButtons>();
        Fill(manager);
        Hide(manager.timerAdDialogue, manager.controlPanel, manager.FirstTimeControlPanel, manager.adNotAvailableText.gameObject,
            manager.menuButton, manager.resumeButton, manager.nextButton, manager.restartButton, manager.SettingButton,
            manager.pausepackage1, manager.package2, manager.comppackage, manager.inwardButton, manager.expandButton, manager.LoadingPanel);

        // The tag is set after the constructor, so the Awake of LifterTriggerWithPallet ran while
        // the tag was still Untagged.
        GameObject forklift = new GameObject("Forklift", typeof(LifterTriggerWithPallet));
        forklift.tag = "Player";
        ParkingController parking = forklift.AddComponent<ParkingController>();
        Fill(parking);
        Hide(parking.hitEffect);
        GameObject fork = Make("Fork", forklift);
        forkOperations operations = fork.AddComponent<forkOperations>();
        operations.fork = fork.transform;
        operations.forkRightArm = Make("forkRightArm", fork).transform;
        operations.forkLeftArm = Make("forkLeftArm", fork).transform;
        operations.min = -0.97f;
        operations.max = 1.5f;
        operations.upDownRate = 0.02f;
        Fill(operations);
        Hide(operations.handDown, operations.raceBtnHelp);

        GameObject pallet = new GameObject("Pallet");
        pallet.tag = "Pallet";
        pallet.transform.localPosition = new Vector3(0, 0, 5);
        // This turns the pallet about 20 degrees about the vertical axis.
        pallet.transform.rotation = new Quaternion(0, 0.17f, 0, 0.985f);
        palletController palletScript = pallet.AddComponent<palletController>();
        pallet.AddComponent<paletPOs>();
        // Make keeps world positions, so Sides, made at the origin under a pallet at z 5, gets
        // local position (0, 0, -5).
        GameObject sides = Make("Sides", pallet);
        palletScript.arrows = new GameObject[2];
        string[] sideNames = { "Front", "Back" };
        // Arrow names are the side plus Arrow, the form palletController.setArrow looks for, so
        // showArrow("Front") finds arrows[0].
        for (int i = 0; i < sideNames.Length; i++)
        {
            Make(sideNames[i], sides).tag = "PalletSides";
            palletScript.arrows[i] = Make(sideNames[i] + "Arrow", pallet);
        }
        Fill(palletScript);
        Hide(palletScript.arrows[0], palletScript.arrows[1], palletScript.forkCamera);

        for (int i = 1; i <= 2; i++)
        {
            openShutter door = new GameObject("Warehouse" + i).AddComponent<openShutter>();
            // Warehouse 1 is placed at x 10 and warehouse 2 at x 20; their doors and arrows are
            // root objects.
            door.transform.localPosition = new Vector3(10 * i, 0, 20);
            door.door = Make("Warehouse" + i + "Door", null).transform;
            door.directionObjects = new[] { Make("Warehouse" + i + "Arrow", null) };
            Fill(door);
        }
        GameObject dropZone = new GameObject("DropZone");
        dropZone.transform.localPosition = new Vector3(10, 0, 25);
        // The drop zone sits at (10, 0, 25) and names Warehouse1.
        dropZone.AddComponent<palletsManager>().warehouseno = "Warehouse1";
        // These are plain objects with no components, there only to be found by name or tag.
        new GameObject("Wall");
        new GameObject("Ground").tag = "Ground";
        // Called for the objects it makes; the returned script is not needed here.
        Cameras();
        Services();
    }

    static cameraAdjuster Cameras()
    {
        cameraAdjuster cameras = new GameObject("Cameras").AddComponent<cameraAdjuster>();
        cameras.cameraPositions = new GameObject[3];
        for (int i = 0; i < 3; i++)
            cameras.cameraPositions[i] = Make("View" + (i + 1), cameras.gameObject);
        Hide(cameras.cameraPositions[1], cameras.cameraPositions[2]);
        return cameras;
    }

    /// <summary>
    /// Both scenes make these, and the previous ones are removed with the other roots at each scene
    /// change.
    /// </summary>
    static void Services()
    {
        new GameObject("Ads", typeof(AdsCallerManager), typeof(RectangleBannerAd_aa));
        new GameObject("Store", typeof(INAPP));
    }

    /// <summary>
    /// With no parent the object stays a root. With one, SetParent keeps its world position, so its
    /// local position becomes minus the parent's.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        if (parent != null)
            made.transform.SetParent(parent.transform);
        return made;
    }

    /// <summary>
    /// SetActive(false) sends OnDisable to scripts on the object and under it.
    /// </summary>
    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject hidden in objects)
            hidden.SetActive(false);
    }

    // Each engine field left empty gets a new object named after the field; sprites are blank placeholders.
    static void Fill(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Skipped here are value types, strings, arrays, types outside UnityEngine.Object's
            // assembly and fields already holding a live object. The bool cast treats null and
            // destroyed alike, so a destroyed object is replaced.
            if (!type.IsClass || type.IsArray || type.Assembly != typeof(Object).Assembly || (bool)(field.GetValue(script) as Object))
                continue;
            // Sprites need no object. Transform types get a fresh object whose transform is of
            // that type. Any other component is added on its own root object and fetched back.
            if (type == typeof(Sprite))
                field.SetValue(script, new Sprite { name = field.Name });
            else if (type == typeof(GameObject))
                field.SetValue(script, new GameObject(field.Name));
            else if (typeof(Transform).IsAssignableFrom(type))
                field.SetValue(script, new GameObject(field.Name, type).transform);
            else
                field.SetValue(script, new GameObject(field.Name, type).GetComponent(type));
        }
    }
}
