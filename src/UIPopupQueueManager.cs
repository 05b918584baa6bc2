/*
 * Keeps two queues of popup requests, a center one and a right one, and opens at most one popup
 * per queue at a time. CheckState scans each list from its last index and runs the callback of the
 * first waiting entry, unless a drama, guide, scene change, dialog or similar state blocks it. A
 * started entry halts its queue until a caller passes the same name to SetPopUpFinish. Some popup
 * types pause auto path-finding when they open, and finishing a center entry restarts it.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;

public class UIPopupQueueManager {
	/// <summary>
	/// Set when opening a popup stopped auto path-finding; SetPopUpFinish reads it to decide
	/// whether to restart, and Clear resets it without restarting.
	/// </summary>
	public bool autoFindRoadPause = false;

    public enum UIPopupStateEnum {
        None = 0,
        Start,
        End,
        // The names callers queue with: each is a waiting entry, which CheckState opens in turn.
        Normal = None,
        Pending = None,
        WaitDrama = None,
        BEFORE_MAINPAGE = None
    }

    public class UIPopupQueue {
        public PopupUIType name;
        public UIPopupStateEnum popupState;
        public EventArgs args;
        public UIPopupQueueCallBack popupQueueCallBack;

        public UIPopupQueue(PopupUIType _name, UIPopupStateEnum _popupState, EventArgs _args, UIPopupQueueCallBack _popupQueueCallBack) {
            name = _name;
            popupState = _popupState;
            args = _args;
            popupQueueCallBack = _popupQueueCallBack;
        }
    }

    public delegate void UIPopupQueueCallBack(EventArgs args);

    private static UIPopupQueueManager _instance = null;
    public static UIPopupQueueManager Instance {
        get {
            if (_instance == null) {
                _instance = new UIPopupQueueManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Both lists are scanned from the last index backwards, so the tail entry is the next to open.
    /// </summary>
    private List<UIPopupQueue> CenterPopup = new List<UIPopupQueue>();
    private List<UIPopupQueue> RightPopup = new List<UIPopupQueue>();

    public void Update() {
        CheckState(CenterPopup);
        CheckState(RightPopup);
    }

    private void CheckState(List<UIPopupQueue> popup) {
        // Returns early only when both lists are empty, whichever list was passed in.
        if (CenterPopup == null || CenterPopup.Count == 0) {
            if (RightPopup == null || RightPopup.Count == 0) {
                return;
            }
        }

        // While any of these holds, nothing opens and entries wait for a later call.
        if (!UIFramework.Core.UIManager.Instance.UIInitDone || GameGlobal.Data == null || GameGlobal.Data.roleData == null
            || !GameGlobal.Data.PlayGame || DramaManager.Share.IsPlaying || GuideManager.IsPlaying2()
            || UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView, true) ||
            (GameSceneNode.Instance != null && GameSceneNode.Instance.bChangeSceneStart_) || ChangeMapMgr.Share.IsChanging
            || MainUIView.Instance.IsEnjoying || WorldSystem.Instance.isTransformation || SwornPlayManager.Instance.InPlayCG
            || UISystem.IsUIOpen(UIFramework.UIType.FateWheelPopView, true)) {
            return;
        }

        // Example: [A(None), B(End), C(Start)] returns at C at once; [A(None), B(End)] removes B,
        // then opens A and returns.
        for (int i = popup.Count - 1; i > -1; i--) {
            switch (popup[i].popupState) {
                case UIPopupStateEnum.None:
                    // Marked Start before the callback runs; with a null callback the entry still
                    // blocks the list until SetPopUpFinish.
                    popup[i].popupState = UIPopupStateEnum.Start;
                    if (popup[i].popupQueueCallBack != null) {
                        if (popup[i].name == PopupUIType.TaskSectionView || popup[i].name == PopupUIType.SwitchQualityView ||
                            popup[i].name == PopupUIType.PetChooseView  ||
                            popup[i].name == PopupUIType.ShowPKMessageBox || popup[i].name == PopupUIType.LabaPopView ||
                            popup[i].name == PopupUIType.StoneChooseView || popup[i].name == PopupUIType.CommonCountDownUIView ||
                            popup[i].name == PopupUIType.ShowPKMessageBox || popup[i].name == PopupUIType.PKView ||
                            popup[i].name == PopupUIType.TaskGoShopPopView || popup[i].name == PopupUIType.ShouChongFirstView ||
                            popup[i].name == PopupUIType.ShouChongDailyView || popup[i].name == PopupUIType.LabaTipsView ||
                            popup[i].name == PopupUIType.MasterPopupUIView) {
                            // Only these types stop a running auto path-finding and set the flag
                            // that later restarts it.
                            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding) {
                                autoFindRoadPause = true;
                                WorldSystem.Instance.StopAutoFindRoad(true);
                            }
                        }
                        
                        popup[i].popupQueueCallBack(popup[i].args);
                    }
                    return;
                case UIPopupStateEnum.Start:
                    return;
                case UIPopupStateEnum.End:
                    popup.Remove(popup[i]);
                    break;
            }
        }
    }

    public void AddPopup(UIPopupQueue popUp, bool sameNameDontAdd = false, bool isCenter = true) {
        if (isCenter) {
            AddPopup(isCenter, CenterPopup, popUp, sameNameDontAdd);
        } else {
            AddPopup(isCenter, RightPopup, popUp, sameNameDontAdd);
        }
    }

    private void AddPopup(bool isCenter, List<UIPopupQueue> popupList, UIPopupQueue popUp, bool sameNameDontAdd = false) {
        // A waiting entry of the same name is overwritten in place; a started one stays and the
        // new request is dropped; neither case sorts.
        if (sameNameDontAdd) {
            for (int i = popupList.Count - 1; i > -1; i--) {
                if (popupList[i].name == popUp.name) {
                    if (popupList[i].popupState != UIPopupStateEnum.Start) {
                        popupList[i] = popUp;
                    }
                    return;
                }
            }
        }

        // Inserting at the front makes the right queue first-in first-out, since scanning starts
        // at the tail.
        popupList.Insert(0, popUp);

        //根据权重调整
        if (isCenter) {
            // Names valued 100 or more skip sorting and stay at the front, so they open after
            // everything already queued.
            if ((int) popUp.name >= 100) {
                return;
            }

            // Descending order puts the smallest value at the tail, which opens first: adding 10
            // to [5, 20] gives [10, 5, 20], sorted [20, 10, 5], so 5 opens next.
            popupList.Sort((x, y) => ((int) y.name).CompareTo((int) x.name));

            for (int i = 0; i < popupList.Count; i++) {
                //非中断队列置队尾
                if (popupList[i].popupState == UIPopupStateEnum.Start) {
                    // The started entry goes back to the tail, so CheckState meets it first and
                    // the queue stays blocked.
                    UIPopupQueue temp = popupList[i];
                    popupList.Remove(temp);
                    popupList.Add(temp);
                    break;
                }
            }
        }
    }

    
    
    //移除完成状态
    public void SetPopUpFinish(PopupUIType name) {
        // Only the last matching center entry is removed; the right list is searched only when no
        // center entry matches.
        for (int i = CenterPopup.Count - 1; i > -1; i--) {
            if (CenterPopup[i].name == name) {
                CenterPopup[i].popupState = UIPopupStateEnum.End;
                CenterPopup.Remove(CenterPopup[i]);

                if (autoFindRoadPause) {
                    autoFindRoadPause = false;
                    // Set before rescanning so that a pause-listed popup opened by CheckState sees
                    // auto-finding as active and sets the flag again.
                    GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;

                    CheckState(CenterPopup);
                    CheckState(RightPopup);

                    // Restarts only when no popup opened just now paused it again.
                    if (!autoFindRoadPause) {
                        TaskManager.AutoFindRoad(TaskManager.taskInfo, 2000);
                    }
                }
                return;
            }
        }

        for (int i = RightPopup.Count - 1; i > -1; i--) {
            if (RightPopup[i].name == name) {
                RightPopup[i].popupState = UIPopupStateEnum.End;
                RightPopup.Remove(RightPopup[i]);
                return;
            }
        }
    }
    /// <summary>
    /// True while a drama plays or the player is transformed; the queues are not consulted.
    /// </summary>
    public bool IsBeasyForFollow() {
        if (DramaManager.Share.IsPlaying || WorldSystem.Instance.isTransformation) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the started center popup is one of these five types.
    /// </summary>
    public bool IsBeasyForAutoFindRoad() {
        UIPopupQueue popupUI = GetPopupingUI();
        if (popupUI != null) {
            if (popupUI.name == PopupUIType.LabaPopView ||
                popupUI.name == PopupUIType.PKView ||
                popupUI.name == PopupUIType.ShowPKMessageBox ||
                popupUI.name == PopupUIType.TaskGoShopPopView ||
                popupUI.name == PopupUIType.CommonCountDownUIView) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first started center entry from index 0, or null; the right queue is not
    /// checked.
    /// </summary>
    public UIPopupQueue GetPopupingUI() {
        for (int i = 0; i < CenterPopup.Count; i++) {
            if (CenterPopup[i].popupState == UIPopupStateEnum.Start) {
                return CenterPopup[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Drops both queues without calling any callback or restarting auto path-finding.
    /// </summary>
    public void Clear() {
        autoFindRoadPause = false;
        CenterPopup.Clear();
        RightPopup.Clear();
    }

    /// <summary>
    /// Leaves the center queue and autoFindRoadPause as they are.
    /// </summary>
    public void ClearRightPopup() {
        RightPopup.Clear();
        QuickEquipView.QuickEquipList.Clear();
    }
}
