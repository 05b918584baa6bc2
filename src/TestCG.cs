/*
 * Test harness that plays its Cutscene on start, spins cube while ChangeCubeState(true) is in
 * effect, logs integers through ShowDebug and destroys itself on MSG_StartCG(false).
 */
using CinemaDirector;
using UnityEngine;

public class TestCG : MonoBehaviour
{
    public Transform TestObj;

    public Cutscene CG;
    public Camera camera1;
    public Camera camera2;

    public Transform cube;
    
    bool rotate = false;
    // Use this for initialization
    void Start () {
        Init();
	}

    void Update()
    {
        if(cube!=null&&rotate)
        {
            // Rotate with Vector3.up turns one degree per frame, so speed follows frame rate: 60
            // degrees a second at 60 fps.
            cube.transform.Rotate(Vector3.up);
        }
    }   

    void Init()
    {
        StartCG();
    }

    void StartCG()
    {
        CG.Play(null);
    }

    public void MSG_StartCG(bool v)
    {
        if(v==true)
        {
            
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void ChangeCubeState(bool v)
    {
        rotate = v;
    }


    public void ShowDebug(int v)
    {
        NKDebugTool.LogError(v);
    }
}
