/*
 * Runs the engine-selection menu with the same flow as the coach menu, but with three buttons.
 * Init binds the shared bars and buttons. ShowScreen clones the current screen's engine prefabs
 * off view. ButtonClicked shows the speed, power, service, operator and name of the current
 * engine. SelectBtn stores the engine id, sets PlayerTrainManager.maxspeed from the engine and
 * opens the coach menu, while Back returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EngineSelectionMenu : MonoBehaviour {
    public TopBar topBar;
    public BottomBar bottomBar;

    /// <summary>
    /// 1-based page number, limited to 1..no_of_tiers by NextBtn and PreviousBtn.
    /// </summary>
    public int current_screen;
    public int total_screens;

    /// <summary>
    /// Index shared by engines and btns, saved as "gamedata_engine" when it changes.
    /// </summary>
    public int currentBtn;
    public int totalBtns;

    public Transform enginePosition;
    /// <summary>
    /// After ShowScreen this holds the scene clones; ClearScreen and the next ShowScreen destroy
    /// them.
    /// </summary>
    public List<GameObject> engines;

    public GameObject preview;
    public GameObject previewButton;

    public Text speedValue;
    public Text powerValue;
    public Text serviceValue;
    public Text operatorValue;
    public Text nameValue;

    #region Model Selection
    /// <summary>
    /// ShowScreen indexes btns by engine index, so a screen must supply at most three engines.
    /// </summary>
    public int maxButtons = 3;
    public Button[] btns = new Button[3];
    #endregion

    #region Manager functions

    public void Init() {
        TopBarItems();
        BottomBarItems();

        // The listeners of an earlier Init are removed first, so reopening this menu does not
        // stack duplicate ButtonClicked listeners.
        for (int i = 0; i < maxButtons; i++) {
            // A per-iteration copy is needed; a captured i would hand every button the value
            // maxButtons.
            int lv = i;
            btns[i].onClick.RemoveAllListeners();
            btns[i].onClick.AddListener(() => { ButtonClicked(lv); });
        }

        preview.SetActive(false);

        current_screen = 1;
        total_screens = MenuITS.tierData.no_of_tiers;
    }

    public void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            BackButton();
        }
    }

    public void ShowScreen() {
        //Creating a new engine list and deleting the engine list reference
        if (engines.Count > 0) {
            for (int i = 0; i < engines.Count; i++) {
                // Destroys the objects the list holds, which after an earlier ShowScreen are its
                // clones.
                Destroy(engines[i]);
            }
            engines.Clear();
        }

        //Referencing a new engine list
        engines = MenuITS.trainmanagerTemp.GetEngines(current_screen);

        List<GameObject> newList = new List<GameObject>();
        for (int i = 0; i < engines.Count; i++) {
            GameObject newObject = Instantiate(engines[i]) as GameObject;
            newObject.transform.parent = Menu.MenuObjects.transform;
            // Parks the clone off view at x = -1000 with a random y in [-1000, 1000).
            newObject.transform.position = new Vector3(-1000, Random.Range(-1000, 1000), 0);
            newObject.transform.localScale = new Vector3(42, 42, 42);

            newList.Add(newObject);

            btns[i].gameObject.SetActive(true);
            btns[i].gameObject.transform.FindChild("image").GetComponent<Image>().sprite = engines[i].GetComponent<TrainData>().TrainImage;
        }

        for (int i = engines.Count; i < maxButtons; i++) {
            btns[i].gameObject.SetActive(false);
        }

        // The list now refers to the clones; the button sprites above were read from the prefabs.
        engines = newList;
        // A saved index past the engines of this screen falls back to the first engine.
        currentBtn = PlayerPrefs.GetInt("gamedata_engine");
        // A saved index beyond the last engine resets to 0: with 2 engines, index 2 falls back to
        // 0.
        totalBtns = engines.Count - 1;
        if (currentBtn > totalBtns)
            currentBtn = 0;

        // An unchanged index skips ButtonClicked's placement branch, so ButtonManagement runs
        // afterwards to show the model and set the select button.
        ButtonClicked(currentBtn);
        ButtonManagement();
    }

    void ButtonManagement() {
        // Locked engines hide the select button; otherwise one listener is set for Download or
        // Select, depending on isDownloaded.
        if (engines[currentBtn].GetComponent<TrainData>().isLocked)
            bottomBar.select.SetActive(false);
        else {
            if (!engines[currentBtn].GetComponent<TrainData>().isDownloaded) {
                bottomBar.select.SetActive(true);
                bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";

                bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
                bottomBar.select.GetComponent<Button>().onClick.AddListener(() => { DownloadPreviewBtn(); });
            } else {
                bottomBar.select.SetActive(true);
                bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";

                bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
                bottomBar.select.GetComponent<Button>().onClick.AddListener(() => { SelectBtn(); });
            }
        }

        // Only a downloaded engine is moved to enginePosition; otherwise the preview panel shows
        // instead.
        if (engines[currentBtn].GetComponent<TrainData>().isDownloaded) {
            engines[currentBtn].transform.position = enginePosition.position;
            preview.SetActive(false);
        } else
            preview.SetActive(true);
    }

    public void NextBtn() {
        if (current_screen >= total_screens)
            return;
        current_screen++;
        ShowScreen();
    }

    public void PreviousBtn() {
        if (current_screen <= 1)
            return;
        current_screen--;
        ShowScreen();
    }

    public void DownloadPreviewBtn() {
        // Sets the flag on the clone, not the prefab, and refreshes the buttons and placement.
        engines[currentBtn].GetComponent<TrainData>().isDownloaded = true;
        ButtonManagement();
    }

    public void PurchaseBtn() {
        engines[currentBtn].GetComponent<TrainData>().isLocked = false;
        ButtonManagement();
    }
    #endregion

    #region Helper functions
    public void TopBarItems() {
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);

        topBar.back.SetActive(true);

        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => { BackButton(); });
    }

    public void BottomBarItems() {
        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.gameObject.SetActive(true);

        // Hidden until ButtonManagement decides whether a select action applies.
        bottomBar.select.SetActive(false);
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "ENGINE SELECTION";

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
        previewButton.GetComponent<Button>().onClick.AddListener(() => { DownloadPreviewBtn(); });
    }

    public void DrawScreen() {
        this.Init();
        this.ShowScreen();
        // Init must precede ShowScreen, because ButtonManagement uses the bottomBar that Init
        // assigns.
        this.gameObject.SetActive(true);
    }

    public void ClearScreen() {
        for (int i = 0; i < engines.Count; i++) {
            Destroy(engines[i]);
        }
        engines.Clear();

        topBar.gameObject.SetActive(false);
        bottomBar.gameObject.SetActive(false);

        this.gameObject.SetActive(false);
    }

    public void BackButton() {
        // Removes this menu's listeners from the shared buttons before another menu reuses them.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();

        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();


        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.mainMenu);
    }

    public void SelectBtn() {
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();

        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();

        Game.gameData.engine_id = engines[currentBtn].GetComponent<TrainData>().id;
        // The chosen engine's top speed goes straight into PlayerTrainManager before the coach
        // menu opens.
        PlayerTrainManager.maxspeed = engines[currentBtn].GetComponent<TrainData>().maxspeed;

        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.CompartmentSelectionMenu);
    }

    public void ButtonClicked(int index) {
        // move current model out of view
        if (currentBtn != index) {
            // Parks the previously shown engine off view before the new one is placed.
            engines[currentBtn].transform.position = new Vector3(-1000, Random.Range(-1000, 1000), 0);
            currentBtn = index;
            PlayerPrefs.SetInt("gamedata_engine", index);
            ButtonManagement();
        }

        for (int i = 0; i < btns.Length; i++) {
            if (i != currentBtn)
                btns[i].GetComponent<Image>().color = new Color32(80, 167, 140, 255);
            else
                btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
        }

        // The stat texts are refreshed on every call, including the same-index call from
        // ShowScreen.
        speedValue.text = engines[currentBtn].GetComponent<TrainData>().speedValue;
        powerValue.text = engines[currentBtn].GetComponent<TrainData>().powerValue;
        serviceValue.text = engines[currentBtn].GetComponent<TrainData>().serviceValue;
        operatorValue.text = engines[currentBtn].GetComponent<TrainData>().operatorValue;
        nameValue.text = engines[currentBtn].GetComponent<TrainData>().nameValue;
    }
    #endregion
}
