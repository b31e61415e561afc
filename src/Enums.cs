// Direction of travel along a spline; forward is 0, as (int)direction indexes adjacent_track_items.
public enum Direction { forward, backward }

public enum TrackItemType { trackchange, speedlimit, station, Signal, Train, Compartment }

// The path finder sets Red and the AI checks Stop: one aspect under two names.
public enum SignalState { Red, Yellow, Green, Stop = Red }

public enum AIState { run, stop, approchingTrackchanger, inTrackchanger }

public enum PathFinderState { no_path, running, train_stop, subscription_stop, track_change_stop }

public enum RefreshState { recently_refreshed, not_refreshed, refresh_needed }

public enum SignalAssign { NoSignalAssigned, SignalAssigned, NextSignalFound }

public enum PlatFormPosition { left, right }

// quickmode is 3: LoadingScreen reads MenuList[3] as the quick-mode menu.
public enum MenuType { mainMenu, EngineSelectionMenu, CompartmentSelectionMenu, quickmode }
