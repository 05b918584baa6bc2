/*
 * Serializable types that JsonUtility fills from the server-list, stop-announcement and
 * single-server-status responses; each public field name must match its JSON key.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;

[Serializable]
public class ServerListData {

    /// <summary>
    /// Zones and servers arrive nested: each zone holds its own serverItem list.
    /// </summary>
    public List<zone> zone;

    public List<role> role;
}

[Serializable]
public class zone
{
    public int id;

    public string name;

    public List<serverItem> server;
}


[Serializable]
public class serverItem
{
    public int sid;

    //区服名称  
    public string name;

    //运营渠道 
    public int aid;

    //服务器ip 
    public string ip;
    //服务器端口
    public int port;
    //gate ip
    public string gip;
    //gate 端口
    public int gport;
    //服务器人数 
    public int online;

    //最新服务器，红色的
    public bool isnew;

    //服务器繁忙，橙色的
    public bool up;

    //状态 
    public int status;
    //停服时间 
    public int stoptime;
    //开服时间  
    public int opentime;
}

[Serializable]
public class StopAnnounceInfo
{
    /// <summary>
    /// error_code 0 marks success; ServerListDataManager checks it before using the other fields.
    /// </summary>
    public int error_code;
    public string error_reason;
    public string title;
    public string stop_announce;
}

[Serializable]
public class SingleServerItem
{
    public int error_code;
    public string error_reason;
    public int status;
}
