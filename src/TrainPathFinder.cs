/*
 * Plans a train's route as an ordered list of track items that ends at its target station,
 * reserves the items on it, and sets the signal colours along it. A timer coroutine either
 * searches for a route or refreshes the current one. In a search, findAllPaths walks the track
 * graph with forking coroutines into candidate paths; shortListPaths grades each candidate by the
 * reservations and trains it meets; selectPath picks one; and getPermissionForPath subscribes the
 * train to its items. As the train passes items, track_item_crossed releases them and trims them
 * from the route, while refreshPath colours the signals ahead according to whatever blocks the
 * route. The getters at the end read selected_path to give the nearest signal, speed limit, track
 * change or station, and the spline distance to it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Expects a TrainController and a TrackItem on the same GameObject; both are fetched with
/// GetComponent rather than assigned.
/// </summary>
public class TrainPathFinder : MonoBehaviour
{
    public bool isTempTarget;
    public int temp_target;
    /// <summary>
    /// Candidate routes collected by the search. Each begins with this train's own TrackItem, and
    /// after shortListPaths runs, its order matches path_info index by index.
    /// </summary>
    public List<PathType> paths = new List<PathType>();
    /// <summary>
    /// Holds the name of the last other train that refreshPath found standing on the route.
    /// </summary>
    public string reason = string.Empty;
    /// <summary>
    /// Grading of each candidate, rebuilt by shortListPaths so that entry i describes paths[i].
    /// </summary>
    public List<PathInfo> path_info = new List<PathInfo>();
    public TrainController trainController;
    /// <summary>
    /// refreshTimer sets this to recently_refreshed on each pass and lowers it to not_refreshed
    /// after its sleep; being public, it can also be set from other classes to wake the loop.
    /// </summary>
    public RefreshState refreshState;
    /// <summary>
    /// The route in use, or null while none is chosen. Its path and directions lists are kept the
    /// same length and index-aligned, and every removal touches both.
    /// </summary>
    public PathType selected_path;
    public PathFinderState train_state;
    /// <summary>
    /// The train this one is waiting on. refreshPath and shortListPaths set it to the first
    /// subscriber of the blocking item, and it is cleared when the route is found free.
    /// </summary>
    public TrainController dependantTrain;
    /// <summary>
    /// Count of search walks still running. findAllPaths sets it to 1 for the root walk, each fork
    /// adds one, and each finished walk subtracts one, so zero means the search is complete.
    /// </summary>
    int pathFinder_threads;
    /// <summary>
    /// True once a search has filled paths. While it stays true, findAllPaths reuses the cached
    /// candidates and only regrades them. It is cleared when a route is taken and whenever an item
    /// is crossed.
    /// </summary>
    public bool isPossibilitiesFound;
    /// <summary>
    /// Guards findAllPaths against starting again while a search or selection is running.
    /// </summary>
    public bool isFindingPath;
    /// <summary>
    /// Set by findAllPaths before grading and cleared by shortListPaths when grading ends.
    /// </summary>
    bool shortListingPath;
    /// <summary>
    /// Handle of the most recently started walk, stopped when the search ends or an item is
    /// crossed. Only the latest one is held, so earlier walks are not stopped through it.
    /// </summary>
    Coroutine pathFinderCoroutine;
    /// <summary>
    /// Handle of the running findAllPaths, kept so track_item_crossed can stop it.
    /// </summary>
    Coroutine findAllPathsCoroutine;
    /// <summary>
    /// Waits one frame and then until Game.isInitialised, so the refresh loop cannot search before
    /// the game is set up. Starting as recently_refreshed makes the loop's first pass skip its
    /// work.
    /// </summary>
    IEnumerator Start()
    {
        this.refreshState = RefreshState.recently_refreshed;
        this.train_state = PathFinderState.no_path;
        this.trainController = base.gameObject.GetComponent<TrainController>();
        yield return null;
        while (!Game.isInitialised)
        {
            yield return null;
        }
        StartCoroutine(refreshTimer());
    }

    /// <summary>
    /// Scheduling loop. A pass acts only when the state is not recently_refreshed: it refreshes an
    /// existing route or starts a new search, marks the state, and sleeps 4 seconds. Without a
    /// route it then polls every 2 seconds and stays in that loop until a route appears or
    /// refreshState is changed elsewhere. With a route it waits a random 1.1 to 2.2 seconds before
    /// the next pass, so passes of different trains drift apart in time.
    /// </summary>
    IEnumerator refreshTimer()
    {
        while (true)
        {


            if (this.refreshState != RefreshState.recently_refreshed)
            {
                if (this.selected_path != null)
                {
                    refreshPath();
                }
                else
                {
                    findAllPathsCoroutine = StartCoroutine(findAllPaths());
                }
            }
            refreshState = RefreshState.recently_refreshed;
            yield return new WaitForSeconds(4f);


            // Lowers the state to not_refreshed only if nothing marked it again during the sleep.
            if (this.refreshState == RefreshState.recently_refreshed)
            {
                this.refreshState = RefreshState.not_refreshed;
            }

            while (this.refreshState == RefreshState.not_refreshed)
            {
                if (this.selected_path == null)
                {
                    yield return new WaitForSeconds(2f);
                }
                else
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(1.1f, 2.2f));
                    break;

                }

            }




            yield return null;
        }
    }

    /// <summary>
    /// Raised by findAllPaths after a route has been selected, subscribed and refreshed.
    /// </summary>
    public event FindPathDelegate pathFoundEvent;
    public delegate void FindPathDelegate();

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F))
        {
            for (int i = 0; i < paths.Count; i++)
            {
                for (int j = 0; j < paths[i].path.Count; j++)
                {
                }
            }
        }
    }
    /// <summary>
    /// To find all paths where signals are first, designed to acvhieve better pathing descisions
    /// </summary>
    public IEnumerator findAllPaths()
    {
        if (!trainController.isReverse && !isFindingPath && this.selected_path == null && !shortListingPath)
        {
            this.isFindingPath = true;
            yield return null;

            // The yield above lets other code select a route during that frame; if that happened,
            // the train's subscriptions are dropped through the track manager.
            if (this.selected_path != null)
            {
                GameController.trackManager.unsubscribeAll(trainController);
            }
            // The target id comes from the TrainController and is matched against
            // StationController.station_id by the walks.
            int destination_id = trainController.target_station;
            TrackItem _Train = base.GetComponent<TrackItem>();

            if (!this.isPossibilitiesFound)
            {
                // paths is emptied only here, just before a new walk; the walks append to it.
                paths.Clear();
                pathFinderCoroutine = null;
                this.isFindingPath = true;
                this.pathFinder_threads = 1;
                StartCoroutine(FindPathInLoop(destination_id, new PathType(), _Train, base.GetComponent<TrainController>().direction));

                while (this.pathFinder_threads > 0)
                {
                    yield return null;
                }
                // Stops the latest walk handle once the counter reports that every walk is done.
                if (pathFinderCoroutine != null)
                {
                    StopCoroutine(pathFinderCoroutine);
                }
                this.isFindingPath = false;
                if (trainController.isLog)
                    Debug.Log("path finding done");
                // Set even when no path was found, so an empty list is graded next.
                this.isPossibilitiesFound = true;
            }
            yield return null;
            if (this.isPossibilitiesFound)
            {
                shortListingPath = true;
                // shortListPaths clears shortListingPath before its only yield, and StartCoroutine
                // runs a coroutine up to its first yield at once, so the wait below normally ends
                // immediately.
                StartCoroutine(shortListPaths());
                while (shortListingPath)
                {
                    yield return null;
                }
                // Null when no candidate is acceptable. The cached candidates are then kept, so
                // the next call regrades them without walking the track again.
                this.selected_path = selectPath();


            }
            if (this.isPossibilitiesFound)
            {
                if (this.selected_path != null)
                {
                    // Clearing the flag makes the next search walk the track anew.
                    this.isPossibilitiesFound = false;
                    // Index 0 is the train's own TrackItem, where every walk starts. It is removed
                    // from both path and directions so the two lists stay aligned and the route
                    // begins at the first item ahead.
                    this.selected_path.path.RemoveAt(0);
                    this.selected_path.path.TrimExcess();
                    this.selected_path.directions.RemoveAt(0);
                    this.selected_path.directions.TrimExcess();
                    this.selected_path.removeTrains();
                    // When the first item ahead is a station, it is compared with the
                    // TrainController's track_item[2] entry. A mismatch or a missing entry is only
                    // reported through LogException, and the route is kept.
                    if (this.selected_path.path[0].trackItemType == TrackItemType.station)
                    {
                        if (trainController.is_item_exist[2])
                        {
                            if (trainController.track_item[2] == this.selected_path.path[0])
                            {
                            }
                            else
                            {
                                Debug.LogException(new Exception("train" + this.name + "station not the same " + this.selected_path.path[0].name));
                            }
                        }
                        else
                        {
                            Debug.LogException(new Exception("train" + this.name + "station not found " + this.selected_path.path[0].name));
                        }
                    }
                    for (int i = 0; i < this.selected_path.path.Count; i++)
                    {
                    }
                    // Subscribes before refreshing, because refreshPath treats an item whose first
                    // subscriber is another train as a blocker.
                    this.getPermissionForPath(this.selected_path);
                    yield return null;
                    try
                    {
                        // Exceptions from refreshPath are logged, so the train still enters the
                        // running state and the event is still raised.
                        this.refreshPath();
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.StackTrace);
                    }
                    // Set after the first refresh, so it replaces any train_stop that refreshPath
                    // set.
                    this.train_state = PathFinderState.running;
                    if ((this.selected_path != null) && (this.pathFoundEvent != null))
                    {
                        this.pathFoundEvent();
                    }
                }
                else
                {
                    // With no route, the signal in the TrainController's track_item[3] entry is
                    // set to red if that entry exists.
                    setNextSignalToRed();
                }
            }
            this.isFindingPath = false;
            yield return null;
        }
    }

    /// <summary>
    /// Subscribes the train to required TrackItems
    /// </summary>
    /// <param name="current_path">PathType that need to be subscribed</param>
    public void getPermissionForPath(PathType current_path)
    {
        // This flag never changes here, so every signal on the route is set to red as it is
        // subscribed; refreshPath recolours them afterwards.
        bool setSignalRed = true;
        for (int i = 0; i < current_path.path.Count; i++)
        {
            switch (current_path.path[i].trackItemType)
            {
                case TrackItemType.trackchange:
                    // A track change is subscribed together with the item that follows it on the
                    // route, or with null when it is last. track_item_crossed releases it with the
                    // same pairing through getNextItem.
                    if ((i + 1) < current_path.path.Count)
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), current_path.path[i + 1]);
                    }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }

                    break;
                case TrackItemType.speedlimit:

                    break;
                case TrackItemType.station:


                    // Stations and signals are subscribed with no paired item, whatever their
                    // current subscriber count.
                    if (current_path.path[i].getSubscribedNumber() == 0)
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }
                    break;
                case TrackItemType.Signal:
                    if (setSignalRed)
                    {
                        current_path.path[i].GetComponent<SignalController>().changeSignalState(SignalState.Red);
                    }
                    if (current_path.path[i].getSubscribedNumber() == 0)
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }
                    else
                    {
                        current_path.path[i].subscribe(this.GetComponent<TrackItem>(), null);
                    }
                    break;
                case TrackItemType.Train:
                    break;

            }
        }
    }

    /// <summary>
    /// Signature of the crossing events; the argument is the crossed item.
    /// </summary>
    public delegate void TrackItemCrossed(TrackItem _item);
    /// <summary>
    /// Raised for every crossed item, whether or not it is on the route.
    /// </summary>
    public event TrackItemCrossed trackItemCrossed;
    /// <summary>
    /// Raised only when the crossed item is on the selected route, before it is removed from it.
    /// </summary>
    public event TrackItemCrossed trackItemCrossedInPath;
    /// <summary>
    /// handles work to be done after a train crosses a track item
    /// </summary>
    /// <param name="item">Track item</param>
    public void track_item_crossed(TrackItem item, TrackItem _train)
    {
        this.isPossibilitiesFound = false;
        // Stops the running search, which was begun from where the train stood before.
        if (this.findAllPathsCoroutine != null)
        {
            StopCoroutine(findAllPathsCoroutine);
        }
        if (this.isFindingPath)
        {
            if (this.pathFinderCoroutine != null)
            {
                StopCoroutine(pathFinderCoroutine);
            }
            this.isFindingPath = false;
        }
        if (this.selected_path != null)
        {
            // Uses reference equality, and the item need not be at the head of the route.
            if (this.selected_path.path.Count > 0 && this.selected_path.path.Exists(element => (element == item)))
            {
                if (trackItemCrossedInPath != null)
                    trackItemCrossedInPath(item);
                if (item.trackItemType == TrackItemType.trackchange)
                {

                    if (trainController.isLog)
                        Debug.Log("try unsubscribing track change" + item.name + " index:" + this.selected_path.path.IndexOf(item) + "  item at index:" + selected_path.path[selected_path.path.IndexOf(item)].name);
                    if (getNextItem(item) != null)
                    {
                        // Released with the same next item it was subscribed with, matching the
                        // pairing made in getPermissionForPath.
                        item.removeSubscription(_train, getNextItem(item));
                    }
                    else
                    {
                        item.removeSubscription(_train, null);
                    }
                }
                else
                {
                    // Consistency checks: the crossing train should be the item's first
                    // subscriber, and the item should be the head of the route unless the head is
                    // a track change. Violations are only logged through LogException, and the
                    // release still goes ahead.
                    if ((item.getSubscribedNumber() > 0) && (item.getSubscribedItem(0) != _train))
                    {
                        Debug.LogException(new Exception("train" + _train.name + "not the first to subscribe, yet crossed first"));

                    }
                    if ((this.selected_path.path[0] != item) && (this.selected_path.path[0].trackItemType != TrackItemType.trackchange))
                    {
                        Debug.LogException(new Exception("train" + _train.name + "not the first item in the list: " + this.selected_path.path[0].name));
                    }
                    item.removeSubscription(_train, null);
                }
                // The directions entry must be removed first, because IndexOf needs the item to
                // still be in path. After path.Remove, IndexOf would return -1 and RemoveAt would
                // throw. Example: on route [S1, T1, G1], crossing T1 removes directions[1] and
                // then T1.
                this.selected_path.directions.RemoveAt(this.selected_path.path.IndexOf(item));
                this.selected_path.path.Remove(item);

                this.selected_path.path.TrimExcess();
                this.selected_path.directions.TrimExcess();
                GameController.trackManager.refreshAllTrains();
            }
        }
        if (this.trackItemCrossed != null)
            ItemCrossedEvent(item);
    }
    public void ItemCrossedEvent(TrackItem _item)
    {
        if (trackItemCrossed != null)
            trackItemCrossed(_item);
    }
    /// <summary>
    /// Sets the isCrossed value to true
    /// </summary>
    /// <param name="_item">Track Item</param>
    public void itemCrossed(TrackItem _item)
    {
        if (this.selected_path != null)
        {
            for (int i = 0; i < selected_path.path.Count; i++)
            {
                if (this.selected_path.path[i] == _item)
                {
                    this.selected_path.directions[i].isCrossed = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns the item after the first occurrence of from on the route, or null when from is last
    /// or absent. Example: on route [A, B, C] it gives C for B and null for C.
    /// </summary>
    private TrackItem getNextItem(TrackItem from)
    {
        bool isFromFound = false;
        if (this.selected_path.path != null)
        {
            for (int i = 0; i < selected_path.path.Count; i++)
            {
                if (isFromFound)
                {
                    return this.selected_path.path[i];
                }
                else
                    if (this.selected_path.path[i] == from)
                {
                    isFromFound = true;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Walks the route from the front, collecting signals until it meets the first blocker. A
    /// blocker is another train's item next to a route item in the travel direction, a signal or
    /// station whose first subscriber is another train, or a track change held by another train. If
    /// the walk reaches the last item unblocked, every signal turns green. Otherwise the collected
    /// signals get a green, yellow, red sequence ending just before the blocker.
    /// </summary>
    public void refreshPath()
    {
        List<SignalController> signals = new List<SignalController>();
        bool isAllFree = false;
        if (trainController.isLog)
            Debug.Log("Refresh Called");
        setNextSignalToRed();
        if (this.selected_path != null)
        {
            // The first signal on the route is set to red before the walk; the colouring below
            // overrides it if that signal gets collected.
            setNextSignalToRed(true);
            for (int i = 0; i < selected_path.path.Count; i++)
            {

                // adjacent_track_items is indexed by the direction value, so this reads the
                // neighbour on the side the route travels.
                if (this.selected_path.path[i].adjacent_track_items[(int)this.selected_path.directions[i].direction] != null)
                {
                    if ((this.selected_path.path[i].adjacent_track_items[(int)this.selected_path.directions[i].direction].trackItemType == TrackItemType.Train) ||
                        (this.selected_path.path[i].adjacent_track_items[(int)this.selected_path.directions[i].direction].trackItemType == TrackItemType.Compartment))
                    {


                        TrainController _train_controller = this.selected_path.path[i].adjacent_track_items[(int)this.selected_path.directions[i].direction].getTrainController();
                        // Records the name of the neighbour's train even when it turns out to be
                        // this train.
                        this.reason = _train_controller.name;
                        // A Train or Compartment item that belongs to this train is not a blocker.
                        if (_train_controller.gameObject != this.gameObject)
                        {

                            // Whatever these checks find, the walk stops at this train below.
                            if (_train_controller.direction == this.selected_path.directions[i].direction)
                            {
                                if (_train_controller.pathFinder.selected_path != null)
                                {
                                    if (this.checkIfSubscribedBefore(this.GetComponent<TrackItem>(), _train_controller.GetComponent<TrackItem>(), _train_controller.pathFinder.getFirstSubscribedItem()))
                                    {
                                        if ((_train_controller.pathFinder.train_state == PathFinderState.subscription_stop) ||
                                            (_train_controller.pathFinder.train_state == PathFinderState.track_change_stop))
                                        {
                                            Debug.Log(_train_controller.name + " is in front, so" + trainController.name + " unsubscribed the path");
                                            if (!trainController.checkIfConnectingSpline())
                                            {
                                            }
                                        }
                                        else
                                        {
                                            Debug.Log(this.name + "- Refresh : tried to clear path while running");
                                        }
                                    }
                                }
                                else
                                {
                                    if ((_train_controller.pathFinder.train_state == PathFinderState.subscription_stop) ||
                                        (_train_controller.pathFinder.train_state == PathFinderState.track_change_stop))
                                    {
                                        if (!trainController.checkIfConnectingSpline())
                                        {
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log(this.name + "-Refresh : tried to clear path while running");
                                    }
                                }

                            }

                            // With zero to two collected signals the state becomes train_stop;
                            // with more, the state is left as it is.
                            if (signals.Count <= 2)
                            {
                                this.train_state = PathFinderState.train_stop;
                            }
                            // The walk stops at the first other train, and later items are not
                            // examined.
                            this.dependantTrain = _train_controller;
                            break;
                        }
                    }
                }

                if ((this.selected_path.path[i].trackItemType == TrackItemType.Signal) ||
                    (this.selected_path.path[i].trackItemType == TrackItemType.station))
                {

                    // A signal or station reserved first by another train blocks the route. The
                    // check runs before collection, so a blocking signal is not itself in the
                    // list.
                    if ((this.selected_path.path[i].getSubscribedNumber() > 0) &&
                        (this.selected_path.path[i].getSubscribedItem(0) != this.GetComponent<TrackItem>()))
                    {
                        if (trainController.isLog)
                            Debug.Log(trainController.name + "- Refresh: Signal/Station Wait" + this.selected_path.path[i].name);

                        this.dependantTrain = this.selected_path.path[i].getSubscribedItem(0).getTrainController();
                        break;
                    }
                    if (this.selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {

                        signals.Add(this.selected_path.path[i].GetComponent<SignalController>());
                    }

                }

                else if (this.selected_path.path[i].trackItemType == TrackItemType.trackchange)
                {
                    // A track change held first by another train blocks the route unless
                    // ConnectingTrack.compareWithFirstElement accepts this train for it.
                    if (this.selected_path.path[i].getSubscribedNumber() > 0)
                    {
                        if ((this.selected_path.path[i].getSubscribedItem(0) != this.GetComponent<TrackItem>()) &&
                            !this.selected_path.path[i].transform.parent.GetComponent<ConnectingTrack>().compareWithFirstElement(this.GetComponent<TrackItem>(), this.selected_path.path[i]))
                        {
                            if (trainController.isLog)
                                Debug.Log(trainController.name + "- Refresh: Track Changer Wait" + selected_path.path[i].transform.parent.name);
                            this.dependantTrain = this.selected_path.path[i].getSubscribedItem(0).getTrainController();
                            break;
                        }
                    }

                }
                // Reached only when nothing stopped the loop up to the last item, so every signal
                // on the route has been collected.
                if (i == this.selected_path.path.Count - 1)
                {
                    if (trainController.isLog)
                        Debug.Log(trainController.name + "- Refresh: Full Free/all green");
                    for (int j = 0; j < signals.Count; j++)
                    {
                        signals[j].changeSignalState(SignalState.Green, this.name + ":" + signals[j].name);
                    }
                    this.dependantTrain = null;
                    isAllFree = true;
                }
            }
            // Example with signals A, B, C collected before the blocker: A turns green, B yellow
            // and C red. With one signal it turns red; with two, the first turns yellow and the
            // second red.
            if (!isAllFree)
            {
                if (signals.Count > 0)
                {
                    for (int j = 0; j < signals.Count; j++)
                    {
                        if (j == signals.Count - 1)
                        {
                            signals[j].changeSignalState(SignalState.Red);
                        }
                        else if (j == signals.Count - 2)
                        {
                            signals[j].changeSignalState(SignalState.Yellow);
                        }
                        else
                        {
                            signals[j].changeSignalState(SignalState.Green, this.name);
                        }


                    }

                }
                else
                {
                    this.setNextSignalToRed();
                }
            }
        }
    }
    /// <summary>
    /// Ordered by increasing severity. setPathState compares the values, so the declared order
    /// matters.
    /// </summary>
    public enum PathSelectState { free, train, subscription, no_way }

    /// <summary>
    /// Grading of one candidate: its worst state so far and the names of the trains that reserve
    /// items on it.
    /// </summary>
    public class PathInfo
    {
        public PathSelectState path_state;
        public List<string> trains = new List<string>();

        public PathInfo()
        {
            path_state = PathSelectState.free;
        }

        /// <summary>
        /// Adds the name and then removes duplicates. shortListPaths adds to trains directly, so
        /// its lists can hold duplicates until selectPath calls makeDisticnt.
        /// </summary>
        public void AddTrain(string train)
        {
            trains.Add(train);
            makeDisticnt();
        }

        /// <summary>
        /// Distinct keeps the first occurrence of each name, in order, and a new list replaces the
        /// old one.
        /// </summary>
        public void makeDisticnt()
        {
            trains = trains.Distinct().ToList();
        }
    }

    /// <summary>
    /// Only ever raises a path's state. Example: free followed by subscription gives subscription,
    /// while no_way followed by subscription stays no_way.
    /// </summary>
    public void setPathState(PathSelectState state, int i)
    {
        if (state > path_info[i].path_state)
        {
            path_info[i].path_state = state;
        }
    }

    /// <summary>
    /// Grades every candidate in paths into path_info, skipping index 0 of each path, which is the
    /// train's own item. Reserved track changes and signals make a path subscription and record
    /// their subscribers' names. A reserved station, or a station with another train next to it on
    /// either side, makes the path no_way and ends its scan. All of the work finishes before the
    /// only yield.
    /// </summary>
    public IEnumerator shortListPaths()
    {
        int call_count = 0;
        this.path_info.Clear();
        for (int i = 0; i < this.paths.Count; i++)
        {
            this.paths[i].stations.Clear();
            path_info.Add(new PathInfo());
            path_info[i].path_state = PathSelectState.free;
            for (int j = 1; j < this.paths[i].path.Count; j++)
            {
                call_count++;
                switch (this.paths[i].path[j].trackItemType)
                {
                    case TrackItemType.trackchange:
                        if (this.paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            this.setPathState(PathSelectState.subscription, i);
                            for (int k = 0; k < this.paths[i].path[j].getSubscribedNumber(); k++)
                            {
                                path_info[i].trains.Add(this.paths[i].path[j].getSubscribedItem(k).name);
                            }

                            // By the end, dependantTrain holds the first subscriber of the last
                            // reserved track change or signal met across all candidates.
                            dependantTrain = this.paths[i].path[j].getSubscribedItem(0).getTrainController();
                        }
                        break;
                    case TrackItemType.speedlimit:
                        break;
                    case TrackItemType.station:
                        if (this.paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            if (trainController.isLog)
                                Debug.Log(i + "not selected, station subscribed by train" + this.paths[i].path[j].getSubscribedItem(0).name + "   platform:" + this.paths[i].path[this.paths[i].path.Count - 1].GetComponent<StationController>().platform_id);
                            this.setPathState(PathSelectState.no_way, i);
                            // Setting j to Count ends this path's scan once the loop's increment
                            // runs.
                            j = this.paths[i].path.Count;
                        }
                        else
                        {
                            try
                            {
                                // Both neighbours are checked, index 1 and then index 0; a Train
                                // or Compartment of another train on either side rules the path
                                // out. Exceptions are logged and the scan goes on.
                                if (this.paths[i].path[j].adjacent_track_items[1] != null)
                                {
                                    if ((this.paths[i].path[j].adjacent_track_items[1].trackItemType == TrackItemType.Train) ||
                                   (this.paths[i].path[j].adjacent_track_items[1].trackItemType == TrackItemType.Compartment))
                                    {
                                        if (this.paths[i].path[j].adjacent_track_items[1].getTrainController() != this.trainController)
                                        {
                                            if (trainController.isLog)
                                                Debug.Log(i + "not selected due to Station with train nearby" + this.paths[i].path[j].adjacent_track_items[1].getTrainController().name + "   platform:" +
                                                    this.paths[i].path[this.paths[i].path.Count - 1].GetComponent<StationController>().platform_id);
                                            this.setPathState(PathSelectState.no_way, i);
                                            j = this.paths[i].path.Count;
                                            // continue skips the second neighbour check, and since
                                            // j already equals Count the scan ends.
                                            continue;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.StackTrace.ToString());
                            }
                            try
                            {
                                if (this.paths[i].path[j].adjacent_track_items[0] != null)
                                {
                                    if ((this.paths[i].path[j].adjacent_track_items[0].trackItemType == TrackItemType.Train) ||
                                   (this.paths[i].path[j].adjacent_track_items[0].trackItemType == TrackItemType.Compartment))
                                    {
                                        if (this.paths[i].path[j].adjacent_track_items[0].getTrainController() != this.trainController)
                                        {
                                            if (trainController.isLog)
                                                Debug.Log(i + "not selected due to Station with train nearby" + this.paths[i].path[j].adjacent_track_items[0].getTrainController().name + "   platform:" +
                                                    this.paths[i].path[this.paths[i].path.Count - 1].GetComponent<StationController>().platform_id);
                                            this.setPathState(PathSelectState.no_way, i);
                                            j = this.paths[i].path.Count;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Log("Exception at" + this.paths[i].path[j].name + "  train:" + this.name);
                                Debug.Log(e.StackTrace.ToString());
                            }
                        }
                        break;
                    case TrackItemType.Signal:
                        if (this.paths[i].path[j].getSubscribedNumber() != 0)
                        {
                            this.setPathState(PathSelectState.subscription, i);
                            for (int k = 0; k < this.paths[i].path[j].getSubscribedNumber(); k++)
                            {
                                path_info[i].trains.Add(this.paths[i].path[j].getSubscribedItem(k).name);
                            }
                            dependantTrain = this.paths[i].path[j].getSubscribedItem(0).getTrainController();
                        }
                        break;

                }
            }



        }
        // Both lists are reversed together, so index i still matches. Because selectPath scans
        // from the front, the candidates the search recorded last are preferred.
        paths.Reverse();
        path_info.Reverse();
        this.shortListingPath = false;
        yield return null;
    }

    /// <summary>
    /// finaly find out the best path, according to the train information
    /// </summary>
    /// <returns>PaathType selected from all paths possibilities</returns>
    public PathType selectPath()
    {
        //check for free path
        for (int i = 0; i < this.path_info.Count; i++)
        {
            if (path_info[i].path_state == PathSelectState.free)
            {
                // A free path leaves nobody to wait for.
                this.dependantTrain = null;
                return this.paths[i];
            }
        }
        // check if, the path selected is less in terms of train count
        // The subscription paths are compared with each other; a non-player train gives up
        // (returns null) when the fewest trains on any of them is more than 2, or none is
        // subscription.
        int index = -1;
        // 100 means none found so far; it also exceeds the limit of 2 checked below.
        int min_train_Count = 100;
        for (int i = 0; i < this.paths.Count; i++)
        {
            if (path_info[i].path_state == PathSelectState.subscription)
            {
                path_info[i].makeDisticnt();
                // The strict comparison keeps the earliest candidate among ties. Example: counts
                // 3, 1, 1 select index 1.
                if (min_train_Count > path_info[i].trains.Count)
                {
                    min_train_Count = path_info[i].trains.Count;
                    index = i;
                }
            }
        }
        if (!this.trainController.isPlayer && (min_train_Count > 2))
        {
            return null;
        }
        if (index != -1)
        {
            if (this.trainController.isPlayer)
            {
                Debug.Log("seelcted path: " + index + "subscription");
            }
            return this.paths[index];
        }
        // check if, train is there in any possibile path

        for (int i = 0; i < this.paths.Count; i++)
        {
            if (path_info[i].path_state == PathSelectState.train)
            {
                if (this.trainController.isPlayer)
                {
                    Debug.Log("seelcted path: " + i + "train between");
                }
                return this.paths[i];
            }
        }
        return null;

    }

    /// <summary>
    /// Finds out a path if there is any possibility to reach the specified destination.
    /// </summary>
    /// <returns>The path.</returns>
    /// <param name="dest">Destination id.</param>
    /// <param name="path">Path.</param>
    /// <param name="current_node">Current node.</param>
    private IEnumerator FindPath(int dest, PathType path, TrackItem current_node, Direction direction)
    {

        yield return null;

        if (current_node != null)
        { // is false in case of no connections to a track
            // Appends the node together with the direction it is entered in.
            path.Add(current_node, direction);
            switch (current_node.trackItemType)
            {
                case TrackItemType.trackchange:
                    // The straight continuation through the track change is always started; the
                    // fork below is an extra branch.
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    ConnectingTrack temp_ct = current_node.transform.parent.GetComponent<ConnectingTrack>();
                    // Picks this end of the connecting track: 0 for the item named CP000, 1
                    // otherwise. The fork leaves by the other end.
                    int temp_index = ((current_node.gameObject.name == "CP000") ? 0 : 1);
                    if (direction == temp_ct.directionCompatible[temp_index])
                    {
                        // isSwappedDirection flips the travel direction for the far side.
                        if (temp_ct.isSwappedDirection)
                        {
                            if (direction == Direction.forward)
                            {
                                direction = Direction.backward;
                            }
                            else
                            {
                                direction = Direction.forward;
                            }
                        }
                        temp_index = (temp_index == 0) ? 1 : 0;
                        current_node = temp_ct.connectedTrackItems[temp_index];
                        // Adds one unit for the fork, while the straight continuation carries this
                        // call's own unit.
                        this.pathFinder_threads++;
                        this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node, direction));
                    }
                    break;
                case TrackItemType.speedlimit:

                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    break;
                case TrackItemType.station:
                    if ((current_node.gameObject.GetComponent<StationController>().station_id == dest) && (current_node.gameObject.GetComponent<StationController>().direction == direction))
                    {

                        if (trainController.isLog)
                            Debug.Log("station found in path finding " + current_node.name);
                        // Records the path ending at the target station and releases this walk's
                        // unit.
                        paths.Add(new PathType(path));
                        this.pathFinder_threads -= 1;
                    }
                    else
                    {
                        this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    }
                    break;
                case TrackItemType.Signal:
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    break;
                case TrackItemType.Train:
                    
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    break;
                    
                case TrackItemType.Compartment:
                    
                    this.pathFinderCoroutine = StartCoroutine(FindPath(dest, new PathType(path), current_node.adjacent_track_items[(int)direction], direction));
                    break;


            }


        }
        else
        {

            // A null neighbour ends the walk and releases its unit.
            this.pathFinder_threads -= 1;
        }
        yield return null;
        yield return null;
    }
    /// <summary>
    /// Without an argument it acts only when no route is chosen, setting the TrainController's
    /// track_item[3] signal to red if that entry exists. With true, it sets the first signal on the
    /// route to red. Both calls pass this train's name.
    /// </summary>
    public void setNextSignalToRed(bool isSelected = false)
    {
        if (!isSelected)
        {
            if ((selected_path == null) && (this.GetComponent<TrainController>().is_item_exist[3]))
            {
                this.GetComponent<TrainController>().track_item[3].GetComponent<SignalController>().changeSignalState(SignalState.Red, name);
            }

        }
        else
        {
            if (this.selected_path != null)
            {
                for (int i = 0; i < this.selected_path.path.Count; i++)
                {
                    if (selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {
                        selected_path.path[i].GetComponent<SignalController>().changeSignalState(SignalState.Red, name);
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Reads item's subscribers in order and returns true when train1 comes before train2. Returns
    /// false when train2 comes first, when neither is subscribed, or when item is null. Example:
    /// subscribers [X, train1, train2] give true.
    /// </summary>
    public bool checkIfSubscribedBefore(TrackItem train1, TrackItem train2, TrackItem item)
    {
        if (item != null)
            for (int i = 0; i < item.getSubscribedNumber(); i++)
            {
                if (item.getSubscribedItem(i) == train1)
                {
                    return true;
                }
                else if (item.getSubscribedItem(i) == train2)
                {
                    return false;
                }
            }

        return false;
    }

    /// <summary>
    /// Returns the first route item of a kind that getPermissionForPath subscribes (track change,
    /// signal or station), or null. refreshPath passes another train's result to
    /// checkIfSubscribedBefore.
    /// </summary>
    public TrackItem getFirstSubscribedItem()
    {
        if (this.selected_path != null)
        {
            for (int i = 0; i < this.selected_path.path.Count; i++)
            {
                if ((this.selected_path.path[i].trackItemType == TrackItemType.trackchange) ||
                    (this.selected_path.path[i].trackItemType == TrackItemType.Signal) ||
                    (this.selected_path.path[i].trackItemType == TrackItemType.station))
                {
                    return this.selected_path.path[i];
                }
            }

        }
        return null;

    }

    public static bool FindIfPathExists(TrackItem sttion, Direction direction)
    {
        return false;
    }
    /// <summary>
    /// To find the distance to a train stopping station
    /// </summary>
    /// <returns>Distance to stationin float</returns>
    public float getDistanceToStation()
    {
        if ((this.selected_path != null) && (this.selected_path.path.Count > 0))
        {
            float _distance = 0f;
            CurvySpline _cs = this.trainController.current_track;
            float pos = this.trainController.current_position;

            int j = 0;
            // On a connecting spline, the distance starts with the part measured from
            // current_position: the position itself when moving forward, Length minus it when
            // moving backward. Counting then resumes from the first route item's track and
            // position.
            if (this.trainController.is_connecting_spline)
            {
                if (this.trainController.direction == Direction.forward)
                {
                    _distance = this.trainController.current_position;
                }
                else
                {
                    _distance = Mathf.Abs(_cs.Length - this.trainController.current_position);
                }

                _cs = this.selected_path.path[0].connected_track;
                pos = this.selected_path.path[0].track_position;

                j = 1;

            }
            else
            {
                _cs = this.trainController.current_track;
            }
            for (; j < this.selected_path.path.Count; j++)
            {

                if (this.selected_path.path[j].connected_track == _cs)
                {
                    // Adds the gap from the previous point, which is the train or the last route
                    // item, to this item's position.
                    _distance += Mathf.Abs(pos - this.selected_path.path[j].track_position);
                }
                else
                {
                    try
                    {
                        // If reading the parent spline fails, the error is logged and that item
                        // adds nothing.
                        _distance += this.selected_path.path[j].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.StackTrace);
                    }
                    _cs = this.selected_path.path[j].connected_track;
                }

                pos = this.selected_path.path[j].track_position;

            }

            return _distance;
        }

        return 0f;
    }
    /// <summary>
    /// To find the distance to the next signal item
    /// </summary>
    /// <returns>Distance to signal</returns>
    public float getDistanceToSignal()
    {
        try
        {

            if ((this.selected_path != null) && (this.selected_path.path.Count > 0))
            {
                float _distance = 0f;
                CurvySpline _cs = this.trainController.current_track;
                float pos = this.trainController.current_position;

                int j = 0;
                if (this.trainController.is_connecting_spline)
                {
                    if (this.trainController.direction == Direction.forward)
                    {
                        _distance = this.trainController.current_position;
                    }
                    else
                    {
                        _distance = Mathf.Abs(_cs.Length - this.trainController.current_position);
                    }

                    _cs = this.selected_path.path[0].connected_track;
                    pos = this.selected_path.path[0].track_position;
                    j = 1;
                }
                else
                {
                    _cs = this.trainController.current_track;
                }
                for (; j < this.selected_path.path.Count; j++)
                {

                    if (this.selected_path.path[j].connected_track == _cs)
                    {
                        _distance += Mathf.Abs(pos - this.selected_path.path[j].track_position);
                    }
                    else
                    {
                        _distance += this.selected_path.path[j].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                        _cs = this.selected_path.path[j].connected_track;
                    }

                    pos = this.selected_path.path[j].track_position;
                    if (selected_path.path[j].trackItemType == TrackItemType.Signal)
                    {
                        return _distance;
                    }

                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("" + e.StackTrace);
        }
        return 0f;
    }
    /// <summary>
    /// To find the distance to the next special item 
    /// </summary>
    /// <returns>Distance to the next special item like restricting item etc</returns>
    public float getDistanceToSpeedLimitItem()
    {
        if ((this.selected_path != null) && (this.selected_path.path.Count > 0))
        {
            float _distance = 0f;
            CurvySpline _cs = this.trainController.current_track;
            float pos = this.trainController.current_position;

            int j = 0;
            if (this.trainController.is_connecting_spline)
            {
                if (this.trainController.direction == Direction.forward)
                {
                    _distance = this.trainController.current_position;
                }
                else
                {
                    _distance = Mathf.Abs(_cs.Length - this.trainController.current_position);
                }

                _cs = this.selected_path.path[0].connected_track;
                pos = this.selected_path.path[0].track_position;
                j = 1;
            }
            else
            {
                _cs = this.trainController.current_track;
            }
            for (; j < this.selected_path.path.Count; j++)
            {

                if (this.selected_path.path[j].connected_track == _cs)
                {
                    _distance += Mathf.Abs(pos - this.selected_path.path[j].track_position);
                }
                else
                {
                    _distance += this.selected_path.path[j].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                    _cs = this.selected_path.path[j].connected_track;
                }

                pos = this.selected_path.path[j].track_position;
                if (selected_path.path[j].trackItemType == TrackItemType.speedlimit)
                {
                    return _distance;
                }

            }
        }

        return 0f;
    }
    /// <summary>
    /// This method returns the next special item to check if the train needs to be restricted or reserved
    /// </summary>
    /// <returns>TrackItme of speed limiting type</returns>
    public TrackItem getNextSpeedLimitItem()
    {
        if (this.selected_path != null)
        {
            try
            {
                for (int i = 0; i < this.selected_path.path.Count; i++)
                {
                    if (this.selected_path.path[i].trackItemType == TrackItemType.speedlimit)
                    {
                        return this.selected_path.path[i];
                    }
                }
            }
            catch (Exception)
            {


            }
        }
        return null;
    }
    /// <summary>
    /// To find the next signal item use to know if the train has to stop
    /// </summary>
    /// <returns>TrackItem of Signal type</returns>
    public TrackItem getNextSignalItem()
    {
        if (this.selected_path != null)
        {
            try
            {
                for (int i = 0; i < this.selected_path.path.Count; i++)
                {
                    if (this.selected_path.path[i].trackItemType == TrackItemType.Signal)
                    {
                        return this.selected_path.path[i];
                    }
                }
            }
            catch (Exception)
            {


            }
        }
        return null;
    }

    /// <summary>
    /// Returns the last route item, where a recorded path ends at the target station. Returns null
    /// if there is no route or the list is empty.
    /// </summary>
    public TrackItem getNextStationItem()
    {
        if (this.selected_path != null)
        {
            try
            {
                return this.selected_path.path[selected_path.path.Count - 1];
            }
            catch (Exception)
            {


            }
        }
        return null;
    }


    /// <summary>
    /// Returns the first track change on the route that passes three tests:
    /// ConnectingTrack.getSwitchState is true for this train, it lies on the same spline as the
    /// TrainController's existing track_item[0] entry, and checkIfForward places it ahead. Returns
    /// null otherwise, and exceptions go to FeatureManager.handleException.
    /// </summary>
    public TrackItem getNextTrackChangeItem()
    {
        if (this.selected_path != null)
        {
            try
            {
                for (int i = 0; i < this.selected_path.path.Count; i++)
                {
                    if (this.selected_path.path[i].trackItemType == TrackItemType.trackchange)
                    {
                        if (this.selected_path.path[i].transform.parent.GetComponent<ConnectingTrack>().getSwitchState(base.GetComponent<TrackItem>()) &&
                            this.trainController.is_item_exist[0])
                        {
                            if (this.trainController.track_item[0].connected_track == selected_path.path[i].connected_track)
                            {
                                if (checkIfForward(this.selected_path.path[i]))
                                {
                                    return this.selected_path.path[i];
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FeatureManager.handleException(e.StackTrace.ToString());
            }
        }
        return null;
    }


    /// <summary>
    /// Applies the tests of getNextTrackChangeItem except the is_item_exist[0] check. It returns
    /// the gap between the train's position and track_item[0]'s position, not the route item's own
    /// position. Returns 0 when no track change qualifies or on any exception.
    /// </summary>
    public float getDistanceToTrackChangeItem()
    {
        try
        {
            if ((this.selected_path != null) && (this.selected_path.path.Count > 0))
            {

                for (int i = 0; i < this.selected_path.path.Count; i++)
                {
                    if (this.selected_path.path[i].trackItemType == TrackItemType.trackchange)
                    {

                        if (this.selected_path.path[i].transform.parent.GetComponent<ConnectingTrack>().getSwitchState(base.GetComponent<TrackItem>()))
                        {

                            if (this.trainController.track_item[0].connected_track == selected_path.path[i].connected_track)
                            {

                                if (checkIfForward(this.selected_path.path[i]))
                                {

                                    return Mathf.Abs(this.trainController.track_item[0].track_position - this.trainController.current_position);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            print(e.StackTrace.ToString());
        }
        return 0f;
    }
    /// <summary>
    /// Sums the distance as getDistanceToStation does, up to _item, but starts at the first entry
    /// not marked crossed by itemCrossed. On a connecting spline the starting part is Length minus
    /// current_position when moving forward and current_position when moving backward. Returns 0 if
    /// _item is never reached.
    /// </summary>
    public float getDistanceToTrackChangeItem(TrackItem _item)
    {
        try
        {
            if ((this.selected_path != null) && (this.selected_path.path.Count > 0))
            {
                float _distance = 0f;
                CurvySpline _cs = this.trainController.current_track;
                float pos = this.trainController.current_position;

                int j = 0;
                if (this.trainController.is_connecting_spline)
                {
                    if (this.trainController.direction == Direction.forward)
                    {
                        _distance = Mathf.Abs(_cs.Length - this.trainController.current_position);
                    }
                    else
                    {
                        _distance = (this.trainController.current_position);
                    }
                    for (; j < this.selected_path.path.Count; j++)
                    {
                        // If every entry is crossed, j ends at Count and the indexing below
                        // throws; the handler catches this and the method returns 0.
                        if (this.selected_path.directions[j].isCrossed == false)
                        {
                            break;
                        }
                    }
                    _cs = this.selected_path.path[j].connected_track;
                    pos = this.selected_path.path[j].track_position;
                }
                else
                {
                    for (; j < this.selected_path.path.Count; j++)
                    {
                        if (this.selected_path.directions[j].isCrossed == false)
                        {
                            break;
                        }
                    }
                    _cs = this.trainController.current_track;
                }
                for (; j < this.selected_path.path.Count; j++)
                {

                    if (this.selected_path.path[j].connected_track == _cs)
                    {
                        _distance += Mathf.Abs(pos - this.selected_path.path[j].track_position);
                    }
                    else
                    {
                        _distance += this.selected_path.path[j].transform.parent.gameObject.GetComponent<CurvySpline>().Length;
                        _cs = this.selected_path.path[j].connected_track;
                    }
                    pos = this.selected_path.path[j].track_position;

                    // Reference equality; the returned total includes the step onto _item.
                    if (this.selected_path.path[j] == _item)
                    {
                        return _distance;
                    }

                }
            }
        }
        catch (Exception e)
        {

            print(e.StackTrace.ToString());
        }
        return 0.0f;
    }

    /// <summary>
    /// Ahead means a larger track position when moving forward and a smaller one when moving
    /// backward; an equal position is not ahead. Example: moving forward at 20, an item at 35 gives
    /// true.
    /// </summary>
    private bool checkIfForward(TrackItem _item)
    {
        if (this.trainController.direction == Direction.forward)
        {
            if (this.trainController.current_position < _item.track_position)
            {
                return true;
            }
        }
        else
        {
            if (this.trainController.current_position > _item.track_position)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks the items of the current node's track in travel order, starting after current_node,
    /// and records every path that ends at a matching station. Each call owns one unit of
    /// pathFinder_threads and releases it when its walk is done, at once for a null node.
    /// </summary>
    private IEnumerator FindPathInLoop(int dest, PathType path, TrackItem current_node, Direction direction)
    {

        // is false in case of no connections to a track
        if (current_node != null)
        {
            // Travel order on the node's track is taken as list order when moving forward and
            // reverse list order when moving backward.
            TrackType tt = current_node.connected_track.GetComponent<TrackType>();
            bool isItemFound = false;
            if (direction == Direction.forward)
            {
                for (int i = 0; i < tt.track_items.Count; i++)
                {
                    if (isItemFound)
                    {
                        // Every item after the start node is appended, whatever its type.
                        path.Add(tt.track_items[i], direction);
                        if ((tt.track_items[i].trackItemType == TrackItemType.station))
                        {
                            // Stations facing the other way are passed over and the walk
                            // continues.
                            if (tt.track_items[i].GetComponent<StationController>().direction == direction)
                            {
                                if (tt.track_items[i].GetComponent<StationController>().station_id == dest)
                                {

                                    // The recorded path ends with the target station, and this
                                    // walk stops.
                                    paths.Add(new PathType(path));

                                    break;
                                }
                                else
                                if (!tt.track_items[i].GetComponent<StationController>().possible_targets.Contains(dest))
                                {
                                    break;
                                }

                            }
                        }
                        else if (tt.track_items[i].trackItemType == TrackItemType.trackchange)
                        {
                            // handleTrackChangeItem adds its unit to pathFinder_threads before its
                            // first yield, and StartCoroutine runs up to that yield at once, so
                            // the counter grows before this walk can finish. This walk then
                            // continues along the same track past the track change.
                            StartCoroutine(handleTrackChangeItem(dest, new PathType(path), tt.track_items[i], direction));
                            yield return null;
                        }

                    }
                    else if (current_node == tt.track_items[i])
                    {
                        // The start node is added as well, so each recorded path begins with it;
                        // for the root walk that is the train itself.
                        isItemFound = true;
                        path.Add(tt.track_items[i], direction);

                    }

                }
            }
            else
            {
                // Mirror of the forward scan, running from the end of the list toward the start.
                for (int i = tt.track_items.Count - 1; i >= 0; i--)
                {
                    if (isItemFound)
                    {
                        path.Add(tt.track_items[i], direction);
                        if ((tt.track_items[i].trackItemType == TrackItemType.station))
                        {
                            if (tt.track_items[i].GetComponent<StationController>().direction == direction)
                            {
                                if (tt.track_items[i].GetComponent<StationController>().station_id == dest)
                                {
                                    paths.Add(new PathType(path));

                                    break;
                                }
                                else
                                if (!tt.track_items[i].GetComponent<StationController>().possible_targets.Contains(dest))
                                {
                                    break;
                                }

                            }

                        }
                        else if (tt.track_items[i].trackItemType == TrackItemType.trackchange)
                        {
                            StartCoroutine(handleTrackChangeItem(dest, new PathType(path), tt.track_items[i], direction));
                            yield return null;
                        }

                    }
                    else if (current_node == tt.track_items[i])
                    {
                        isItemFound = true;
                        path.Add(tt.track_items[i], direction);

                    }
                }
            }
        }
        // Releases this walk's unit of the counter, for a null node too. Forks started above have
        // already added their own units through handleTrackChangeItem, so the total only reaches
        // zero once every branch is done.
        this.pathFinder_threads -= 1;
        yield return null;

    }

    /// <summary>
    /// Forks the search across a connecting track when the travel direction is allowed at this end.
    /// The new walk starts from the item at the other end, with the direction flipped if
    /// isSwappedDirection is set, and takes its own unit of pathFinder_threads. An incompatible
    /// direction starts nothing. Exceptions are logged with the item's name.
    /// </summary>
    public IEnumerator handleTrackChangeItem(int dest, PathType path, TrackItem current_node, Direction direction)
    {
        try
        {
            ConnectingTrack temp_ct = current_node.transform.parent.GetComponent<ConnectingTrack>();
            // Picks this end: 0 for the item named CP000, 1 otherwise; newIndex below selects the
            // other end.
            int currentIndex = (current_node.gameObject.name == "CP000") ? 0 : 1;
            if (direction == temp_ct.directionCompatible[currentIndex])
            {
                // Opposite Track conditions.

                Direction temp_direction = direction;

                if (temp_ct.isSwappedDirection)
                {
                    if (direction == Direction.forward)
                    {
                        temp_direction = Direction.backward;
                    }
                    else
                    {
                        temp_direction = Direction.forward;
                    }
                }
                int newIndex = currentIndex == 0 ? 1 : 0;
                current_node = temp_ct.connectedTrackItems[newIndex];
                // The counter is raised before the walk starts, so it cannot reach zero while this
                // branch is pending.
                this.pathFinder_threads++;
                this.pathFinderCoroutine = StartCoroutine(FindPathInLoop(dest, new PathType(path), current_node, temp_direction));
            }
        }
        catch (Exception e)
        {
            Debug.Log("trach changer handling error" + current_node.name + "\n" + e.StackTrace.ToString());
        }

        yield return null;

    }




}
