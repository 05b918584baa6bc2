/*
 * Keeps a minimap marker in step with a role or a fixed spot by turning world coordinates into
 * minimap UI positions through MapView.WorldPos2UIPos. Setting RoleId resolves the tracked game
 * object, and Update either snaps the marker to the stored WaitMoveT or follows that object's x
 * and z. ChangeType and OnChangeType share one mapping from marker type to sprite index.
 * SetNotUpdate(true) skips exactly one Update.
 */
using UnityEngine.UI;
using UnityEngine;
using TeldeRia.Client.Kernel;

public class MapCell : MonoBehaviour
{
    private int roleid;

    public int RoleId
    {
        get { return roleid; }
        set
        {
            roleid = value;
            // The lookup may return null; Update retries it every frame until it finds an object.
            RoleGameObject = GameSystem.Instance.GetGameObject(roleid);
        }
    }

    public Vector2 MapSize { get; set; }
    public Vector2 MiniMapSize { get; set; }

    public MapView.SelectType type { get; set; }

    private GameObject RoleGameObject;

    private void Awake()
    {
    }

    private void OnMove(int roleId, Vector2 toPos)
    {
        if (roleId == RoleId)
        {
            // Incoming coordinates are scaled by 0.001, so (12000, 5000) becomes world x 12, z 5
            // before conversion.
            toPos *= 0.001f;
            Vector2 uipos = MapView.WorldPos2UIPos(new Vector3(toPos.x, 0, toPos.y), MapSize, MiniMapSize);
            gameObject.transform.localPosition = uipos;
        }
    }

    private bool bNOtUpdate = false;

    void Update()
    {
        if (bNOtUpdate)
        {
            // The flag clears itself, so a single SetNotUpdate(true) suppresses only one frame.
            bNOtUpdate = false;
            return;
        }

        // Npc, Teleport and None markers return early while the marker sits exactly on WaitMoveT.
        if ((type == MapView.SelectType.Npc || type == MapView.SelectType.Teleport ||
             type == MapView.SelectType.None) &&
            gameObject.transform.localPosition.x == WaitMoveT.x &&
            gameObject.transform.localPosition.y == WaitMoveT.y)
        {
            return;
        }

        // Teleport and None markers stay pinned to WaitMoveT, while an Npc marker that is off
        // WaitMoveT falls through and follows its role object.
        if (type == MapView.SelectType.Teleport || type == MapView.SelectType.None)
        {
            gameObject.transform.localPosition = WaitMoveT;
            return;
        }

        if (RoleGameObject == null)
        {
            RoleGameObject = GameSystem.Instance.GetGameObject(RoleId);
        }

        if (RoleGameObject == null)
        {
            return;
        }

        Vector2 uipos = MapView.WorldPos2UIPos(new Vector3(RoleGameObject.transform.position.x, 0,
                RoleGameObject.transform.position.z), MapSize, MiniMapSize);

        // An infinite result from the conversion leaves the marker where it is.
        if (float.IsInfinity(uipos.x) == false && float.IsInfinity(uipos.y) == false)
        {
            gameObject.transform.localPosition = uipos;
        }
    }

    public void SetNotUpdate(bool b)
    {
        bNOtUpdate = b;
    }

    public void SetCellPostion(Vector2 toPos)
    {
        toPos *= 0.001f;
        // Only stores the target; Update applies it later, and only for Npc, Teleport and None
        // markers.
        WaitMoveT = MapView.WorldPos2UIPos(new Vector3(toPos.x, 0, toPos.y), MapSize, MiniMapSize);
    }

    void OnRemove(int roleId)
    {
        if (roleId == RoleId)
        {
            Destroy(gameObject);
        }
    }

    Vector2 WaitMoveT;

    public void ChangeType(MapView.SelectType _type)
    {
        if (type == _type)
        {
            return;
        }

        // A type missing from the switch keeps -1, which is then passed to MapView.GetSprite.
        int picidx = -1;

        // Npc uses sprite 0, Monster and Role_R share 1, Teleport uses 2, and Route and Role_G
        // share 3.
        switch (_type)
        {
            case MapView.SelectType.Npc:
                picidx = 0;
                break;

            case MapView.SelectType.Monster:
                picidx = 1;
                break;

            case MapView.SelectType.Teleport:
                picidx = 2;
                break;

            case MapView.SelectType.Route:
                picidx = 3;
                break;

            case MapView.SelectType.Role_G:
                picidx = 3;
                break;

            case MapView.SelectType.Role_R:
                picidx = 1;
                break;
        }

        type = _type;
        transform.Find("Image").GetComponent<Image>().sprite = MapView.GetSprite(picidx);
    }

    private void OnChangeType(int roleId, MapView.SelectType _type)
    {
        // Events for other roles are ignored; otherwise this does the same work as ChangeType.
        if (roleId != RoleId)
        {
            return;
        }

        if (type == _type)
        {
            return;
        }

        int picidx = -1;

        switch (_type)
        {
            case MapView.SelectType.Npc:
                picidx = 0;
                break;

            case MapView.SelectType.Monster:
                picidx = 1;
                break;

            case MapView.SelectType.Teleport:
                picidx = 2;
                break;

            case MapView.SelectType.Route:
                picidx = 3;
                break;

            case MapView.SelectType.Role_G:
                picidx = 3;
                break;

            case MapView.SelectType.Role_R:
                picidx = 1;
                break;
        }

        type = _type;
        transform.Find("Image").GetComponent<Image>().sprite = MapView.GetSprite(picidx);
    }
}
