/*
 * Runs one timed cut-scene episode over its direct children. On enable it restarts the known movie
 * components on each child by toggling them, destroys the children of actor and
 * NKMvRandMoveForward children, and deactivates all children. Update waits m_fPreTime and
 * activates the children on the first Run frame. After m_fHoldTime it has each actor report to the
 * cache manager and disables itself. Outside edit mode the episode object is then destroyed; in
 * edit mode it is kept so it can be enabled again.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using DG.Tweening;

public class NKMvEpisode : MonoBehaviour
{
    [ContextMenuItem("RePlay", "ReplayAction")]
    public bool m_bEdit = false;
    public float m_fPreTime = 0;
    public float m_fHoldTime = 2;
    private float _currTime = 0;
    private EpisodeState _state = EpisodeState.Pre;
    private bool _bchildsState = false;

    enum EpisodeState
    {
        Pre, Run, Stop
    }

    void OnEnable()
    {
        if (m_bEdit)
        {
            OnResetEdit();
        }       
        else
        {
            OnReset();
        }    
    }

    void OnReset()
    {
        // Toggling enabled reruns each component's OnEnable. The children are deactivated at the
        // end, so their enabled components get OnEnable again when Update reactivates them in Run.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            NKCameraBasic basicCam = child.GetComponent<NKCameraBasic>();
            if (basicCam != null)
            {
                basicCam.enabled = false;
                basicCam.m_bOnEdit = false;
                basicCam.enabled = true;
                basicCam.DestroyRunRoot();
            }

            NKMovieDOF nkDof = child.GetComponent<NKMovieDOF>();
            if (nkDof != null)
            {
                nkDof.enabled = false;
                nkDof.enabled = true;
            }

            DKCameraShake shakeCam = child.GetComponent<DKCameraShake>();
            if (shakeCam != null)
            {
                shakeCam.enabled = false;
                shakeCam.enabled = true;
            }


            NKMovieInfo movieInfo = child.GetComponent<NKMovieInfo>();
            if (movieInfo != null)
            {
                movieInfo.enabled = false;
                movieInfo.enabled = true;
            }

            NKMvActor movieActor = child.GetComponent<NKMvActor>();
            if (movieActor != null)
            {
                // Existing children of an actor, such as a model it loaded earlier, are destroyed
                // before the actor restarts.
                _clearChilds(child);
                movieActor.enabled = false;
                movieActor.enabled = true;
            }

            MVMoving movMove = child.GetComponent<MVMoving>();
            if (movMove != null)
            {
                movMove.enabled = false;
                movMove.enabled = true;
            }

            NKMvRandMoveForward movMovefot = child.GetComponent<NKMvRandMoveForward>();
            if (movMovefot != null)
            {
                _clearChilds(child);
            }
        }

        _state = EpisodeState.Pre;
        _currTime = 0;
        _setChildsAlive(false);
    }

    void OnResetEdit()
    {
        // Same sequence as OnReset, except that DestroyRunRoot is not called, actor children are
        // kept, and MVMoving and NKMvRandMoveForward are left alone.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            NKCameraBasic basicCam = child.GetComponent<NKCameraBasic>();
            if (basicCam != null)
            {
                basicCam.enabled = false;
                basicCam.m_bOnEdit = false;
                basicCam.enabled = true;
            }

            NKMovieDOF nkDof = child.GetComponent<NKMovieDOF>();
            if (nkDof != null)
            {
                nkDof.enabled = false;
                nkDof.enabled = true;
            }

            DKCameraShake shakeCam = child.GetComponent<DKCameraShake>();
            if (shakeCam != null)
            {
                shakeCam.enabled = false;
                shakeCam.enabled = true;
            }


            NKMovieInfo movieInfo = child.GetComponent<NKMovieInfo>();
            if (movieInfo != null)
            {
                movieInfo.enabled = false;
                movieInfo.enabled = true;
            }

            NKMvActor movieActor = child.GetComponent<NKMvActor>();
            if (movieActor != null)
            {
                movieActor.enabled = false;
                movieActor.enabled = true;
            }


        }

        _state = EpisodeState.Pre;
        _currTime = 0;
        _setChildsAlive(false);
    }

    void OnStop()
    {
        _destroyActors();

        // Both paths disable the component, but only outside edit mode is the object destroyed. An
        // edited episode can therefore be replayed by enabling it again.
        if (m_bEdit)
        {
            this.enabled = false;
        }
        else
        {
            this.enabled = false;
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        if (_state == EpisodeState.Pre)
        {
            _currTime += Time.deltaTime;
            // The comparison is strict. Resetting the timer to 0 makes m_fHoldTime count from the
            // start of Run.
            if (_currTime > m_fPreTime)
            {
                _state = EpisodeState.Run;
                _currTime = 0;
            }
        }
        else if (_state == EpisodeState.Run)
        {
            _currTime += Time.deltaTime;
            if (_currTime > m_fHoldTime)
            {
                _state = EpisodeState.Stop;
                OnStop();
            }

            // _bchildsState stops the children from being activated again every frame. It is set
            // here once and cleared by the reset's _setChildsAlive(false).
            if (!_bchildsState)
            {
                _setChildsAlive(true);
            }
        }       
    }

    /// <summary>
    /// OnDestroy is called directly so each actor reports to NKMvResMgr before the episode is
    /// destroyed. The actor itself is not destroyed here.
    /// </summary>
    void _destroyActors()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            Transform child = this.gameObject.transform.GetChild(i);
            NKMvActor actor = child.gameObject.GetComponent<NKMvActor>();
            if (actor != null)
            {
                actor.OnDestroy();
            }
        }
    }

    void _clearChilds(GameObject obj)
    {
        if (obj != null)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed and indexing
            // over it reaches every child.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject child = obj.transform.GetChild(i).gameObject;
                GameObject.Destroy(child);
            }
        }
    }

    void _setChildsAlive(bool alive)
    {
        // This applies to every direct child, including those without movie components.
        _bchildsState = alive;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject child = this.transform.GetChild(i).gameObject;
            child.SetActive(alive);
        }
    }
}
