/// <summary>
/// Client-to-server command ids of the arena, task and keep-alive requests (ids the code gives elsewhere are kept; the others are numbered from 20000, a request and its reply sharing one id).
/// </summary>
public enum CommandID
{
    CMD_JINGJICHANG_REMOVE_CD = 594,
    CPP_SPRITE_GET_JJC_JUNXIAN_LEAVE = 20640,
    CPP_JINGJI_START_FIGHT = 644,
    CPP_JINGJI_CHALLENGE_END = 590,
    CPP_GET_JINGJI_CHALLENGEINFOLIST = 20641,
    CMD_REQUEST_ARENARANKLIST = 1052,
    CMD_C2S_ARENA_REPLACESKILL = 20642,
    CPP_JINGJI_GETJINGJICHANGINFO = 20643,
    CPP_ARENA_GOTOSAFEMAP = 1068,
    CPP_SPRITE_GET_GOODS_BYDBID = 20644,
    CPP_SHOW_PETS_BYDBID = 20645,
    CMD_KEEP_ALIVE = 20646,
    CPP_SPRITE_GUIDE_STEP = 20647,
    CPP_TASK_COMPLETE = 20632,
    CPP_TASK_LEVEL_SHARE_AUTOSHOW = 20648,
}
