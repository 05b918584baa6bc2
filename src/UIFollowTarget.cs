/*
 * Keeps a UI element positioned over a world-space target, such as a label above a character.
 * Setting Target pulls the UI and main cameras from MainGame; setting it to null clears the follow
 * state. Each LateUpdate projects a head point through the game camera to the screen, back through
 * the UI camera, and into the parent's local space. It parks the element off-screen when the
 * target is inactive, behind the camera or hidden. The head point is measured once and cached, and
 * the element stays at zero scale until then.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;

public class UIFollowTarget : MonoBehaviour
{
    public bool isNpc;
    public bool isPet;
    public float modelHei;
    public Camera uiCamera;
    public Camera gameCamera;
    /// <summary>
    /// Fraction of Screen.height added to the local Y after projection: at 1080 pixels, 0.02 adds
    /// 21.6.
    /// </summary>
    public float pixelOffetPercentage;
    public bool isHide = false;
    public bool isZhanMa = false; //战马？

    private Transform mTrans;
    private Transform _target;
    private CharacterController targetChrtCtl;
    private Renderer targetRenderer;
    private MeshFilter targetMesh;
    private Vector3 hangPointLocalPosition;
    /// <summary>
    /// Set once the hang point is cached; clearing it makes the next LateUpdate measure the target
    /// again.
    /// </summary>
    public bool initHangPoint = false;

    public bool isGetHeadHangPoint = true;

    private Vector3 vet = Vector3.one;

    public Transform Target
    {
        get { return _target; }
        set
        {
            _target = value;
            if (_target != null)
	        {
		       setFollowInfo();
	        }
	        else
	        {
		       ResetFollowInfo();
	        }
        }
    }
    
    void Awake()
    {
        mTrans = transform;
        // Zero scale hides the element until HangPointLocalPosition first runs and restores scale
        // one.
        mTrans.localScale = new Vector2(0,0);
    }



    void setFollowInfo()
    {
        if (_target != null)
        {
            uiCamera = MainGame.currentMainGame.UICamera;
            gameCamera = MainGame.currentMainGame.m_MainCamera;
        }
        else
        {
            NKDebugTool.LogError("Expected to have 'target' set to a valid transform", this);
        }
    }

    /// <summary>
    /// Lazily cached lookup under the current _target; the cached component is kept until replaced,
    /// even if Target changes.
    /// </summary>
    CharacterController TargetChrtCtl
    {
        get
        {
            if (null == targetChrtCtl)
            {
                targetChrtCtl = _target.GetComponentInChildren<CharacterController>(true);
            }
            return targetChrtCtl;
        }
    }

    Renderer TargetRenderer
    {
        get
        {
            if (null == targetRenderer)
            {
                targetRenderer = _target.GetComponentInChildren<Renderer>();
            }
            return targetRenderer;
        }
    }

    MeshFilter TargetMesh
    {
        get
        {
            if (null == targetMesh)
            {
                targetMesh = _target.GetComponentInChildren<MeshFilter>();
            }
            return targetMesh;
        }
    }

    /// <summary>
    /// The height always lands between 2.2 and 2.4: a bounds top 1.8 above the target gives 2.2,
    /// and a top at 3.0 gives 2.4. It returns zero when isGetHeadHangPoint is off or no renderer or
    /// mesh is found.
    /// </summary>
    Vector3 GetHeadHangPoint()
    {
        if (isGetHeadHangPoint)
        {
            if (TargetRenderer)
            {
                // Renderer bounds are in world space, so the target's Y is subtracted to get the
                // height above it.
                float height = Mathf.Max(1.6f, Mathf.Max(2.2f, TargetRenderer.bounds.center.y + TargetRenderer.bounds.extents.y - Target.position.y));
                height = height > 2.4f ? 2.4f : height;
                return new Vector3(0f, height, 0f);
            }
            else if (TargetMesh)
            {
                // Mesh bounds are local to the mesh, so no target offset is subtracted here.
                float height = Mathf.Max(1.6f, Mathf.Max(2.2f, TargetMesh.mesh.bounds.center.y + TargetMesh.mesh.bounds.extents.y));
                height = height > 2.4f ? 2.4f : height;
                return new Vector3(0f, height, 0f);
            }
            else
            {
                return Vector3.zero;
            }
        }
        return Vector3.zero;
    }

    void LateUpdate()
    {
        // Nothing is updated while the game camera is disabled or rendering into a texture; a lost
        // target also deactivates the element.
        if (null == _target || !gameCamera.enabled
            || null != gameCamera.targetTexture)
        {
            if (null == _target)
            {
                gameObject.SetActive(false);
            }
            return;
        }

        if (!_target.gameObject.activeSelf)
        {
            // An inactive target parks the element far off-screen in world space, writing the
            // position only when it differs.
            if (mTrans.position != new Vector3(-1000, -1000, -1000))
            {
                mTrans.position = new Vector3(-1000, -1000, -1000);
            }
            return;
        }

        Vector3 position = _target.position + HangPointLocalPosition;

        // NPCs with no cached CharacterController, and all pets, use modelHei plus 0.1 instead of
        // the measured hang point.
        if (isNpc && !targetChrtCtl)
        {
            position = _target.position;
            position.y += modelHei + 0.1f;
        }
        if (isPet)
        {
            position = _target.position;
            position.y += modelHei + 0.1f;
        }
        Vector3 targetDir = position - gameCamera.transform.position;
        // Only horizontal directions are compared. A negative dot product of the flattened
        // camera-to-target vector and the flattened camera forward puts the target behind the
        // camera, where a screen projection would be mirrored.
        if (Vector3.Dot(targetDir - targetDir.y * Vector3.up, gameCamera.transform.forward - gameCamera.transform.forward.y * Vector3.up) < 0)
        {
            // 当名称出现在摄像机背后时
            mTrans.localPosition = new Vector3(0, 1000, 0);
        }else{
            // The game camera's screen point becomes a world point for the UI camera; a NaN result
            // skips the frame and keeps the last position.
            position = gameCamera.WorldToScreenPoint(position);
            if (float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z))
            {
                return;
            }

            position = uiCamera.ScreenToWorldPoint(position);
            if (float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z))
            {
                return;
            }

            // Converted to the parent's local space and flattened to z 0, so the element lies in
            // the UI plane.
            position = mTrans.parent.InverseTransformPoint(position);
            position.z = 0f;
            position.y += Screen.height * pixelOffetPercentage;
            // Hidden elements are still projected but placed at local Y 1000.
            if (isHide)
            {
                mTrans.localPosition = new Vector3(0, 1000, 0);
            }
            else
            {
                mTrans.localPosition = position;
            }
            
        }


    }

    /// <summary>
    /// First access measures the head point, adds the flyOffset of the sprite found by the target's
    /// name, caches the sum and reveals the element.
    /// </summary>
    Vector3 HangPointLocalPosition
    {
        get
        {
            if (!initHangPoint)
            {
                mTrans.localScale = Vector2.one;
                
                hangPointLocalPosition = GetHeadHangPoint();
                initHangPoint = true;
                float flyOffset = 0;
                var refSprite = GameGlobal.FindSprite(_target.name);
                if (refSprite != null)
                {
                    flyOffset = refSprite.flyOffset;
                }
                hangPointLocalPosition.y += flyOffset;
            }

            return hangPointLocalPosition;
        }
    }
    
    /// <summary>
    /// Clears the target, cameras and flags; initHangPoint and the cached components are left as
    /// they are.
    /// </summary>
    public void ResetFollowInfo()
    {
        _target = null;
        uiCamera = null;
        gameCamera = null;
        isHide = false;
        isZhanMa = false;
    }

    public void ShowDisPlay()
    {
        isHide = false;
    }

    public void HideDisPlay()
    {
        isHide = true;
    }
}
