/*
 * Moves this object along the positions of the path transform's children, in child order, over 8
 * seconds, using a Bezier or custom path chosen by type.
 */
using UnityEngine;
using Motion;

public class ShowPath : MonoBehaviour
{
    public enum ShowPathType
    {
        custom,
        bezier
    }

    public ShowPathType type;
    public Transform path;
    private IPathTask mPathTask;

    private void Start()
    {
        if (mPathTask == null)
        {
            InitPathTask();
        }
    }

    private void InitPathTask()
    {
        if (type == ShowPathType.bezier)
        {
            mPathTask = new PathTask<BezierPath>();
        }
        else if (type == ShowPathType.custom)
        {
            mPathTask = new PathTask<CustomPath>();
        }

        if (mPathTask != null)
        {
            // Duration 8 with ct 0 and no speed table makes progress rise linearly with time; a
            // null point array makes Init log and return false.
            mPathTask.Init(GetPathPoints(), 8, 0);
        }
    }

    void Update()
    {
        // Holds still during the first 2 seconds of real time since startup.
        if (Time.realtimeSinceStartup < 2.0f)
        {
            return;
        }
        transform.position = mPathTask.Update(Time.deltaTime);
    }

    public Vector3[] GetPathPoints()
    {
        if (path == null || path.childCount == 0)
        {
            return null;
        }
        Vector3[] ary = new Vector3[path.childCount];
        for (int i = 0; i < path.childCount; i++)
        {
            ary[i] = path.GetChild(i).position;
        }
        return ary;
    }
}
