/*
 * Downloads a semicolon-separated list of game records once on Start, picks the record at index
 * game_id, reads labelled fields out of it into a ComingSoonData and hands that object to every
 * comingSoonDataEvent subscriber. No event is raised when the request reports an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComingSoonFeature : MonoBehaviour {

	public delegate void ComingSoonDelegate(ComingSoonData _csd);
	public event ComingSoonDelegate comingSoonDataEvent;
	public string[] details;
	public int game_id;

	// Use this for initialization
	void Start () {
		StartCoroutine(loadData());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator loadData() {
		WWW gameDetails = new WWW("http://games.example/ServerCom/TestApplication/GameDetailFetch.php?id=1");
		while(!gameDetails.isDone){
			yield return null;
		}
		if(gameDetails.error == null){
			ComingSoonData csd = new ComingSoonData();
			csd.name = "name";
			yield return gameDetails;	
			string DetailsString = gameDetails.text;
			// Each ';'-separated entry is one record, and game_id picks which record fills csd.
			details = DetailsString.Split(';');
			csd.id = getDataValue(details[game_id],"ID:");
			csd.name = getDataValue(details[game_id],"NAME:");
			csd.version = getDataValue(details[game_id],"VersionNumber:");
			csd.feature = getDataValue(details[game_id],"Feature:");
			csd.releasingDate = getDataValue(details[game_id],"ExpectedReleaseDate:");
			csd.workingOn = getDataValue(details[game_id],"CurrentlyWorkingOn:");
			if(comingSoonDataEvent != null){
				comingSoonDataEvent(csd);
			}
		}
		gameDetails.Dispose();
		
	}
	string getDataValue(string data, string index){
		// Takes the text after the label up to the next '|', so with data "ID:7|NAME:Mail" and
		// label "ID:" it returns "7", and with label "NAME:" it returns "Mail".
		string value = data.Substring(data.IndexOf(index)+index.Length);
		if(value.Contains("|")){
			value = value.Remove(value.IndexOf("|"));	
		}
		return value;
	}
}
public class ComingSoonData{
	public string name;
	public string id;
	public string version;
	public string feature;
	public string releasingDate;
	public string workingOn;
	public ComingSoonData(){
		
	}
}
