/*
 * Moves one car of a train along a curvy spline through its SplineWalkerDistance, with cars
 * chained through connected_items[1]. init, swapDirection, flushValues, checkIfConnectingSpline
 * and fastInterpolation each recurse down that chain. MyUpdate reads the position, handles a
 * pending track item once it has been passed, scans for the next one ahead, and then moves the
 * car. When the car passes a switch that is set, changeTrack moves it onto the connecting spline.
 * Drive then detects the far end, and changedTrack places the car on the destination track,
 * carrying the overshoot across.
 */
using System;
using UnityEngine;

public class CompartmentController : MonoBehaviour
{
    public TrainController trainController;
    /// <summary>
    /// Index 1 is the next car back, and a null there ends every recursive walk. Index 0 isn't read
    /// here.
    /// </summary>
    public TrackItem[] connected_items = new TrackItem[2];

    public SplineWalkerDistance mysplinewalkerdistance;
    public CurvySpline current_track;
    public Direction direction;
    public float current_speed;
    public bool is_connecting_spline = false;
    /// <summary>
    /// Direction of travel along the connecting spline. Drive uses it to decide which end finishes
    /// the crossing.
    /// </summary>
    public Direction connecting_spline_direction;
    public ConnectingTrack connectingTrack;
    public TrackItem nextTrackItem;
    public bool isTrackItemExists = false;
    public float current_position;
    /// <summary>
    /// Overshoot past the end of the connecting spline, carried onto the destination track. For
    /// example, position 10.3 on a spline of length 10 gives 0.3.
    /// </summary>
    private float track_change_offset = 0;
	// Use this for initialization
	void Start ()
    {
        mysplinewalkerdistance = this.GetComponent<SplineWalkerDistance>();
        current_track = (CurvySpline)mysplinewalkerdistance.Spline;
    }

    public void init(TrainController train)
    {
        // The same TrainController is passed down the whole chain.
        trainController = train;
        if (connected_items[1] != null)
        {
            connected_items[1].GetComponent<CompartmentController>().init(train);
        }
    }
	
    /// <summary>
    /// When isActive is false, the car moves by diff. Its sign is ignored and the direction
    /// decides, using the connecting spline's direction while the car is on one.
    /// </summary>
    public void MyUpdate(bool isActive = true, float diff = 0)
    {
        try
        {
            current_position = mysplinewalkerdistance.Distance;
            if (trainController.isLog)
            {
                Debug.Log("isActive:" + isActive + "   diff:" + diff + "   isConSpline:" + is_connecting_spline + "  isitemexist:" + isTrackItemExists);
            }
            if (isTrackItemExists)
            {
                // Only acts when the pending item lies on the car's current track.
                if(nextTrackItem.connected_track==current_track){
                    reactToTrackChanger();
                }
            }

            // The scan runs after the reaction, so a passed item is replaced by the next one ahead
            // within the same frame.
            detectNextTrackItems();
            if (isActive)
            {
                mysplinewalkerdistance.doUpdate();
            }
            else
            {
                if (is_connecting_spline)
                {
                    if (connecting_spline_direction == Direction.forward)
                    {
                        current_position = current_position + Mathf.Abs(diff);
                    }
                    else
                    {
                        current_position = current_position - Mathf.Abs(diff);
                    }
                }
                else
                {
                    if (direction == Direction.forward)
                    {
                        current_position = current_position + Mathf.Abs(diff);
                    }
                    else
                    {
                        current_position = current_position - Mathf.Abs(diff);
                    }
                }

                mysplinewalkerdistance.Distance = current_position;
            }

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void reactToTrackChanger()
    {
        bool isTrackPosPassed = false;

        if (direction == Direction.forward)
        {
            // Passed means strictly beyond the item's position in the direction of travel.
            isTrackPosPassed = current_position > nextTrackItem.track_position;
        }
        else
        {
            isTrackPosPassed = current_position < nextTrackItem.track_position;
        }

        if (isTrackPosPassed)
        {

            // The car's own record is updated and added again, so the track manager sees its new
            // position.
            GetComponent<TrackItem>().track_position = current_position;
            GameController.trackManager.removeTrackItem(GetComponent<TrackItem>());
            GameController.trackManager.AddTrackItem(GetComponent<TrackItem>());


            switch (nextTrackItem.trackItemType)
            {
                case TrackItemType.trackchange:
                    changeTrack(nextTrackItem);                    
                    // Only the last car of a train that isn't reversed reports the crossing, so it
                    // is reported once the whole train is past.
                    if(!trainController.isReverse && connected_items[1] == null){
                        trainController.pathFinder.track_item_crossed(nextTrackItem, trainController.GetComponent<TrackItem>());
                    }
                    break;
                case TrackItemType.speedlimit:
                    break;
                case TrackItemType.station:
                    break;
                case TrackItemType.Signal:
                    break;
            }
            isTrackItemExists = false;


        }

    }

    /// <summary>
    /// Sets the walker's signed speed from the size of the given speed. On a connecting spline it
    /// also checks whether the car has reached the far end.
    /// </summary>
    public void Drive(float _current_speed)
    {
        try
        {
            current_position = mysplinewalkerdistance.Distance;
            if (is_connecting_spline)
            {
                if (connecting_spline_direction == Direction.forward)
                {
                    current_speed = Mathf.Abs(_current_speed);

                    // Both sides are floored to two decimals. A length of 10.004 and a position of
                    // 10.001 both floor to 10.00 and count as arrived, giving an offset of −0.003.
                    if ((Mathf.Floor(current_position * 100)) / 100 >= (Mathf.Floor(current_track.Length * 100)) / 100)
                    {
                        track_change_offset = current_position - current_track.Length;
                        changedTrack(Direction.forward);
                    }
                }
                else
                {
                    current_speed = -Mathf.Abs(_current_speed);

                    if ((Mathf.Floor(current_position * 100)) / 100 <= 0)
                    {
                        track_change_offset = -current_position;
                        changedTrack(Direction.backward);
                    }
                }
            }
            // This also runs right after changedTrack clears is_connecting_spline, so the sign
            // then comes from the possibly swapped direction.
            if (!is_connecting_spline)
            {
                if (direction == Direction.forward)
                {
                    current_speed = Mathf.Abs(_current_speed);
                }
                else
                {
                    current_speed = -Mathf.Abs(_current_speed);
                }
            }

            mysplinewalkerdistance.Speed = current_speed;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void changedTrack(Direction _d)
    {

        int temp_index = 0;
        // Exit index 1 is used when travelling forward along the connecting spline and 0 when
        // travelling backward.
        if (_d == Direction.forward)
        {
            temp_index = 1;
        }

        current_track = connectingTrack.connectedTrackItems[temp_index].connected_track;

        mysplinewalkerdistance.Spline = connectingTrack.connectedTrackItems[temp_index].connected_track;

        // The car flips before the offset is applied, so the offset is added or subtracted
        // according to the new direction. The flip also negates current_speed.
        if (connectingTrack.isSwappedDirection)
        {
            changeDirection(true);
        }
        if (direction == Direction.forward)
        {
            mysplinewalkerdistance.Distance = connectingTrack.connectedTrackItems[temp_index].track_position + track_change_offset;
        }
        else
        {
            mysplinewalkerdistance.Distance = connectingTrack.connectedTrackItems[temp_index].track_position - track_change_offset;
        }



        current_position = mysplinewalkerdistance.Distance;
        GetComponent<TrackItem>().connected_track = current_track;
        GetComponent<TrackItem>().track_position = current_position;

        // Added back after changeTrack removed it on entering the connecting spline.
        GameController.trackManager.AddTrackItem(GetComponent<TrackItem>());

        is_connecting_spline = false;

        // Only the last car in the chain reports the exit to the path finder.
        if(connected_items[1] == null){
            trainController.pathFinder.track_item_crossed(connectingTrack.connectedTrackItems[temp_index], trainController.GetComponent<TrackItem>());
        }
        
        nextTrackItem = null;
        isTrackItemExists = false;
        connectingTrack = null;

    }

    public void changeTrack(TrackItem _ti)
    {
        int _index;
        // An item named CP000 enters at the start of the connecting spline and travels forward
        // along it. Any other name enters at the end and travels backward.
        if (_ti.gameObject.name == "CP000")
        {
            _index = 0;
        }
        else
        {
            _index = 1;
        }
        connectingTrack = _ti.transform.parent.GetComponent<ConnectingTrack>();

        // The car only switches when its direction matches what this entry accepts and either
        // switchTracks or force_change for this entry is set. Otherwise it stays on its track and
        // only the pending item is cleared.
        if (direction == connectingTrack.directionCompatible[_index])
        {

            if (connectingTrack.switchTracks || connectingTrack.force_change[_index])
            {
                is_connecting_spline = true;
                current_track = _ti.transform.parent.GetComponent<ConnectingTrack>().spline;
                mysplinewalkerdistance.Spline = current_track;
                GameController.trackManager.removeTrackItem(GetComponent<TrackItem>());

                if (_ti.gameObject.name == "CP000")
                {
                    connecting_spline_direction = Direction.forward;
                    // The starting distance is how far the car has already passed the changer
                    // point. For example, position 205.4 with the item at 205.0 gives 0.4. A gap
                    // under 0.01 is raised to 0.01, or set to Length − 0.01 when entering from the
                    // other end.
                    mysplinewalkerdistance.Distance = Mathf.Abs(current_position - nextTrackItem.track_position);

                    if (Mathf.Abs(current_position - nextTrackItem.track_position) < 0.01f)
                    {
                        mysplinewalkerdistance.Distance = 0.01f;
                    }

                }
                else
                {
                    connecting_spline_direction = Direction.backward;
                    mysplinewalkerdistance.Distance = current_track.Length - Mathf.Abs(current_position - nextTrackItem.track_position);

                    if (Mathf.Abs(current_position - nextTrackItem.track_position) < 0.01f)
                    {
                        mysplinewalkerdistance.Distance = current_track.Length - 0.01f;
                    }
                }

                current_position = mysplinewalkerdistance.Distance;
                // Drive runs at once so the walker's speed sign follows the connecting spline's
                // direction.
                Drive(current_speed);

            }


        }


        isTrackItemExists = false;
        
      

    }

    public void changeDirection(bool isDynamic = false)
    {
        if (direction == Direction.forward)
        {
            direction = Direction.backward;
        }
        else
        {
            direction = Direction.forward;
        }

        // isDynamic also negates current_speed for a flip made while moving.
        if (isDynamic)
        {
            current_speed = -current_speed;
        }
    }

    /// <summary>
    /// Finds the car's current spline in the track manager and keeps the nearest non-train item
    /// strictly ahead. An item already pending is replaced only by a nearer one.
    /// </summary>
    public void detectNextTrackItems()
    {
        for (int i = 0; i < GameController.trackManager.tracks.Count; i++)
        {
            if (current_track == GameController.trackManager.tracks[i].track)
            {

                for (int j = 0; j < GameController.trackManager.tracks[i].track_items.Count; j++)
                {

                    bool isNextTrackItem = false;

                    if (direction == Direction.forward)
                    {
                        isNextTrackItem = current_position < GameController.trackManager.tracks[i].track_items[j].track_position;
                    }
                    else
                    {
                        isNextTrackItem = current_position > GameController.trackManager.tracks[i].track_items[j].track_position;
                    }


                    if (isNextTrackItem)
                    {
                        if (GameController.trackManager.tracks[i].track_items[j].trackItemType != TrackItemType.Train && GameController.trackManager.tracks[i].track_items[j].trackItemType != TrackItemType.Compartment)
                        {

                            if (isTrackItemExists)
                            {

                                if (direction == Direction.forward)
                                {
                                    if (GameController.trackManager.tracks[i].track_items[j].track_position < nextTrackItem.track_position)
                                    {
                                        nextTrackItem = GameController.trackManager.tracks[i].track_items[j];
                                    }


                                }
                                else
                                {

                                    if (GameController.trackManager.tracks[i].track_items[j].track_position > nextTrackItem.track_position)
                                    {
                                        nextTrackItem = GameController.trackManager.tracks[i].track_items[j];
                                    }

                                }


                            }
                            else
                            {
                                nextTrackItem = GameController.trackManager.tracks[i].track_items[j];
                                isTrackItemExists = true;
                            }



                        }
                    }



                }



            }
        }

    }

    /// <summary>
    /// Flips direction down the whole chain and clears each car's pending item.
    /// </summary>
    public void swapDirection()
    {
        if (direction == Direction.forward)
        {
            direction = Direction.backward;
        }
        else
        {
            direction = Direction.forward;
        }

        if (connected_items[1] != null)
        {
            connected_items[1].GetComponent<CompartmentController>().swapDirection();
        }

        isTrackItemExists = false;
        nextTrackItem = null;

    }

    public void flushValues()
    {
        nextTrackItem = null;
        isTrackItemExists = false;
        if (connected_items[1] != null)
        {
            connected_items[1].GetComponent<CompartmentController>().flushValues();
        }
    }

    /// <summary>
    /// True if this car or any car behind it is on a connecting spline.
    /// </summary>
    public bool checkIfConnectingSpline()
    {
        if (is_connecting_spline)
        {
            return true;
        }
        else
        {
            if (connected_items[1] != null)
            {
                return connected_items[1].GetComponent<CompartmentController>().checkIfConnectingSpline();
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the walker's FastInterpolation flag on every car from this one to the tail.
    /// </summary>
    public void fastInterpolation(bool _switch)
    {
        mysplinewalkerdistance.FastInterpolation = _switch;

        if (connected_items[1] != null)
        {
            connected_items[1].GetComponent<CompartmentController>().fastInterpolation(_switch);
        }
    }
}
