/*
 * Full-screen post effect that draws an expanding ripple through a material made in Start from a
 * shader found by name. Update starts a ripple at a random screen point every 7.5 seconds, and at
 * the pointer on a mouse click or while any touch is held. StartPoint stores the point in 0–1
 * screen coordinates and resets the start time. OnRenderImage passes the elapsed-time radius and
 * tuning values to the material every frame.
 */
using UnityEngine;

public class ClickWaterWaveEffect : MonoBehaviour {
	Material _Material;
	public Shader shader;
	public float distanceFactor = 60f;
    public float timeFactor = -30.0f;
    public float totalFactor = 1.0f;
	public float waveWidth = 0.3f;
	public float waveSpeed = 0.3f;

    private float waveStartTime;
    private Vector4 startPos = new Vector4(0, 0, 0, 0);

	void Start(){
		if(_Material == null){
			Shader shader = Shader.Find("Custom/WaterWave ClickEffect");
			_Material = new Material(shader);
		}
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		// The radius grows linearly: with waveSpeed 0.3, two seconds after the start it is 0.6. It
		// is negative during the three seconds after a delayed start.
		float curWaveDis = (Time.time - waveStartTime) * waveSpeed;
       
		_Material.SetFloat("_distanceFactor", distanceFactor);
		_Material.SetFloat("_timeFactor", timeFactor);
		_Material.SetFloat("_totalFactor", totalFactor);
		_Material.SetFloat("_waveWidth", waveWidth);
		_Material.SetFloat("_curWaveDis", curWaveDis);
		_Material.SetVector("_startPos", startPos);
		NKDebugTool.Log("startPos.x:" + startPos.x + " startPos.y:" + startPos.y);
		Graphics.Blit(source, destination, _Material);
    }

	void Update(){
		
        // Clicks also restart this timer, because StartPoint resets waveStartTime.
        if (waveStartTime + 7.5f < Time.time)
        {
            waveStartTime = Time.time;

            //像屏幕上产生波纹
		    int x = Random.Range(0, Screen.width);
		    int y = Random.Range(0, Screen.height);
            this.StartPoint(new Vector2(x, y));
        }

		// touchCount above zero holds for every frame of a touch, so the ripple restarts each
		// frame while a finger is down.
		if (Input.GetMouseButtonDown (0) || Input.touchCount>0) {
			this.StartPoint(Input.mousePosition);
		}
	}

	public void StartPoint(Vector2 pos, bool deblayTime = false)
	{
        NKDebugTool.Log("点击事件进来了》》》》》》》》》》》》》》》》");
		Vector2 p = pos;

        // For example, (960, 540) on a 1920×1080 screen becomes (0.5, 0.5).
        startPos = new Vector4(p.x / Screen.width, p.y / Screen.height, 0, 0);

        if (deblayTime)
        {
            this.waveStartTime = Time.time + 3.0f;
        }
        else
        {
            this.waveStartTime = Time.time;
        }
	}
}
