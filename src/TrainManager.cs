/*
*  This class generates trains for busy assignment
*  
*/
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

	
/// <summary>
/// Lays trains out on a spline from spawner prefabs and later reverses them in place. Each car
/// model gets a PhysicalPosition whose two reference slots hold the walker objects it rides on.
/// Walkers are linked head to tail through connected_items[1], and the swap methods follow that
/// chain.
/// </summary>
public class TrainManager : MonoBehaviour {
	
	/// <summary>
	/// Looked up in Start, so both generators need Start to have run first.
	/// </summary>
	TrainSpawner mytrainspawner;

	public static TrackSet trackSet; //set of track received from Track manager

	public static LevelItem lvl_item;
	public static TrackItem selectStation;

	/// <summary>
	/// Filled by FindlastItem with the absolute InitialDistance gap from each walker to the next.
	/// Entry i is the gap ahead of position[i], and the first entry is measured from the engine
	/// walker.
	/// </summary>
	public List<float> value_difference = new List<float>(); //holds the distance measure between two compartments
	/// <summary>
	/// Filled by FindlastItem with every compartment walker after the engine walker, tail included,
	/// in chain order. It therefore has as many entries as value_difference.
	/// </summary>
	public List<TrackItem> position = new List<TrackItem>(); //hold the position of each compartment in the train
	// Use this for initialization
	void Start() 
	{
		// Needs an active scene object named TrainSpawner; if there is none, Find returns null and
		// the GetComponent call throws.
		mytrainspawner = GameObject.Find ("TrainSpawner").GetComponent<TrainSpawner>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	//this method is used to create two point trains
	public GameObject indianTrainGeneratingTwopoint(int train_id, int[] compartment_id,int no_of_compartments, TrackItem tempstation,GameObject trains) // two pt imp
	{
		// Each model rides on its own pair of walkers: the engine on the engine walker and one
		// compartment walker, and each car on two new walkers. Everything is laid out from
		// distance 0 backwards against the travel direction. The engine walker, head of the chain,
		// is returned.
		GameObject train,compartment,train_engine;
		// Holds only the current car's two walkers and is overwritten on each pass; earlier
		// walkers stay reachable through their car's PhysicalPosition.
		GameObject[] con =  new GameObject[2];
		GameObject[] comp = new GameObject[no_of_compartments];
		// Never changed in this method, so the train sits just behind spline distance 0.
		float initial_position = 0f;
		float station_pos=0f;
//		Since the trains are moving contrary to each other and also came from the boarding station 
//		which was situated at the end of the track , we need to differenciate the train generation points
		TrackItem st_stop;
		Direction direction;
		// Every walker built below uses this same spline.
		CurvySpline spline = (CurvySpline)tempstation.GetComponent<SplineAlign> ().Spline;
		int i=1;
		
		direction = tempstation.GetComponent<StationController> ().direction;
		// station_pos is the layout sign: +1 forward, -1 backward. For any other direction it
		// stays 0 and every walker starts at the same distance.
		if(direction==Direction.forward)
			station_pos=1;
		if(direction==Direction.backward)
		        station_pos=-1;
		train = (GameObject)Instantiate (mytrainspawner.indian_train_engines[train_id]); 
		train.transform.parent = trains.transform;
		// Wheels sit at 10% and 90% of the model length, and offset equals the front wheel
		// position; a length of 20 gives 2, 18 and 2.
		train.GetComponent<TrainLength> ().wheel_pos1 = train.GetComponent<TrainLength> ().length * 0.1f;
		train.GetComponent<TrainLength> ().wheel_pos2 = train.GetComponent<TrainLength> ().length * 0.9f;
		train.GetComponent<TrainLength> ().offset = train.GetComponent<TrainLength> ().wheel_pos1; 
		train.AddComponent<PhysicalPosition> ();
		
		train_engine = (GameObject)Instantiate (mytrainspawner.Engine[train_id]);
		train_engine.transform.parent = trains.transform;
		compartment = (GameObject)Instantiate (mytrainspawner.Compartment);
		compartment.transform.parent = trains.transform;
		
		train_engine.GetComponent<SplineWalkerDistance>().Spline = spline;
		train_engine.GetComponent<TrainController>().direction = direction;
		
		compartment.GetComponent<SplineWalkerDistance>().Spline = spline;
		compartment.GetComponent<CompartmentController>().direction = train_engine.GetComponent<TrainController>().direction;
		
		train.GetComponent<PhysicalPosition> ().reference [0] = train_engine;
		train.GetComponent<PhysicalPosition> ().reference [1] = compartment;
		train.GetComponent<PhysicalPosition> ().reference [0].GetComponent<TrainController> ().connected_items [1]
		= train.GetComponent<PhysicalPosition> ().reference [1].GetComponent<TrackItem>();
		// With length 20 going forward, the engine walker starts at -2 and the compartment walker
		// at -18, 16 units apart.
		train.GetComponent<PhysicalPosition> ().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance 
		= initial_position - (train.GetComponent<TrainLength> ().wheel_pos1) * station_pos;
		train.GetComponent<PhysicalPosition> ().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance 
		= initial_position - (train.GetComponent<TrainLength> ().wheel_pos2) * station_pos;
		
		
		for (int k = 0; k< comp.Length; k++)
		{

			// compartment_id needs at least no_of_compartments entries, each a valid index into
			// indian_train_compart.
			comp[k] = (GameObject)Instantiate (mytrainspawner.indian_train_compart[compartment_id[k]]);
			comp[k].transform.parent = trains.transform;
			comp[k].GetComponent<TrainLength>().wheel_pos1 = comp [k].GetComponent<TrainLength> ().length * 0.1f;
			comp[k].GetComponent<TrainLength>().wheel_pos2 = comp[k].GetComponent<TrainLength>().length*0.9f;
			comp[k].GetComponent<TrainLength>().offset = comp[k].GetComponent<TrainLength>().wheel_pos1;
			comp[k].gameObject.AddComponent<PhysicalPosition>();
			
			// Each pass adds two walkers. Because i counts across all cars, they are named
			// compartment1, compartment2 and so on without repeats.
			for(int j=0;j<2;j++)
			{
				con[j] = (GameObject)Instantiate(mytrainspawner.Compartment);
				con[j].transform.parent = trains.transform;
				con[j].GetComponent<SplineWalkerDistance>().Spline = spline;
				con[j].GetComponent<CompartmentController>().direction = direction;
				comp[k].GetComponent<PhysicalPosition>().reference[j] = con[j];
				con[j].name = "compartment"+i;
				i++;
			}
			
			// The first car hangs off the engine's rear walker; later cars hang off the previous
			// car's rear walker.
			if(k==0)
			{
	         	train.GetComponent<PhysicalPosition>().reference[1].GetComponent<CompartmentController>().connected_items[1]
							=  comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<TrackItem>();	 
				// The gap between models is the engine's front-wheel overhang plus the car's
				// offset. For example, with the engine rear walker at -18, engine wheel_pos1 2 and
				// car length 10 (offset 1), the car's front walker starts at -18 - 2 - 1 = -21.
				comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
								= train.GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
								- station_pos * train.GetComponent<TrainLength>().wheel_pos1
								- station_pos * comp[k].GetComponent<TrainLength>().offset;
								

				comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1]
								= comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
				
				// The rear walker sits 80% of the car length behind its front walker: -21 - 9 + 1
				// = -29 for a length-10 car.
				comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
								= comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
								- station_pos*comp[k].GetComponent<TrainLength>().wheel_pos2
								+ station_pos*comp[k].GetComponent<TrainLength>().wheel_pos1;
				//This indicates end of the train
				comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<CompartmentController>().connected_items[1] = null;
			}
			
		
			
			else if (k<comp.Length)
				{
			
				// Uses the same spacing as the first car, but with the previous car's front-wheel
				// overhang.
				comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
							 = comp[k-1].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
							 - station_pos*comp[k-1].GetComponent<TrainLength>().wheel_pos1
							 - station_pos*comp[k].GetComponent<TrainLength>().offset;
							
				 // Replaces the previous car's null tail link so the chain continues; only the
				 // last car's rear walker keeps null.
				 comp[k-1].GetComponent<PhysicalPosition>().reference[1].GetComponent<CompartmentController>().connected_items[1] 
							 = comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<TrackItem>();
				 comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1] 
							 = comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
				
				 comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
						 = comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
						 - station_pos*comp[k].GetComponent<TrainLength>().wheel_pos2 
						 + station_pos*comp[k].GetComponent<TrainLength>().wheel_pos1;
				
				 comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<CompartmentController>().connected_items[1] = null; }
			
		}

		// Returns the engine walker, not the engine model.
		return train_engine;
	}



	//To place train at last possible position before swapping
	public void SwappingTrainTwopoint(TrackItem t) //for two point
	{
		// Reverses the train in place. The engine walker jumps to the tail walker's current
		// distance and turns around, then each compartment walker is laid out behind it using gaps
		// taken from InitialDistance. Both lists must be emptied first because FindlastItem only
		// appends; stale entries would shift every index.
		position.Clear();
		value_difference.Clear();
		t.GetComponent<TrainController> ().FlushNextTrackItems ();
		// Also fills position and value_difference as a side effect.
		TrackItem last_item = FindlastItem (t);

		// TO MAINTAIN TRAIN IN SAME TRACKLINE , EXCHANGING FINAL POSITION OF THE TRAIN SET:
		
		Direction direction;
		float last_position;
		int direction_sign = 0;
		// Read before anything moves, since the tail walker is itself in position and is relocated
		// below.
		last_position = last_item.GetComponent<SplineWalkerDistance> ().Distance;
		
		direction = t.GetComponent<TrainController> ().direction;
		// direction_sign is the new travel sign. Later cars are placed on the opposite side of the
		// new head, so the train keeps its own stretch of track.
		if (direction == Direction.forward) {
			t.GetComponent<TrainController> ().direction = Direction.backward;
			direction_sign = -1;
		} else if (direction == Direction.backward) {
			t.GetComponent<TrainController> ().direction = Direction.forward;
			direction_sign = 1;
		}
		
		// Each moved item is removed from and added back to the track manager after its position
		// is written.
		t.GetComponent<SplineWalkerDistance> ().Distance = last_position;
		t.track_position = last_position;
		GameController.trackManager.removeTrackItem(t);
		GameController.trackManager.AddTrackItem(t);
		
		for (int i=0; i<position.Count; i++)
		{
			if(i==0)
			{
				position[i].GetComponent<CompartmentController>().direction=t.GetComponent<TrainController>().direction;
				// Example: tail at 100, new direction backward (sign -1), first gap 16. This
				// walker goes to 116, which is ahead of the old tail in the old forward sense and
				// behind the engine in the new direction.
				position[i].GetComponent<SplineWalkerDistance>().Distance =last_position - value_difference[i]*direction_sign;
				position[i].GetComponent<CompartmentController>().current_position = last_position - value_difference[i]*direction_sign;
							
				position[i].track_position = position[i].GetComponent<CompartmentController>().current_position;
			}
			else if(i<position.Count)
			{
				position[i].GetComponent<CompartmentController>().direction=t.GetComponent<TrainController>().direction;
				// Each walker is placed relative to the one just moved, so the gaps add up: a
				// second gap of 3 puts the next walker at 119.
				position[i].GetComponent<SplineWalkerDistance>().Distance =position[i-1].GetComponent<SplineWalkerDistance>().Distance - value_difference[i]*direction_sign;
				position[i].track_position = position[i].GetComponent<SplineWalkerDistance>().Distance;
			}
			
			GameController.trackManager.removeTrackItem(position[i]);
			GameController.trackManager.AddTrackItem(position[i]);
			
		}
		
	}

	/*
	 * This method is used to find last item of the train .Since each
	 * train has only two items, min it will handle will be 2 items
	 * 
	 * 
	 */
	public TrackItem FindlastItem(TrackItem t)
	{
		
		// Follows connected_items[1] recursively from t until it reaches a null link, then returns
		// that tail item. For each link it appends the absolute InitialDistance gap to
		// value_difference. Compartment items, the tail included, go into position; the engine
		// item does not. Returns null on reaching an item of any other type. Results pile up in
		// the shared lists, so callers clear them first.
		float dist_val=0;
		if (t.trackItemType == TrackItemType.Train)
		{
			if(t.GetComponent<TrainController>().connected_items[1]!=null)
			{
				// Example: engine walker at -2 and next walker at -18, so 16 is recorded.
				dist_val = t.GetComponent<SplineWalkerDistance>().InitialDistance   - t.GetComponent<TrainController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
				value_difference.Add(Mathf.Abs(dist_val));
				t = t.GetComponent<TrainController>().connected_items[1];
				return FindlastItem(t);
			}
			else
				return t;
		}
		else if (t.trackItemType == TrackItemType.Compartment)
		{
			if(t.GetComponent<CompartmentController>().connected_items[1]!=null)
			{
				dist_val = t.GetComponent<CompartmentController>().GetComponent<SplineWalkerDistance>().InitialDistance   - t.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
				
				position.Add(t);
				value_difference.Add(Mathf.Abs(dist_val));
				t = t.GetComponent<CompartmentController>().connected_items[1];
				
				return FindlastItem(t);
			}
			else
			{
				// The tail is recorded so it gets moved during a swap, but it adds no gap because
				// nothing follows it.
				position.Add(t);
				return t;
			}
		}
		else
			return null;
	}
	
	public GameObject indianTrainGeneratingOnepoint(int train_id, int[] compartment_id, int no_of_compartments, TrackItem tempstation,GameObject trains)
	{
		// Neighbouring models share walkers. The engine rides on the engine walker and a
		// compartment walker, the first car rides on that compartment walker and a new one, and
		// each later car rides on the previous car's rear walker and a new one. Walkers are spaced
		// by full model lengths, and an extra end car is appended, so no_of_compartments cars
		// yield no_of_compartments + 1 car models.
		GameObject train , cabinLight, headlight,ultralightBeam;
		float initial_position = 0f;
		GameObject train_engine,compartment;
		// The last slot holds the extra end car.
		GameObject[] comp = new GameObject[no_of_compartments+1];
		float station_pos=0f;
		GameObject[] con =  new GameObject[no_of_compartments+1];
		Direction direction;
		CurvySpline spline = (CurvySpline)tempstation.GetComponent<SplineAlign> ().Spline;
		
		int i=1;

		direction = tempstation.GetComponent<StationController> ().direction;
		//		To test if it's a arrival mode train 
		if (tempstation.GetComponent<StationController>().station_id==Game.trackSet.stations[0]
						|| tempstation.GetComponent<StationController>().station_id==Game.trackSet.stations[3]) 
		{		
			//To assign distinct train positioning points for each boarding station
			//This is also used to set the direction of the trains
			if(direction == Direction.forward)
	    	{
				// For the two listed stations the train starts Game.total_val back from the
				// station, against its direction; otherwise it starts at the station. Example:
				// station at 50, total_val 30, going forward gives 20, then 22 after the 2 added
				// below; another station gives 52.
				initial_position = tempstation.GetComponent<SplineAlign>().Distance - Game.total_val;
	    	}
			if(direction == Direction.backward)
			{
				initial_position = tempstation.GetComponent<SplineAlign>().Distance + Game.total_val;
			}
		}
		else
		{
			initial_position = tempstation.GetComponent<SplineAlign>().Distance;
		}



		// Other directions leave station_pos at 0 and skip the 2-unit shift.
		if(direction == Direction.forward)
		{
			station_pos=1;
			initial_position += 2f;// 2f = headertoheader
		}
		if(direction == Direction.backward)
	    {
			station_pos=-1;
			initial_position -= 2f;// 2f = headertoheader
	    }
		train = (GameObject)Instantiate (mytrainspawner.indian_train_engines [train_id]);
		// The engine prefab needs children named cabinlight, headlight and UltralightBeam. If one
		// is missing, FindChild returns null and the .gameObject access throws.
		cabinLight = train.transform.FindChild ("cabinlight").gameObject;

		headlight = train.transform.FindChild ("headlight").gameObject;
		ultralightBeam = train.transform.FindChild ("UltralightBeam").gameObject;

        
			 
        cabinLight.gameObject.SetActive(false);
		// The cabin light is always turned off; the headlight and beam stay on only when
		// Game.gameData.time is 4.
		if (Game.gameData.time != 4) {
			ultralightBeam.gameObject.SetActive (false);
			headlight.gameObject.SetActive (false);
			
		}
		
		
		
		train.GetComponent<TrainLength> ().wheel_pos1 = train.GetComponent<TrainLength> ().length * 0.1f;
		train.GetComponent<TrainLength> ().wheel_pos2 = train.GetComponent<TrainLength> ().length * 0.9f;
		train.GetComponent<TrainLength> ().offset = train.GetComponent<TrainLength> ().wheel_pos1; 
		train.AddComponent<PhysicalPosition> ();
		train.transform.parent = trains.transform;
		
		
		train_engine = (GameObject)Instantiate (mytrainspawner.Engine[train_id]);
		compartment = (GameObject)Instantiate (mytrainspawner.Compartment);
		
		train_engine.GetComponent<TrainController>().direction = direction;
		compartment.GetComponent<CompartmentController>().direction = direction;
		
		
		
	     compartment.transform.parent = trains.transform;
		
		train_engine.GetComponent<SplineWalkerDistance>().Spline = spline;
		compartment.GetComponent<SplineWalkerDistance>().Spline = spline;
		
		
		train.GetComponent<PhysicalPosition> ().reference [0] = train_engine;
		train.GetComponent<PhysicalPosition> ().reference [1] = compartment;
		train.GetComponent<PhysicalPosition> ().reference [0].GetComponent<TrainController> ().connected_items [1]
		         = train.GetComponent<PhysicalPosition> ().reference [1].GetComponent<TrackItem>();
		
		        train.GetComponent<PhysicalPosition> ().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance = initial_position;
				// The compartment walker sits one full engine length behind: 22 - 20 = 2 for a
				// length-20 engine going forward.
				train.GetComponent<PhysicalPosition> ().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance = initial_position
								 - train.GetComponent<TrainLength>().length * station_pos;
		

		
		for (int k = 0; k< comp.Length; k++)
		{
			// The end car comes from indian_last_compart, indexed by the coachType of the first
			// requested car's prefab minus 1. That coachType must therefore be at least 1, and
			// compartment_id needs an entry even when no_of_compartments is 0.
			if (k == comp.Length - 1)
				comp [k] = (GameObject)Instantiate (mytrainspawner.indian_last_compart[(int)mytrainspawner.indian_train_compart [compartment_id [0]].GetComponent<TrainLength> ().coachType-1]);
			else
				comp [k] = (GameObject)Instantiate (mytrainspawner.indian_train_compart [compartment_id [k]]);
	        comp[k].transform.parent = trains.transform;
			comp[k].GetComponent<TrainLength>().wheel_pos1 = comp [k].GetComponent<TrainLength> ().length * 0.1f;
			comp[k].GetComponent<TrainLength>().wheel_pos2 = comp[k].GetComponent<TrainLength>().length*0.9f;
			comp[k].GetComponent<TrainLength>().offset = comp[k].GetComponent<TrainLength>().wheel_pos1;
			
			// Creates one new walker per car, used as that car's rear.
			con[k] = (GameObject)Instantiate(mytrainspawner.Compartment);
			con[k].GetComponent<CompartmentController>().direction = direction;
			con[k].transform.parent = trains.transform;
			
			con[k].GetComponent<SplineWalkerDistance>().Spline = spline;

			con[k].name = "compartment"+i;
	        i++;
			
			comp[k].gameObject.AddComponent<PhysicalPosition>();
			if(k==0)
			{
	          	// The first car's front is the engine's rear walker, so the engine and first car
	          	// touch with no gap.
	          	comp[k].GetComponent<PhysicalPosition>().reference[0] = compartment;
				comp[k].GetComponent<PhysicalPosition>().reference[1] = con[k];
				comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1]
								=  comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
				
				// Example: front at 2, car length 10, going forward puts the rear walker at -8.
				comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
								= comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
								- comp[k].GetComponent<TrainLength>().length*station_pos;
			}
			
			else if (k<comp.Length)
				{
			  // Shares the previous car's rear walker as this car's front.
			  comp[k].GetComponent<PhysicalPosition>().reference[0] 
				              = comp[k-1].GetComponent<PhysicalPosition>().reference[1];
				comp[k].GetComponent<PhysicalPosition>().reference[1]
								              = con[k];
				
							// Links the shared walker to this car's rear walker; the last rear
							// walker gets no link here.
							comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1] 
								= comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
				
				comp[k].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance
								= comp[k].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance
								- comp[k].GetComponent<TrainLength>().length*station_pos;}
			
		}

		// Returns the engine walker, not the engine model.
		return train_engine;
	}

	//To place train at last possible position before swapping
	public void SwappingTrainOnepoint(TrackItem t) //train swapping
	{
		// Same reversal as SwappingTrainTwopoint. With this layout each gap is a full model
		// length, such as 20 between the engine walker at 22 and its compartment walker at 2.
		position.Clear();
		value_difference.Clear();
		t.GetComponent<TrainController> ().FlushNextTrackItems();
		TrackItem last_item = FindlastItem (t);

		// TO MAINTAIN TRAIN IN SAME TRACKLINE , EXCHANGING FINAL POSITION OF THE TRAIN SET:

		Direction direction;
		float last_position;
		int direction_sign = 0;
		last_position = last_item.GetComponent<SplineWalkerDistance> ().Distance;
		
		direction = t.GetComponent<TrainController> ().direction;

		if (direction == Direction.forward) {
			t.GetComponent<TrainController> ().direction = Direction.backward;
			direction_sign = -1;
		} else if (direction == Direction.backward) {
			t.GetComponent<TrainController> ().direction = Direction.forward;
			direction_sign = 1;
		}
		
		t.GetComponent<SplineWalkerDistance> ().Distance = last_position;
		t.track_position = last_position;
		GameController.trackManager.removeTrackItem(t);
		GameController.trackManager.AddTrackItem(t);
		
		for (int i=0; i<position.Count; i++)
		{
			if(i==0)
			{
				position[i].GetComponent<CompartmentController>().direction=t.GetComponent<TrainController>().direction;
				position[i].GetComponent<SplineWalkerDistance>().Distance =last_position - value_difference[i]*direction_sign;
				position[i].GetComponent<CompartmentController>().current_position = last_position - value_difference[i]*direction_sign;
							
				position[i].track_position = position[i].GetComponent<CompartmentController>().current_position;
			}
			else if(i<position.Count)
			{
				position[i].GetComponent<CompartmentController>().direction=t.GetComponent<TrainController>().direction;
				position[i].GetComponent<SplineWalkerDistance>().Distance =position[i-1].GetComponent<SplineWalkerDistance>().Distance - value_difference[i]*direction_sign;
				position[i].track_position = position[i].GetComponent<SplineWalkerDistance>().Distance;
			}
						
			GameController.trackManager.removeTrackItem(position[i]);
			GameController.trackManager.AddTrackItem(position[i]);
			
		}
		
	}	
	
	public void AddCrashCollider(GameObject player,GameObject total_car)
	{
		// Both objects get a 2x2x2 trigger box and a Rigidbody with mass 100, gravity off and all
		// position and rotation frozen. Physics therefore does not move them while they report
		// trigger contacts.
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>();
		player.GetComponent<Rigidbody>().mass = 100f;
		player.GetComponent<BoxCollider>().size = new Vector3(2f,2f,2f);
		player.GetComponent<BoxCollider> ().isTrigger = true;
		player.GetComponent<Rigidbody>().useGravity = false;
		player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		total_car.AddComponent<BoxCollider> ();
		total_car.AddComponent<Rigidbody> ();
		total_car.GetComponent<Rigidbody>().mass = 100f;
		total_car.GetComponent<BoxCollider> ().size = new Vector3 (2f, 2f, 2f);
		total_car.GetComponent<BoxCollider> ().isTrigger = true;
		total_car.GetComponent<Rigidbody> ().useGravity = false;
		total_car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
	}
}
