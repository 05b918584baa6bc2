/*
 * One row of the battle score list, as a Unity component. Awake caches the row's child widgets by
 * path, hides the occupation text and applies the language texts. SetContent then fills the row
 * for one player, choosing the striped background, the occupation icon and the text color.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class AncientBattleScoreItem : MonoBehaviour
{
    private Image _Image_BGLeft;
    private Image _Image_BGRight;
    private Image img_occupation;
    private Text txt_occupation;
    private Text txt_name;
    private Text txt_fightScore;
    private Text txt_otherScore;
    private Text txt_totalScore;
    private Color[] colors = new Color[4]{
            new Color(13f/255f,28f/255f,36f/255f,1f),
            new Color(11f/255f,47f/255f,63f/255f,1f),
            new Color(64f/255f,10f/255f,10f/255f,1f),
            new Color(35f/255f,14f/255f,13f/255f,1f),
        };

    private void Awake()
    {
        _Image_BGLeft = this.transform.Find("ImageLeft").GetComponent<Image>();
        _Image_BGRight = this.transform.Find("ImageRight").GetComponent<Image>();
        img_occupation = this.transform.Find("img_occupation").GetComponent<Image>();
        txt_occupation = this.transform.Find("img_occupation/txt_occupation").GetComponent<Text>();
        txt_occupation.gameObject.SetActive(false);
        txt_name = this.transform.Find("wanjia").GetComponent<Text>();
        txt_fightScore = this.transform.Find("zhandoufen").GetComponent<Text>();
        txt_otherScore = this.transform.Find("qitafen").GetComponent<Text>();
        txt_totalScore = this.transform.Find("zongfen").GetComponent<Text>();
        
        LanguagesManager.Instance.SetTextsInChildren(this.transform);
    }

    public void SetContent(int index, bool isLeft, PalaeoidPlayerInfor info)
    {
        // Stripes are mirrored between the two sides: on the left, even rows show ImageLeft, and
        // on the right, even rows show ImageRight. Row 3 on the left therefore shows ImageRight.
        if(isLeft)
        {
            _Image_BGLeft.gameObject.SetActive(index % 2 == 0);
            _Image_BGRight.gameObject.SetActive(index % 2 == 1);
        }
        else
        {
            _Image_BGLeft.gameObject.SetActive(index % 2 == 1);
            _Image_BGRight.gameObject.SetActive(index % 2 == 0);
        }

        // Only occupations 0 to 3 set an icon; any other value leaves whatever sprite the image
        // already had.
        switch(info.occupation)
        {
            case 0:
                img_occupation.LoadSprite("ancientbattle","zhan");
                txt_occupation.text = string.Empty;
                break;
            case 1:
                img_occupation.LoadSprite("ancientbattle", "fa");
                txt_occupation.text = string.Empty;
                break;
            case 2:
                img_occupation.LoadSprite("ancientbattle", "ci");
                txt_occupation.text = string.Empty;
                break;
            case 3:
                img_occupation.LoadSprite("ancientbattle", "nai");
                txt_occupation.text = string.Empty;
                break;
        }
        
        
        string color = "<color=#ffffff>{0}</color>";
        // The local player's own row uses a different color, and every other row is white.
        if(info.roleID==GameGlobal.Data.RoleID)
        {
            color = "<color=#71d3aa>{0}</color>";
        }
        txt_name.text = string.Format(color, info.name);
        txt_fightScore.text = string.Format(color, info.fightpoint);
        txt_otherScore.text = string.Format(color, info.restspoint);
        // The total is computed here rather than read from the data, so fightpoint 120 and
        // restspoint 30 show 150.
        txt_totalScore.text = string.Format(color, (info.fightpoint + info.restspoint));
    }
}
