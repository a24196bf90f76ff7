/*
 * Shared constants: a solid blue UI colour (23, 130, 221 out of 255, alpha 1), analytics category
 * names each followed by the event keys grouped under them, and a flag and app credentials for the
 * 2.0 event statistics. Nothing here sends or records events; the values are plain data read by
 * other code.
 */
using UnityEngine;

/// <summary>
/// Most fields are public static but not readonly, so any code can reassign them at runtime; only
/// IS_NEW_UI and the four credential strings are readonly and fixed once the type initializes.
/// </summary>
public static class Constants
{
    //v1修改，去掉颜色渐变
    public static Color V1C_BLUE = new Color(23f / 255f, 130f / 255f, 221f / 255f);

    // 主页event 类
    public static string CATEGORY_OVERVIEW         = "category_overview";
    /// <summary>
    /// Overview-category keys; their values use a vr_ prefix rather than key_.
    /// </summary>
    public static string KEY_VR_PLAYER_ALL         = "vr_player_all";
    public static string KEY_WARNINGUI_CLICK       = "vr_warning_ui_click"; //新的安全警示语

    // 播放器event类 category_player
    public static string CATEGORY_PLAYER           = "category_player";
    /// <summary>
    /// Nine play-mode keys: one for each projection (sq, 180, 360), each alone and with an _lr and
    /// an _ud variant.
    /// </summary>
    public static string KEY_PLAYMOD_SQ            = "playmod_sq";
    public static string KEY_PLAYMOD_180           = "playmod_180";
    public static string KEY_PLAYMOD_360           = "playmod_360";
    public static string KEY_PLAYMOD_SQ_LR         = "playmod_sq_lr";
    public static string KEY_PLAYMOD_SQ_UD         = "playmod_sq_ud";
    public static string KEY_PLAYMOD_180_LR        = "playmod_180_lr";
    public static string KEY_PLAYMOD_180_UD        = "playmod_180_ud";
    public static string KEY_PLAYMOD_360_LR        = "playmod_360_lr";
    public static string KEY_PLAYMOD_360_UD        = "playmod_360_ud";
    //v1
    public static string KEY_PLAYER_LIST_BTN        = "key_player_list_btn";
    /// <summary>
    /// Player control keys whose values share the key_player_ prefix and end in _btn.
    /// </summary>
    public static string KEY_PLAYER_VOL_UP_BTN       = "key_player_vol_up_btn";
    public static string KEY_PLAYER_VOL_DOWN_BTN        = "key_player_vol_down_btn";
    public static string KEY_PLAYER_RELOC_BTN        = "key_player_reloc_btn";
    public static string KEY_PLAYER_LOCK_BTN        = "key_player_lock_btn";
    public static string KEY_PLAYER_BGP_OFF_BT        = "key_player_bgp_off_btn";
    public static string KEY_PLAYER_SETTING_BTN        = "key_player_setting_btn";
    public static string KEY_PLAYER_BRI_BTN        = "key_player_bri_btn";
    //v1
    public static string KEY_PLAYER_BACK_BTN        = "key_player_back_btn";
    public static string KEY_PLAYER_PAUSE_BTN        = "key_player_pause_btn";
    /// <summary>
    /// These two keys end in _move rather than _btn.
    /// </summary>
    public static string KEY_PLAYER_FF_MOVE        = "key_player_ff_move";
    public static string KEY_PLAYER_REW_MOVE        = "key_player_rew_move";
    /// <summary>
    /// Sits in the player block but keeps the playmod_ value prefix of the play-mode keys.
    /// </summary>
    public static string KEY_PLAYMOD_PCT           = "playmod_pct";

    // 用户操作event类 category_user_action
    public static string CATEGORY_USER_ACTION      = "category_user_action";
    /// <summary>
    /// User-action keys all carry a user_ prefix in their values.
    /// </summary>
    public static string KEY_USER_PLAY_LOCAL       = "user_play_local"; //本地视频点击
    public static string KEY_USER_PLAY_ONLINE      = "user_play_online";
    public static string KEY_USER_PLAY_OTHER       = "user_play_other";
    public static string KEY_USER_LOCAL_VIDEO      = "user_local_video"; //打开本地视频页
    public static string KEY_USER_NETWORK          = "user_network";

    // 视频event类 category_video
    public static string CATEGORY_VIDEO            = "category_video";
    /// <summary>
    /// Video-category values do not all follow one pattern; one uses stat_count_, so values cannot
    /// be derived from field names.
    /// </summary>
    public static string KEY_PLAY_VIA_VR           = "play_via_vr"; //眼镜中播放个数
    public static string KEY_PLAY_COUNT            = "play_count"; //不计算是否在眼镜中播放
    public static string KEY_TIME_VIDEO_PLAY       = "time_video_play"; //视频播放时长
    public static string KEY_VIDEO_REPLAY          = "video_replay";
    public static string KEY_VIDEO_DOWNLOAD        = "stat_count_video_download"; //视频下载数

    // 视频专区event类 category_video_zone
    public static string CATEGORY_VIDEO_ZONE       = "category_video_zone";
    public static string KEY_ZONE_PLAY_XXX         = "zone_play_xxx"; // 眼镜中播放个数，去掉xxx

    // 2.0事件统计
    public static readonly bool IS_NEW_UI = true;
    /// <summary>
    /// Two id and key pairs, one THOR and one STAGING, grouped under the 2.0 statistics heading.
    /// </summary>
    public static readonly string THOR_APP_ID = "YOUR_THOR_APP_ID";
    public static readonly string THOR_APP_KEY = "YOUR_THOR_APP_KEY";
    public static readonly string STAGING_APP_ID = "YOUR_STAGING_APP_ID";
    public static readonly string STAGING_APP_KEY = "YOUR_STAGING_APP_KEY";

    // category_launcher
    public static string CATEGORY_LAUNCHER = "category_launcher";
    /// <summary>
    /// Launcher keys share the key_launcher_ value prefix, so the opening event reads
    /// key_launcher_open_launcher.
    /// </summary>
    public static string KEY_LAUNCHER_OPEN = "key_launcher_open_launcher";
    public static string KEY_LAUNCHER_MARKETING_CLICKED = "key_launcher_marketing_clicked";
    public static string KEY_LAUNCHER_APP_STORE_CLICKED = "key_launcher_app_store_clicked";
    public static string KEY_LAUNCHER_VIDEO_CENTER_CLICKED = "key_launcher_video_center_clicked";
    public static string KEY_LAUNCHER_DOWNLOAD_CENTER_CLICKED = "key_launcher_download_center_clicked";
    public static string KEY_LAUNCHER_CHECK_HANDLE_BATTERY = "key_launcher_check_handle_battery";
    public static string KEY_LAUNCHER_CHECK_BATTERY = "key_launcher_check_battery";
    public static string KEY_LAUNCHER_CHECK_WIFI = "key_launcher_check_wifi";
    public static string KEY_LAUNCHER_WATCH_TV = "key_launcher_watch_tv";

    // category_app_store
    public static string CATEGORY_APP_STORE = "category_app_store";
    /// <summary>
    /// App-store keys share key_app_store_; the per-category keys under CATEGORY_APP_STORE_CATE use
    /// a separate prefix.
    /// </summary>
    public static string KEY_APP_STORE_OPEN = "key_app_store_open_app_store";
    public static string KEY_APP_STORE_ALL_CLARIFICATION_CLICKED = "key_app_store_all_clarification_clicked";

    public static string CATEGORY_APP_STORE_CATE = "category_app_store_cate";
    /// <summary>
    /// Ends in an underscore and is a prefix rather than a whole key, so a complete key needs text
    /// appended to it.
    /// </summary>
    public static string KEY_APP_KEY_PREFIX = "key_app_cate_id_";
    public static string KEY_APP_CENTER_STAY = "key_app_center_stay";

    // category_video_center
    public static string CATEGORY_VIDEO_CENTER = "category_video_center";
    /// <summary>
    /// Video-center keys share key_video_center_ in their values.
    /// </summary>
    public static string KEY_VIDEO_CENTER_OPEN = "key_video_center_open";
    public static string KEY_VIDEO_CNETER_LOCAL_VIDEOS_CLICKED = "key_video_center_local_videos_clicked";
    public static string KEY_VIDEO_CENTER_ALL_CLARIFICATION_CLICKED = "key_video_center_all_clarification_clicked";

    public static string CATEGORY_VIDEO_CENTER_CATE = "category_video_center_cate";
    /// <summary>
    /// Prefix for video-center category keys; like KEY_APP_KEY_PREFIX, it ends in an underscore.
    /// </summary>
    public static string KEY_VIDEO_KEY_PREFIX = "key_video_cate_id_";

    // 视频专区自动播放是否出现结束ui
    public static string KEY_VIDEO_ALL_ZONE = "key_video_all_zone";

    // 视频中心停留次数，分一级标签二级标签的停留
    public static string KEY_VIDEO_CENTER_STAY = "key_video_center_stay";
}
