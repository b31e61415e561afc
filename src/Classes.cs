/*
 * Holds plain data types for path finding: a track-change record, a path made of parallel lists of
 * items and per-item direction info, and that direction info.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackChangeDetails
{
    public TrackItem changer;
    public bool isSwitch;

    public TrackChangeDetails(TrackItem _changer = null, bool _isSwtich = false)
    {
        changer = _changer;
        isSwitch = _isSwtich;
    }
}

public class PathType
{
    /// <summary>
    /// path and directions are parallel, so directions[i] describes path[i]. Add and removeTrains
    /// keep both lists the same length.
    /// </summary>
    public List<TrackItem> path = new List<TrackItem>();
    public List<PathInfo> directions = new List<PathInfo>();
    public List<int> stations = new List<int>();
    public PathType()
    {
        path.Clear();
        directions.Clear();
    }

    /// <summary>
    /// Copies the list contents into new lists, so adding or removing on either PathType leaves the
    /// other unchanged. The PathInfo objects themselves are shared.
    /// </summary>
    public PathType(PathType p)
    {
        for (int i = 0; i < p.path.Count; i++)
        {
            path.Add(p.path[i]);
        }

        for (int i = 0; i < p.directions.Count; i++)
        {
            directions.Add(p.directions[i]);
        }
    }

    /// <summary>
    /// Unlike the copy constructor, this shares p1's lists, so changes made through either object
    /// show in both.
    /// </summary>
    public PathType Clone(PathType p1)
    {
        PathType p = new PathType();
        p.path = p1.path;
        p.directions = p1.directions;
        return p;
    }

    public void removeTrains()
    {
        for (int i = 0; i < path.Count; i++)
        {
            if (path[i].trackItemType == TrackItemType.Train || path[i].trackItemType == TrackItemType.Compartment)
            {
                // RemoveAt shifts later entries down, so i-- checks the same index again.
                path.RemoveAt(i);
                path.TrimExcess();
                directions.RemoveAt(i);
                directions.TrimExcess();
                i--;
            }
        }
    }

    public void Add(TrackItem _ti, Direction _d)
    {
        path.Add(_ti);
        directions.Add(new PathInfo(_d));
    }
}

public class PathInfo
{
    public Direction direction;
    public bool isCrossed;
    public PathInfo()
    {
        direction = Direction.forward;
        isCrossed = false;
    }

    public PathInfo(Direction _direction)
    {
        direction = _direction;
        isCrossed = false;
    }
}
