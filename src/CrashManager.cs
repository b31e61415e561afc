using UnityEngine;

public class CrashManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.C)){
			CrashEffect();
		}
	}

	/// <summary>
	/// Breaks the train containing go, or the player's train when go is null. The parent of the
	/// object is treated as the whole train.
	/// </summary>
	public void CrashEffect(GameObject go = null){
		GameObject g = null;
		if(go==null){
			g = Game.player;	
		}else{
			g = go;
		}
		GameObject Train = g.transform.parent.gameObject;
		MeshRenderer[] MR = Train.GetComponentsInChildren<MeshRenderer>();
		SplineWalkerDistance[] SWD = Train.GetComponentsInChildren<SplineWalkerDistance>();
		TrackItem[] TI = Train.GetComponentsInChildren<TrackItem>();
		PhysicalPosition[] PP = Train.GetComponentsInChildren<PhysicalPosition>();
		TrainController[] TC = Train.GetComponentsInChildren<TrainController>();
		CompartmentController[] CC = Train.GetComponentsInChildren<CompartmentController>();
		Rigidbody[] PhyB = Train.GetComponentsInChildren<Rigidbody>();

		// Existing bodies are destroyed at once, so that new ones can be added below, and the
		// movement scripts are disabled first, so nothing keeps driving the parts once they become
		// loose physics pieces.
		for(int i =0; i< PhyB.Length; i++){
			DestroyImmediate(PhyB[i]);
		}
		for(int i = 0; i<CC.Length; i++){
			CC[i].enabled = false;
		}
		for(int i = 0; i< TC.Length; i++){
			TC[i].enabled = false;	
		}
		for(int i = 0; i<TI.Length; i++){
			TI[i].enabled = false;
		}
		for(int i = 0; i< SWD.Length; i++){
			SWD[i].enabled = false;
		}
		// Every visible mesh gets its own collider and body, pushed up by 50 and sideways by 30.
		// Random.Range(1,3) returns 1 or 2, so left and right are each chosen half the time.
		for(int i = 0; i <MR.Length; i++){
			MR[i].gameObject.AddComponent<BoxCollider>();	
			MR[i].gameObject.AddComponent<Rigidbody>();	
			MR[i].gameObject.rigidbody.AddForce(50*Vector3.up);
			if(Random.Range(1,3) == 1){
				MR[i].gameObject.rigidbody.AddForce(30*Vector3.right);
				MR[i].gameObject.rigidbody.AddTorque(10*Vector3.right);
			}else{
				MR[i].gameObject.rigidbody.AddForce(30*Vector3.left);
				MR[i].gameObject.rigidbody.AddTorque(10*Vector3.left);
			}
		}


	}
}
