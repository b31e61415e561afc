/*
 * Runs the coach-selection menu. DrawScreen first calls Init, which sets up the shared top and
 * bottom bars, the car-count limits and the button listeners. It then calls ShowScreen, which
 * clones the current screen's coach prefabs out of view and links up to five buttons to them, and
 * finally animates the scrollbar. ButtonClicked, ButtonManagement and the download and purchase
 * handlers all work on the compartments list and the currentBtn index. They move a downloaded
 * clone to compartmentPosition and switch the bottom bar's select button between Download and
 * Select. The chosen coach index and car count persist in PlayerPrefs, and SelectBtn copies them
 * into Game.gameData before opening the quick-mode menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CompartmentSelectionMenu : MonoBehaviour {
    public TopBar topBar;
    public BottomBar bottomBar;

    /// <summary>
    /// 1-based page number passed to GetCompartments; NextBtn and PreviousBtn keep it within
    /// 1..total_screens.
    /// </summary>
    public int current_screen;
    public int total_screens;

    /// <summary>
    /// Index shared by compartments and btns, saved as "gamedata_coach" whenever it changes.
    /// </summary>
    public int currentBtn;
    public int totalBtns;

    public Transform compartmentPosition;
    /// <summary>
    /// After ShowScreen this holds the scene clones, not the prefabs, so the Destroy calls
    /// elsewhere only remove clones.
    /// </summary>
    public List<GameObject> compartments;
    
    public GameObject preview;
    public GameObject previewButton;

    public Text no_of_cars;
    public GameObject cars_up;
    public GameObject cars_down;

    /// <summary>
    /// Car count shown to the player; SelectBtn stores one less in Game.gameData.number_of_cars.
    /// </summary>
    public int no_of_carsValue;

    public Text nameValue;

    public Scrollbar scrollbar;

    #region Model Selection
    /// <summary>
    /// ShowScreen indexes btns by coach index, so a screen must supply at most maxButtons coaches.
    /// </summary>
    public int maxButtons = 5;
    public Button[] btns = new Button[5];
    #endregion

    #region Manager Functions

    public void Init() {
        TopBarItems();
        BottomBarItems();

        // Setting 0, 1 or 2 gives a maximum of 7, 8 or 9 cars; any other value leaves max_cars as
        // it was.
        if (PlayerPrefs.GetInt("advanced0") == 0)
            MenuITS.tierData.max_cars = 7;
        else if (PlayerPrefs.GetInt("advanced0") == 1)
            MenuITS.tierData.max_cars = 8;
        else if (PlayerPrefs.GetInt("advanced0") == 2)
            MenuITS.tierData.max_cars = 9;

        // The listeners of an earlier Init are removed first, so a click calls ButtonClicked once.
        for (int i = 0; i < maxButtons; i++) {
            // Each lambda needs its own copy of the index; capturing i directly would give every
            // button the final value, maxButtons.
            int lv = i;
            btns[i].onClick.RemoveAllListeners();
            btns[i].onClick.AddListener(() => { ButtonClicked(lv); });
        }

        preview.SetActive(false);

        current_screen = 1;
        total_screens = MenuITS.tierData.no_of_tiers;

        No_of_Cars_Init();
        // A zero step changes nothing but still clamps the saved count into the tier limits and
        // sets both arrow tints.
        CarsUpDown(0);
    }

    public void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            BackButton();
        }
    }
    #endregion

    public void No_of_Cars_Init() {
        no_of_carsValue = PlayerPrefs.GetInt("gamedata_noc");
        no_of_cars.text = "" + no_of_carsValue;

        // Initial dimmed tint; the CarsUpDown(0) call in Init recomputes it at once.
        cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);

        //Adding listeners
        cars_up.GetComponent<Button>().onClick.RemoveAllListeners();
        cars_up.GetComponent<Button>().onClick.AddListener(() => { CarsUpDown(1); });

        cars_down.GetComponent<Button>().onClick.RemoveAllListeners();
        cars_down.GetComponent<Button>().onClick.AddListener(() => { CarsUpDown(-1); });
    }

    /// <summary>
    /// Applies a step of -1, 0 or +1, then clamps the value to max_cars and then min_cars, dimming
    /// an arrow (alpha 100) at its limit. For example, with max_cars 7 and value 7, +1 gives 8,
    /// which is reset to 7 with the up arrow dimmed.
    /// </summary>
    public void CarsUpDown(int sign) {
        // At 2 a decrement is ignored, so the count never steps below 2 by a click.
        if (no_of_carsValue == 2) {
            if (sign != -1)
                no_of_carsValue += sign;
        } else
            no_of_carsValue += sign;


        if (no_of_carsValue < MenuITS.tierData.max_cars)
            cars_up.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        else {
            no_of_carsValue = MenuITS.tierData.max_cars;
            cars_up.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
        }

        if (no_of_carsValue > MenuITS.tierData.min_cars)
            cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        else {
            // This clamp runs after the maximum clamp, so min_cars wins if it is the larger limit.
            no_of_carsValue = MenuITS.tierData.min_cars;
            cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
        }

        no_of_cars.text = "" + no_of_carsValue;

        PlayerPrefs.SetInt("gamedata_noc", no_of_carsValue);

        // Keeps the down arrow dimmed at 2 even when min_cars is lower, matching the guard above.
        if (no_of_carsValue == 2)
            cars_down.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
    }

    public void ShowScreen() {
        //Creating a new compartment list and deleting the compartment list reference
        if (compartments.Count > 0) {
            for (int i = 0; i < compartments.Count; i++) {
                // Destroys the objects the list holds, which after an earlier ShowScreen are its
                // clones.
                Destroy(compartments[i]);
            }
            compartments.Clear();
        }

        //Referencing a new compartment list
        compartments = MenuITS.trainmanagerTemp.GetCompartments(current_screen);

        List<GameObject> newList = new List<GameObject>();
        for (int i = 0; i < compartments.Count; i++) {
            GameObject newObject = Instantiate(compartments[i]) as GameObject;
            newObject.transform.parent = Menu.MenuObjects.transform;
            // Parks the clone off view at x = -1000 with a random y in [-1000, 1000).
            newObject.transform.position = new Vector3(-1000, Random.Range(-1000, 1000), 0);
            newObject.transform.localScale = new Vector3(42, 42, 42);

            newList.Add(newObject);

            btns[i].gameObject.SetActive(true);
            // The button sprite comes from the prefab's TrainData, read before the list is swapped
            // for the clones.
            btns[i].gameObject.transform.FindChild("image").GetComponent<Image>().sprite = compartments[i].GetComponent<TrainData>().TrainImage;
        }

        for (int i = compartments.Count; i < maxButtons; i++) {
            btns[i].gameObject.SetActive(false);
        }

        // From here on compartments refers to the clones, so later moves and flags act on scene
        // objects.
        compartments = newList;
        // A saved index past the coaches of this screen falls back to the first coach.
        currentBtn = PlayerPrefs.GetInt("gamedata_coach");
        // totalBtns is the last valid index: with 3 coaches it is 2, and a saved index of 4 falls
        // back to 0.
        totalBtns = compartments.Count - 1;
        if (currentBtn > totalBtns)
            currentBtn = 0;

        // With an unchanged index, ButtonClicked only recolours and renames, so ButtonManagement
        // is called here to place the model and set the select button.
        ButtonClicked(currentBtn);
        ButtonManagement();
    }

    void ButtonManagement() {
        // Locked coaches hide the select button. Otherwise its label and single listener are
        // replaced to match the download state, so the button never runs both handlers.
        if (compartments[currentBtn].GetComponent<TrainData>().isLocked)
            bottomBar.select.SetActive(false);
        else {
            if (!compartments[currentBtn].GetComponent<TrainData>().isDownloaded) {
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

        // Only a downloaded model is moved into view; otherwise the preview panel shows and the
        // model stays parked.
        if (compartments[currentBtn].GetComponent<TrainData>().isDownloaded) {
            compartments[currentBtn].transform.position = compartmentPosition.position;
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
        // The flag is set on the clone's TrainData, then the buttons and model placement are
        // re-evaluated.
        compartments[currentBtn].GetComponent<TrainData>().isDownloaded = true;
        ButtonManagement();
    }

    public void PurchaseBtn() {
        compartments[currentBtn].GetComponent<TrainData>().isLocked = false;
        ButtonManagement();
    }

    #region Helper functions

    public void TopBarItems() {
        // The bars belong to uiManager and are shared with other menus, so listeners are replaced
        // rather than added.
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);

        topBar.back.SetActive(true);

        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => { BackButton(); });
    }

    public void BottomBarItems() {
        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.gameObject.SetActive(true);

        // Stays hidden until ShowScreen calls ButtonManagement.
        bottomBar.select.SetActive(false);
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "COACH SELECTION";

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
        previewButton.GetComponent<Button>().onClick.AddListener(() => { DownloadPreviewBtn(); });
    }

    public void DrawScreen() {
        this.Init();
        this.ShowScreen();
        // The object is activated before StartCoroutine, which Unity refuses on an inactive
        // object.
        this.gameObject.SetActive(true);

        StartCoroutine(scrollBarRoutine());
    }

    IEnumerator scrollBarRoutine() {
        scrollbar.value = 0;
        yield return new WaitForSeconds(0.5f);

        // After a 0.5 s pause, it steps 0.04 per frame, reaching 1 in about 25 frames; the final
        // assignment pins the value at exactly 1.
        while (scrollbar.value < 1) {
            scrollbar.value += 0.04f;
            yield return null;
        } scrollbar.value = 1;
    }

    public void ClearScreen() {
        for (int i = 0; i < compartments.Count; i++) {
            Destroy(compartments[i]);
        }
        compartments.Clear();

        // Hides the shared bars so the next menu's DrawScreen starts from its own setup.
        topBar.gameObject.SetActive(false);
        bottomBar.gameObject.SetActive(false);

        this.gameObject.SetActive(false);
    }

    public void BackButton() {
        // Clears the listeners on the shared buttons so they no longer call into this menu once
        // another menu is drawn; Escape in Update takes the same path.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();

        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();

        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.EngineSelectionMenu);
    }

    public void SelectBtn() {
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();

        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();

        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();

        // save
        Game.gameData.compartment_id = compartments[currentBtn].GetComponent<TrainData>().id;
        // The stored count is one less than the count shown, so shown 7 gives 6. A shown count of
        // 1 or less leaves the earlier value.
        if (no_of_carsValue > 1) {
            Game.gameData.number_of_cars = no_of_carsValue - 1;
        }

        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.quickmode);
    }

    public void ButtonClicked(int index) {
        // move current model out of view
        if (currentBtn != index) {
            // Parks the previous model off view before switching, saves the new index and lets
            // ButtonManagement bring the new model in.
            compartments[currentBtn].transform.position = new Vector3(-1000, Random.Range(-1000, 1000), 0);
            currentBtn = index;
            PlayerPrefs.SetInt("gamedata_coach", index);
            ButtonManagement();
        }

        // Loops over every button, hidden ones included, giving the current one the highlight
        // colour.
        for (int i = 0; i < btns.Length; i++) {
            if (i != currentBtn)
                btns[i].GetComponent<Image>().color = new Color32(80, 167, 140, 255);
            else
                btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
        }

        nameValue.text = compartments[currentBtn].GetComponent<TrainData>().nameValue;
    }
    #endregion
}
