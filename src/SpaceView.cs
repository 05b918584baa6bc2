/*
 * Holds the state of a space screen built on BaseView: references to UI widgets grouped by panel
 * (space tabs, profile header, mood editor, comment details, forwarding, hot list, own space, help
 * hall, settings, message board, flower sending), numeric limits, flags, and lookup tables from
 * ids to spawned GameObjects. The only logic here is the curr_input property, whose setter copies
 * the assigned InputField's characterLimit into curr_input_charslimit so the two stay in step.
 * currImage and currSelectType are static, so every SpaceView instance shares them.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using Spine;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SpaceView : BaseView
{
    #region 页签类型
    /// <summary>
    /// Has no initialiser, so it holds OpenType's zero value until something assigns it.
    /// </summary>
    private OpenType currOpenType;
    #endregion

    #region 动态申请加限制
    /// <summary>
    /// These are initial values in ordinary mutable fields, not constants, so they can be
    /// overwritten at run time.
    /// </summary>
    private int _SpaceOpenLevel = 30;
    private int _SpaceViewCount = 10;
    #endregion

    #region 相册大小限制
    /// <summary>
    /// All three limits are declared in one statement and each starts at 10.
    /// </summary>
    private int _SpaceAutographMaxStr = 10,
        _SpaceMoodMaxStr = 10,
        _SpaceCommentMaxStr = 10;
    /// <summary>
    /// Null until assigned.
    /// </summary>
    private SpaceSafeClientData _spaceSafeClientData;
    #endregion

    /// <summary>
    /// Starts at 2 rather than the int default of 0.
    /// </summary>
    private int curr_type = 2;//当前是哪个类型的界面
    #region 全局物体
    private Transform group_space,    //空间页面
        group_self,           //自己的动态
        group_platform,       //平台
        group_leave_message,      //留言板
        group_hot,            //今日热点
        group_set;            //空间设置（设置）
    private Transform other_group_get_more;
    private GameObject other_img_arrow;
    private GameObject space_txt_tip;
    private Toggle tog_space, tog_leave_message, tog_hot;
    private Button btn_write_mood,       //写说说
        btn_my_space,         //我的空间
        btn_add_follow,       //关注
        btn_add_friend;       //加好友
    #endregion

    #region 头部物体
    private InputField input_sign;
    private Text show_text;
    private RawImage img_head;//头部 个性签名

    private Texture blackTexture;

    private Image img_occ_head,    //职业头像
        job_icon;             //职业图
    private Button btn_occ_head,   //职业头像
        btn_relation,         //关系
        btn_custom_head,      //自定义头像
        btn_edit_head;        //编辑头像

    private Text txt_head_tips,     //个性签名 温馨提示
        txt_name,             //名字
        txt_lvl,              //等级
        txt_title,            //称号
        txt_place,            //位置
        txt_guild;            //公会

    private Button btn_edit_place;

    private bool canChangeHead = true;
    #endregion

    #region 图片选择大图
    private GameObject group_pop;
    #endregion

    #region 写说说物体
    private Transform tf_write_mood;

    private Button btn_queding,//确定
        btn_quxiao,           //取消
        btn_img1, btn_img2, btn_img3, btn_close;         //按钮

    private InputField input_mood,         //输入说说
        input_splace;         //输入位置
    private Button btn_send_edit_place;//发送修改位置

    #endregion

    #region 免登陆部分

    private Button btn_auto_get,
        btn_camera,
        btn_album;
    #endregion

    #region 新语句部分

    private GameObject my_space_cell;

    private Transform my_space_parent;

    private SpaceCommentClinetData reyRole;

    /// <summary>
    /// Starts at 0 until a reply target is set.
    /// </summary>
    private int replly_roleid = 0;

    /// <summary>
    /// Keeps 160 only until curr_input is first assigned. After that it mirrors the assigned
    /// field's characterLimit.
    /// </summary>
    private int curr_input_charslimit = 160;

    private string[] btns;

    /// <summary>
    /// Keyed by string. Dictionary.Add throws on a duplicate key, while assigning through the
    /// indexer overwrites the existing entry.
    /// </summary>
    private Dictionary<string, RawImage> dic_raw_list = new Dictionary<string, RawImage>();

    Space_ScrollRect my_sp_scrollRect;
    #endregion

    #region 表情

    private Transform tr_emojiContainer;
    private GameObject obj_emoji;
    private GameObject prefabEmoji;
    private GameObject go_mood;
    private GameObject go_splace;
    private int maxLength = 16;
    #endregion

    private InputField _currinputtxt;
    /// <summary>
    /// The setter stores the field and then reads its characterLimit, so the value assigned must
    /// not be null. For example, assigning a field whose characterLimit is 60 changes
    /// curr_input_charslimit from 160 to 60. In Unity, a characterLimit of 0 means no limit, so a
    /// value of 0 is copied as 0.
    /// </summary>
    private InputField curr_input
    {
        get
        {
            return _currinputtxt;
        }
        set
        {
            _currinputtxt = value;

            curr_input_charslimit = _currinputtxt.characterLimit;
        }
    }

    private Transform _coinPoint;
    /// <summary>
    /// Maps a long id to the GameObject spawned for it. Each id can hold only one object.
    /// </summary>
    private Dictionary<long, GameObject> dic_all_comment = new Dictionary<long, GameObject>();

    #region Spine

    private Spine.Unity.SkeletonGraphic spaceTabGraphic;
    #endregion

    #region 大图展示

    RawImage img_show_photo;

    /// <summary>
    /// Because it is static, every SpaceView instance shares it. It keeps the last RawImage
    /// assigned until it is reassigned.
    /// </summary>
    public static RawImage currImage;//大图当前应该填充的图片容器

    /// <summary>
    /// Static like currImage. It starts as None, and HeadIcon marks that the chosen image is meant for
    /// the head picture rather than a photo (SelectImgType is in SpaceView.SendFlowerAndTypes.cs).
    /// </summary>
    public static SelectImgType currSelectType = SelectImgType.None;//点击区分头像

    /// <summary>
    /// Starts false.
    /// </summary>
    private bool isChangeHead = false;
    #endregion

    #region 评论详情

    Transform group_details;
    Transform details_comm_cell,//评论物体
        details_comm_parent;    //父物体
    Transform tf_right,         //右边面板
        tf_tools;              //下方功能

    Button btn_details_back;//返回

    InputField input_comm;  //输入评论

    Text txt_tips;     //温馨提示

    Transform tf_comment;

    Space_ScrollRect details_comment_scroll;

    Space_ScrollRect details_scroll;
    #endregion

    #region 评论详情的获取更多按钮

    Transform tf_get_more_comment;

    /// <summary>
    /// Starts false, so the comment list is not treated as fully loaded until this is set.
    /// </summary>
    bool isLastComment = false;
    #endregion

    Transform up_list,          //上方列表
        img_list,//上方列表容器
        group_content;          //留言板容器

    Image img_comment_arrow;

    Button btn_comm_emoji;
    private GameObject mood_obj;

    /// <summary>
    /// Starts false.
    /// </summary>
    private bool _isHot = false;

    private SpaceMoodClinetData detail_mood;
    #region 转发面板

    Transform detail_trans;
    Transform write_forward;                //转发面板
    Button forward_closeBtn,                   //关闭
        forward_sureBtn,//确认
        forward_canelBtn, forward_emojiBtn;
    Image forward_roleIcon;
    Text forward_roleTxt;
    LinkImageText forward_linkTxt;
    InputField forward_inputTxt;
    LinkImageText forward_moodTxt;
    SpaceMoodClinetData forwardMood;
    #endregion

    bool isOnForward = false;

    private int maxLengthForward;

    private Transform write_forward_trans;

    bool isOnforwardClick;
    #region 热点
    Space_ScrollRect hot_scrollRect;
    Transform hot_parent;

    Image hot_arrow;
    Button all_serverBtn,//全服按钮
        local_serverBtn;//本服按钮
    GameObject hot_desTxt;
    GameObject hot_group_get_more;

    /// <summary>
    /// Has no initialiser, so it starts at serverType's zero value.
    /// </summary>
    private serverType curserverType;
    #endregion

    //热点里顶的点赞数据
    bool isLastMood = false;
    Transform curLikeList;
    SpaceMoodClinetData curLikeMood;
    private int curLoadImgNum;
    public LikeTpye curLikeType;
    #region 自己的空间

    bool isLastSelfMood = false;

    Space_ScrollRect my_self_scrollRect;

    Transform self_parent;

    Button btn_friend_space,//好友空间
        btn_self_write_mood; //写说说

    Text txt_self_tips;

    Image img_self_arrow;
    GameObject self_group_get_more;

    bool is_txt_self_tips = false;
    bool is_self_group_get_more = false;

    /// <summary>
    /// This table is separate from dic_all_mood, so the own-space list and the general list track
    /// their spawned objects independently. The same mood id can appear in both tables.
    /// </summary>
    Dictionary<long, GameObject> dic_self_all_mood = new Dictionary<long, GameObject>();
    #endregion

    Transform selfSpace_trans;

    #region 求助大厅
    Button solicitBtn, historyBtn;
    Transform solicitList;
    Button solicit_returnBtn;
    GameObject solicit_cellItem;
    Transform solicit_Contain;
    GameObject solicit_desTxt;
    GameObject solicit_arrowImg;

    Transform historyList;
    Button history_returnBtn;
    GameObject history_cellItem;
    Transform history_Contain;
    GameObject history_desTxt;
    GameObject history_arrowImg;
    GameObject history_group_get_more;

    /// <summary>
    /// Maps an int key to a long value. It starts empty.
    /// </summary>
    Dictionary<int, long> historyListDict = new Dictionary<int, long>();
    #endregion

    #region 设置相关

    Toggle settog0;
    Toggle settog1;
    Toggle settog2;
    Toggle settog3;
    Toggle settog4;
    /// <summary>
    /// Fixed length of 4, so the valid indices are 0 to 3. Every element starts at 0.
    /// </summary>
    public int[] spaceSetArr = new int[4];
    /// <summary>
    /// Starts false because it has no initialiser.
    /// </summary>
    bool isFirstOpen;//第一次打开界面
    #endregion
    #region 热点
    Button hot_closeMask,//关闭遮罩
        hot_closeBtn;//关闭按钮
    /// <summary>
    /// Maps an int key to a long value. It starts empty.
    /// </summary>
    Dictionary<int, long> flowerlastDict = new Dictionary<int, long>();
    #endregion

    Transform group_set_trans;

    Dictionary<long, GameObject> dic_all_mood = new Dictionary<long, GameObject>();
    Dictionary<long, GameObject> dic_list_comment = new Dictionary<long, GameObject>();
    /// <summary>
    /// Both strings start empty rather than null, so comparing or measuring them before their first
    /// assignment does not need a null check.
    /// </summary>
    string oldMoodStr = string.Empty;
    string strlimit = string.Empty;

    /// <summary>
    /// Maps an int key to a long value. It starts empty, like historyListDict and flowerlastDict.
    /// </summary>
    Dictionary<int, long> hot_listDict = new Dictionary<int, long>();
    #region 留言板

    bool isLastLM = false;
    Space_ScrollRect my_lm_scrollRect;

    Transform lm_parent;

    Button btn_lm_send_msg,     //发送留言
        btn_send_flower;       //送花
    Text txt_send_flower_tips;

    GameObject group_Messag_btn;
    Button btn_settings,//网络设置
        btn_settings2;//网络设置
    Text txt_lm_tips;

    Transform group_lm_btns;
    Transform group_lm_comment;

    InputField input_leave_Message;

    Text txt_leave_message_tips;

    GameObject lm_cell;

    int replly_lm_roleid = 0;

    Dictionary<long, GameObject> dic_all_leave_massage = new Dictionary<long, GameObject>();

    /// <summary>
    /// Has the same starting value as curr_input_charslimit, but it is a separate field. Changing
    /// one does not change the other.
    /// </summary>
    int maxLengthLevel = 160;

    /// <summary>
    /// Holds one flag per LastMsg key. It starts empty, so reading a key through the indexer before
    /// that key has been stored throws KeyNotFoundException.
    /// </summary>
    Dictionary<LastMsg, bool> isLastMsgDict = new Dictionary<LastMsg, bool>();

    #region 留言详情
    GameObject main,//主界面
            star,   //点赞
            gift,   //打赏
            flower, //鲜花
            sendflower ;//弹窗送花
    Button btn_star,//点赞按钮
        btn_gift,  //打赏按钮
        btn_flower;//送花按钮
    Text starhasTxt, gifthasTxt, flowerhasTxt;
    GameObject msg_group_get_more;//获取更多

    Image msg_img_arrow;
    private SpaceLeavMessClientData _leaveMessageData;

    #region 点赞详情
    GameObject starcellItem;
    Transform starContent;
    GameObject starImgArrow;
    Button btn_star_return;//返回按钮
    GameObject stardesTxt;
    #endregion
    #region 打赏
    Button gift_closeBtn,//关闭按钮
        gift_plusBtn,//加号按钮
        gift_subBtn, //减号按钮
        gift_canelBtn, //取消按钮
        gift_sureBtn;  //确定按钮
    InputField gift_num_input,//数量输入
        gift_total_input,  //总计输入
        gift_money_input;  //银币输入
    #endregion
    #region 鲜花赠礼
    Button flower_btn_return;//返回
    Transform flowerContent;
    GameObject flowerImgArrow;
    GameObject flowerCellItem;
    GameObject flowerdesTxt;
    GameObject flower_group_get_more;
    #endregion
    #region 送花弹窗

    Button sendflower_closeBtn;
    /// <summary>
    /// Starts at 0 because it has no initialiser.
    /// </summary>
    int m_iNowSelectGoodID;
    Button sendflower_plusBtn,//加号按钮
        sendflower_subBtn,//减号按钮
        sendflower_sendBtn,//送花按钮
        sendflower_getmoreBtn;//获取更多
    Transform sendflower_cellItem,//生成物体
        sendflower_Content;//父物体
    ScrollRect sendflower_Scroll;
    Text sendflower_hasnumTxt, //拥有数量
        sendflower_sendnumTxt, //发送数量
        sendflower_nameTxt; //名称
    Image sendflower_flowerIcon;//鲜花图片
    #endregion
    #endregion

    Transform levee_message_trans;

    #endregion
    #region 送花

    /// <summary>
    /// Null until goods are chosen for sending.
    /// </summary>
    private GoodsData cur_sendflower_goodsData;

    /// <summary>
    /// Together with cur_sendflower_goodsData and cur_sendflower_select, this holds the current
    /// flower-sending selection. Each of the three is null until set.
    /// </summary>
    GoodNode cur_sendflower_goodNode;
    GameObject cur_sendflower_select;
    #endregion
}
