/*
 * Drives one AI-controlled train every frame by turning nearby signals, stations and switches into
 * a target speed. It relies on the TrainController's track_item and is_item_exist slots: slot 0 is
 * read as a switch, 2 as a station and 3 as a signal. Update sets the AIState, eases the unsigned
 * speed toward that state's target, passes it to the controller as a signed value and then calls
 * the controller's MyUpdate. When the train has stopped at its target station, the ReRoute
 * coroutine picks the next reachable station and clears isStation again. At start-up
 * RetakingAITrainPosition records the gaps between linked train items once. ReassingLoop then
 * reapplies those gaps periodically, reading them in the same order through the static
 * realign_index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
public class AITrainManager : MonoBehaviour
{
    public int train_id;
    public int[] compartment_id;


    public int no_of_compartments;
    /// <summary>
    /// Absolute gaps between each item and the one linked behind it, in chain order from this item.
    /// RetakingAITrainPosition appends to it and ReassigningPosition reads it in the same order.
    /// </summary>
    public List<float> Realignning_pos = new List<float>();
    public AIState state = AIState.stop;
    public int target_speed;
    public int current_station;
    public TrainSoundManager soundManager;
    public bool soundActive;
    /// <summary>
    /// Unsigned speed in the AI's own units. ApplySpeeds scales it by 0.205 and gives it a sign
    /// before handing it to the controller.
    /// </summary>
    float speed;
    TrainController trainController;
    /// <summary>
    /// Set once the train has stopped at its target station and cleared only by ReRoute, so
    /// CheckForStation starts ReRoute just once per stop.
    /// </summary>
    bool isStation;
    public GameObject cabin;
    public int ai_train_id;
    void Start()
    {
        soundActive = false;
        // Removes the TrainCabin object found under the first child of this object's parent.
        cabin = transform.parent.GetChild(0).gameObject.transform.FindChild("TrainCabin").gameObject;
        Destroy(cabin.gameObject);
        // The sound manager is created from the trainsoundmanager resource and placed at this
        // object's origin with zero local rotation, so it moves with the train.
        soundManager = ((GameObject) Instantiate(Resources.Load("trainsoundmanager"))).GetComponent<TrainSoundManager>();
        soundManager.gameObject.transform.parent = this.transform;
        soundManager.gameObject.transform.localPosition = Vector3.zero;
        soundManager.gameObject.transform.localEulerAngles = Vector3.zero;

        trainController = gameObject.GetComponent<TrainController>();
        isStation = false;
        // The gaps are recorded here, before ReassingLoop first reapplies them at least 3.1
        // seconds later.
        RetakingAITrainPosition(this.gameObject.GetComponent<TrackItem>());
        StartCoroutine(ReassingLoop());

    }
        

    // Update is called once per frame
    void Update()
    {
        // Any exception's stack trace goes to FeatureManager, and the remaining steps of that
        // frame are skipped.
        try
        {


            // The signal check runs first every frame and may overwrite state with run or stop.
            CheckForsignal();
            // Station checks come after the signal check, so a stop at the target is not undone
            // by a clear signal; they pause once the train has stopped there, until ReRoute clears
            // isStation.
            if (!isStation)
            {
                CheckForStation();
            }
            // Switch detection is skipped while stopped, so a train held at a signal or station
            // doesn't enter a track-changer state.
            if (state != AIState.stop)
            {
                SlowSpeeds();
            }
            // Speed is handed to the controller before MyUpdate, so this frame's movement uses it.
            ApplySpeeds();
            trainController.MyUpdate(soundActive);
            if(soundActive){
                // For example, speed 80 gives 0.4.
                soundManager.speed = speed / 200f;
            }

        }
        catch (Exception e)
        {
            FeatureManager.handleException(e.StackTrace.ToString());
        }
    }

    /*
        This function used to control speed of the AI Train for various occasions
    */
    public void ApplySpeeds()
    {
        // Each state maps to a fixed target: run 80, approaching a changer 50, inside a changer 40
        // and stop 0. Any other state leaves target_speed as it was.
        if (state == AIState.run)
        {
            target_speed = 80;
        }
        else if (state == AIState.stop)
        {
            target_speed = 0;
        }
        else if (state == AIState.approchingTrackchanger)
        {
            target_speed = 50;
        }
        else if (state == AIState.inTrackchanger)
        {
            target_speed = 40;
        }


        // Braking is eight times faster than accelerating, at 16 units per second down and 2 up.
        // From 80, a stop takes 5 seconds, while reaching 80 from rest takes 40.
        if (speed > target_speed)
        {
            speed -= Time.deltaTime * 16;

            if (state == AIState.stop)
            {
                // Only when stopping do speeds under 2 snap to 0. Without the snap, a last
                // decrement could leave speed slightly negative, and the accelerate branch would
                // push it back up.
                if (speed < 2)
                {
                    speed = 0;
                }
            }
        }
        else if (speed < target_speed)
        {
            speed += Time.deltaTime * 2;
        }



        // For example, speed 80 becomes 16.4 going forward and −16.4 going backward.
        if (trainController.direction == Direction.forward)
        {
            trainController.current_speed = speed * 0.205f;
        }
        else
        {
            trainController.current_speed = -speed * 0.205f;
        }

    }

    /*
        This function used to detect nearby stuff and apply speeds acoordingly
    */
    public void SlowSpeeds()
    {
        // Once approaching, the state becomes inTrackchanger when the controller reports a
        // connecting spline. It stays there until CheckForsignal sets run or stop.
        if (state == AIState.approchingTrackchanger)
        {
            if (trainController.checkIfConnectingSpline())
            {
                state = AIState.inTrackchanger;
            }         
        }
        else if (trainController.is_item_exist[0])
        {
            if (trainController.track_item[0].transform.parent.GetComponent<ConnectingTrack>().switchTracks)
            {
                if (Mathf.Abs(trainController.current_position - trainController.track_item[0].track_position) < 100)
                {
                    state = AIState.approchingTrackchanger;
                }
            }
        }
    }

    /*
        This function is used to detect signal and apply AI run or stop status
    */
    public void CheckForsignal()
    {
        // With a signal in slot 3 but no selected path, the train stops. With a path but no next
        // signal, state is left unchanged. Only the path's own next signal can stop the train, and
        // only while it shows Stop and is within 50 units; every other case sets run.
        if (trainController.is_item_exist[3])
        {
            if (trainController.pathFinder.selected_path != null)
            {
                if (trainController.pathFinder.getNextSignalItem() != null)
                {
                    if (trainController.pathFinder.getNextSignalItem() == trainController.track_item[3])
                    {
                        if (trainController.track_item[3].gameObject.GetComponent<SignalController>().state == SignalState.Stop)
                        {
                            if (Mathf.Abs(trainController.track_item[3].track_position - trainController.current_position) < 50)
                            {
                                state = AIState.stop;
                            }
                            else
                            {
                                state = AIState.run;
                            }
                        }
                        else
                        {
                            state = AIState.run;
                        }
                    }
                    else
                    {
                        state = AIState.run;
                    }
                }
            }
            else
            {
                state = AIState.stop;
            }
        }
    }

    /*
        This function is used to detect if the station is the intended target station and for checkin if the train requires a reroute
    */
    public void CheckForStation()
    {

        // A station counts only if its direction matches the train's and its id is the current
        // target. Within 50 units the train is told to stop, and once the controller's speed falls
        // under 1 the reroute begins.
        if (trainController.is_item_exist[2])
        {
            if (trainController.track_item[2].gameObject.GetComponent<StationController>().direction == trainController.direction)
            {
                if (trainController.track_item[2].gameObject.GetComponent<StationController>().station_id == trainController.target_station)
                {
                    if (Mathf.Abs(trainController.track_item[2].track_position - trainController.current_position) < 50)
                    {
                        state = AIState.stop;
                        if (Mathf.Abs(trainController.current_speed) < 1)
                        {
                            isStation = true;
                            StartCoroutine(ReRoute());
                        }
                    }
                }
            }
        }
    }

    /*
        This function is used to reroute to the next reachable station once the target station is reached
    */
    public IEnumerator ReRoute()
    {

        // The work starts one frame after the stop was detected.
        yield return null;
        GameController.trackManager.unsubscribeAll(trainController);

        trainController.FlushNextTrackItems();
        int targetStationAI = -1;
        TrackItem tempstation = null;
        List<int> fwd_rev_list = new List<int>();
        // Candidate ids alternate outward from the current target, starting on the side the train
        // is heading. With 5 stations and target 3, going forward gives 4, 2, 5, 1 and going
        // backward gives 2, 4, 1, 5. Ids run from 1 to stationIDs.Count, and the target itself is
        // left out.
        if (trainController.direction == Direction.forward)
        {
            bool exit_fwd = false;
            bool exit_bwd = false;
            int temp_fwd = trainController.target_station + 1;
            int temp_bwd = trainController.target_station - 1;
            while (!exit_fwd || !exit_bwd)
            {
                if (temp_fwd <= Game.stationIDs.Count)
                {
                    fwd_rev_list.Add(temp_fwd);
                    temp_fwd++;
                }
                else
                {
                    exit_fwd = true;
                }

                if (temp_bwd > 0)
                {
                    fwd_rev_list.Add(temp_bwd);
                    temp_bwd--;
                }
                else
                {
                    exit_bwd = true;
                }


            }
        }
        else if (trainController.direction == Direction.backward)
        {
            bool exit_fwd = false;
            bool exit_bwd = false;
            int temp_fwd = trainController.target_station - 1;
            int temp_bwd = trainController.target_station + 1;
            while (!exit_fwd || !exit_bwd)
            {
                if (temp_fwd > 0)
                {
                    fwd_rev_list.Add(temp_fwd);
                    temp_fwd--;
                }
                else
                {
                    exit_fwd = true;
                }

                if (temp_bwd <= Game.stationIDs.Count)
                {
                    fwd_rev_list.Add(temp_bwd);
                    temp_bwd++;
                }
                else
                {
                    exit_bwd = true;
                }
            }
        }

        // Candidates are tried in order, with a one-second wait after each miss and four seconds
        // after a full pass. This repeats until trackSet returns a station. With a single station
        // the list is empty, so the coroutine keeps waiting and isStation stays true.
        while (tempstation == null)
        {
            for (int i = 0; i < fwd_rev_list.Count; i++)
            {
                targetStationAI = fwd_rev_list[i];
                tempstation = Game.trackSet.getStation(trainController.target_station, targetStationAI);
                if (tempstation != null)
                {
                    break;
                }
                yield return new WaitForSeconds(1.0f);
            }
            if (tempstation == null)
            {
                
                yield return new WaitForSeconds(4.0f);
            }


        }
        // If the new target lies behind the current heading (a lower id going forward, a higher id
        // going backward), TrainManager's SwappingTrainOnepoint is called before the target
        // changes.
        if (tempstation)
        {
            if (trainController.direction == Direction.forward)
            {
                if (trainController.target_station > targetStationAI)
                {

                    Game.trainManager.GetComponent<TrainManager>().SwappingTrainOnepoint(this.gameObject.GetComponent<TrackItem>());
                }
            }
            else if (trainController.direction == Direction.backward)
            {
                if (trainController.target_station < targetStationAI)
                {
                    Game.trainManager.GetComponent<TrainManager>().SwappingTrainOnepoint(this.gameObject.GetComponent<TrackItem>());
                }
            }

            // current_station keeps the station just served. Clearing isStation lets
            // CheckForStation run again for the new target.
            current_station = trainController.target_station;
            trainController.target_station = targetStationAI;
            isStation = false;
        }
    }

    /*
        This function walks recursively through the items of a train
        and records the initial distance between each pair of connected items
    */
    public TrackItem RetakingAITrainPosition(TrackItem item)
    {
        // The method walks from the given item through connected_items[1], adding the absolute
        // InitialDistance difference between each item and the next. For example, distances 30, 18
        // and 6 add gaps 12 and 12. It returns the last item, or null for an item that is neither
        // Train nor Compartment.
        float offset = 0;

        if (item.trackItemType == TrackItemType.Train)
        {
            if (item.GetComponent<TrainController>().connected_items[1] != null)
            {
                offset = item.gameObject.GetComponent<SplineWalkerDistance>().InitialDistance - item.gameObject.GetComponent<TrainController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
                Realignning_pos.Add(Mathf.Abs(offset));
                item = item.GetComponent<TrainController>().connected_items[1];
                return RetakingAITrainPosition(item);
            }
            else
            {
                return item;
            }
        }
        else if (item.trackItemType == TrackItemType.Compartment)
        {
            if (item.GetComponent<CompartmentController>().connected_items[1] != null)
            {
                offset = item.GetComponent<CompartmentController>().GetComponent<SplineWalkerDistance>().InitialDistance - item.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
                Realignning_pos.Add(Mathf.Abs(offset));
                item = item.GetComponent<CompartmentController>().connected_items[1];
                return RetakingAITrainPosition(item);
            }
            else
            {
                return item;
            }

        }
        return null;
    }

    /*
        This coroutine runs constantly and periodically realigns the train items while the train is not on a connecting spline
    */
    public IEnumerator ReassingLoop()
    {
        // Every 3.1 to 5 seconds (chosen at random), the chain is realigned unless the controller
        // reports a connecting spline. Each follower's distance is set from its leader's as if
        // both were on one spline.
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.1f, 5.0f));
            if (!trainController.checkIfConnectingSpline())
            {
                ReassigningPosition(this.gameObject.GetComponent<TrackItem>());
            }

            yield return null;
            yield return null;

        }
    }
    /// <summary>
    /// Static, so it is shared by every AITrainManager. It counts the gaps already used by the walk
    /// in progress.
    /// </summary>
    public static int realign_index = 0;
    /*
        This function is called to make curve trains to follow the curves otherwise the train items pulls each other after detecting a curvy spline
    */
    public TrackItem ReassigningPosition(TrackItem _item)
    {
        // A previous walk that completed leaves realign_index at the count; it is reset here before
        // the next walk.
        if (realign_index == Realignning_pos.Count)
        {
            realign_index = 0;
        }

        // Followers sit behind the leader. With the leader at 500 and a gap of 12, the next item
        // goes to 488 going forward and 512 going backward.
        int dir = 0;
        if (trainController.direction == Direction.forward)
        {
            dir = 1;
        }
        if (trainController.direction == Direction.backward)
        {
            dir = -1;
        }

        if (_item.trackItemType == TrackItemType.Train)
        {
            // Each step puts the next item at the leader's distance minus the recorded gap and
            // copies that into its CompartmentController.current_position. The walk ends with null
            // once all gaps are used, or returns the last item if the chain ends first.
            if (realign_index < Realignning_pos.Count)
            {
                if (_item.GetComponent<TrainController>().connected_items[1] != null)
                {
                    _item.GetComponent<TrainController>().connected_items[1].gameObject.GetComponent<SplineWalkerDistance>().Distance = _item.GetComponent<SplineWalkerDistance>().Distance - Realignning_pos[realign_index] * dir;
                    _item.GetComponent<TrainController>().connected_items[1].gameObject.GetComponent<CompartmentController>().current_position = _item.GetComponent<TrainController>().connected_items[1].gameObject.GetComponent<SplineWalkerDistance>().Distance;
                    _item = _item.GetComponent<TrainController>().connected_items[1];
                    realign_index++;
                    return ReassigningPosition(_item);

                }
                else
                {
                    return _item;
                }
            }
        }
        else if (_item.trackItemType == TrackItemType.Compartment)
        {
            if (realign_index < Realignning_pos.Count)
            {
                if (_item.GetComponent<CompartmentController>().connected_items[1] != null)
                {
                    _item.GetComponent<CompartmentController>().connected_items[1].gameObject.GetComponent<SplineWalkerDistance>().Distance = _item.GetComponent<SplineWalkerDistance>().Distance - Realignning_pos[realign_index] * dir;
                    _item.GetComponent<CompartmentController>().connected_items[1].gameObject.GetComponent<CompartmentController>().current_position = _item.GetComponent<CompartmentController>().connected_items[1].gameObject.GetComponent<SplineWalkerDistance>().Distance;
                    _item = _item.GetComponent<CompartmentController>().connected_items[1];
                    realign_index++;
                    return ReassigningPosition(_item);
                }
                else
                {
                    return _item;
                }

            }
        }
        return null;
    }

    public void soundActiveFunc(bool _active){
        // Nothing changes without a sound manager, soundActive included. Otherwise only a real
        // change acts: enabling shows the sound object and schedules a horn five seconds later,
        // and disabling hides it.
        if(soundManager!=null){

            if(soundActive!=_active){

                if(_active){
                    soundManager.gameObject.SetActive(true);
                    StartCoroutine(soundHornCoroutine());
                }else{
                    soundManager.gameObject.SetActive(false);
                }

                soundActive = _active;
            }


        }
    }

    public void soundHorn(){
        // A horn scheduled before sound was turned off stays silent.
        if(soundActive){
            soundManager.soundHorn(ai_train_id);
        }
    }

    IEnumerator soundHornCoroutine(){

        yield return new WaitForSeconds(5);
        soundHorn();

        yield return null;
    }

}
