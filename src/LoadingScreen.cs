/*
 * Fills the loading panel from Game.gameData and the menu data, then copies itself into a
 * scene-surviving clone stored in Game.loadingScreenMenu. It then mutes audio and loads the track
 * scene named "TrackSet" plus the tier. Init hides the randomize and start controls first, so the
 * copy carries neither.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {
    #region UI elements
    public Text fromStation;
    public Text toStation;
    public Image TrainImage;
    public Text numberofStops;
    public Image weatherImage;
    public Text time;
    public Text message;
    #endregion

    public GameObject loadingText;
    public GameObject randomize;
    public GameObject start;

    public void Init() {
        randomize.SetActive(false);
        start.SetActive(false);
    }

    public void DrawScreen() {
        this.Init();
        this.gameObject.SetActive(true);
        SetValues();

        // The clone is made after SetValues so it carries the filled texts; it is detached to the
        // root because DontDestroyOnLoad only keeps root objects.
        GameObject clone = Instantiate(this.gameObject) as GameObject;
        clone.transform.parent = null;
        Game.loadingScreenMenu = clone;
        DontDestroyOnLoad(clone);

        AudioListener.volume = 0;
        Application.LoadLevel("TrackSet" + Game.gameData.tier);
    }

    public void SetValues() {
        fromStation.text = "" + MenuITS.tierData.cities[0][Game.gameData.starting_station];
        toStation.text = "" + MenuITS.tierData.cities[0][Game.gameData.ending_station];
        TrainImage.sprite = MenuITS.trainmanagerTemp.EngineList[Game.gameData.engine_id].GetComponent<TrainData>().TrainImage;

        numberofStops.text = "" + Game.gameData.number_of_stations;

        // Reuses the weather button sprite of the menu at MenuList[3], so gameData.weather must
        // index a valid button there.
        weatherImage.sprite = MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().weather_btns[Game.gameData.weather].GetComponent<Image>().sprite;
        // Values 0 to 4 map to 09:00 through 21:00 in three-hour steps; any other value leaves the
        // text unchanged.
        switch (Game.gameData.time) {
            case 0:
                time.text = "09:00";
                break;
            case 1:
                time.text = "12:00";
                break;
            case 2:
                time.text = "15:00";
                break;
            case 3:
                time.text = "18:00";
                break;
            case 4:
                time.text = "21:00";
                break;
        }
    }

    public void ClearScreen() {
        Destroy(this.gameObject);
    }
}
