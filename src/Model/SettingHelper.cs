/*
 * Keeps the player's audio and alert settings for the whole app in one GameObject that survives
 * scene loads. The static constructor creates that object on first use, and InitHelper must then
 * run once. InitHelper reads every switch from PlayerPrefs and builds the sound table by
 * reflecting over the SoundId attributes, which adds an AudioListener and one AudioSource per
 * sound path to the helper's GameObject. After that, the static Sound and Vibration classes play
 * or stop according to their switches. Each setter writes its switch back to PlayerPrefs and saves
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.IO;
using System.Threading;
namespace Model
{
    namespace Helper
    {
        /// <summary>
        /// Singleton component. The notification, mail and invite switches are instance fields,
        /// while the sound and vibration switches are static fields of the nested classes.
        /// </summary>
        public class SettingHelper : MonoBehaviour
        {
            /// <summary>
            /// Holds the Resources path for a SoundId member; InitSound reads only the first one on
            /// a member and skips members that lack it.
            /// </summary>
            public class StringValueAttribute : Attribute
            {
                public String Value { get; set; }
            }
            /// <summary>
            /// Set by Awake and by the static constructor; the private setter keeps outside code
            /// from replacing it.
            /// </summary>
            private static SettingHelper instance = null;
            public static SettingHelper Instance
            {
                get { return SettingHelper.instance; }
                private set { SettingHelper.instance = value; }
            }

            /// <summary>
            /// Hash code of the thread that ran Awake, which Unity calls on its main thread.
            /// </summary>
            static int UnityThreadId;

            /// <summary>
            /// Static state shared by the whole app: one AudioSource per loaded id, plus the
            /// effects and music switches. The play, stop and pause methods index Sounds directly,
            /// so InitSound must have loaded the id first; otherwise the dictionary throws
            /// KeyNotFoundException.
            /// </summary>
            public class Sound
            {
                /// <summary>
                /// Each StringValue is a path relative to a Resources folder and has no extension,
                /// which is the form Resources.Load expects.
                /// </summary>
                public enum SoundId
                {
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_vaoban")]
                    JoinIn,
                    [StringValue(Value = "Sounds/New/player_bing")]
                    YourTurn,
                    [StringValue(Value = "Sounds/New/ChetMayNe")]
                    GoDie,
                    [StringValue(Value = "Sounds/New/ChiaBai")]
                    DealCard,
                    [StringValue(Value = "Sounds/New/ButtonClick")]
                    ButtonClick,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_BatDauGame")]
                    StartGame,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_CountDown")]
                    CountDown,
                    [StringValue(Value = "Sounds/New/DemGio")]
                    DemGio,
                    [StringValue(Value = "Sounds/New/DoDi")]
                    GuardIt,
                    [StringValue(Value = "Sounds/New/HaiNe")]
                    TwoHere,
                    [StringValue(Value = "Sounds/New/Jackpot")]
                    JackPot,
                    [StringValue(Value = "Sounds/New/LauBaCo")]
                    TooLong,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_LeaveRoom")]
                    LeaveRoom,
                    [StringValue(Value = "Sounds/New/MayHaBuoi")]
                    AreYouGrapefruit,
                    [StringValue(Value = "Sounds/New/LeDi")]
                    Faster,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_OpenWindow")]
                    OpenWindow,
                    [StringValue(Value = "Sounds/New/Thang")]
                    Win,
                    [StringValue(Value = "Sounds/New/Thua")]
                    Lose,
                    [StringValue(Value = "Sounds/New/ThuaDiCung")]
                    NowYouLose,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/m_home")]
                    BackGround,
                    [StringValue(Value = "Sounds/throw")]
                    ThrowCard,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_Bomb")]
                    Bomb,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_Egg")]
                    Egg,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_Flower")]
                    Flower,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_PourWater")]
                    PourWater,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_BrickThrow")]
                    Brick,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_Like")]
                    Like,
                    [StringValue(Value = "Sounds/KingAce/SendGift/ani_Ice_cream")]
                    Cream,
                    [StringValue(Value = "Sounds/Maubinh/SFX_binhlung")]

                    SFX_binhlung,
                    [StringValue(Value = "Sounds/Maubinh/SFX_BT_Ready")]
                    SFX_BT_Ready,
                    [StringValue(Value = "Sounds/Maubinh/SFX_button_auto")]

                    SFX_button_auto,
                    [StringValue(Value = "Sounds/Maubinh/SFX_card_showdown")]
                    SFX_card_showdown,
                    [StringValue(Value = "Sounds/Maubinh/SFX_chuyenhost")]
                    SFX_chuyenhost,
                    [StringValue(Value = "Sounds/Maubinh/SFX_close")]
                    SFX_close,
                    [StringValue(Value = "Sounds/Maubinh/SFX_Countdown")]
                    SFX_Countdown,
                    [StringValue(Value = "Sounds/Maubinh/SFX_dealcard")]
                    SFX_dealcard,
                    [StringValue(Value = "Sounds/Maubinh/SFX_dragcard")]
                    SFX_dragcard,
                    [StringValue(Value = "Sounds/Maubinh/SFX_draw")]
                    SFX_draw,
                    [StringValue(Value = "Sounds/Maubinh/SFX_LeaveRoom")]
                    SFX_leaveRoom,
                    [StringValue(Value = "Sounds/Maubinh/SFX_maubinh")]
                    SFX_maubinh,
                    [StringValue(Value = "Sounds/Maubinh/SFX_newbie")]
                    SFX_newbie,
                    [StringValue(Value = "Sounds/Maubinh/SFX_Newgame")]
                    SFX_newgame,
                    [StringValue(Value = "Sounds/Maubinh/SFX_popup_noti_mb")]
                    SFX_popup_noti_mb,
                    [StringValue(Value = "Sounds/Maubinh/SFX_Sapho")]
                    SFX_sapho,
                    [StringValue(Value = "Sounds/Maubinh/SFX_sochi_At")]
                    SFX_sochi_At,
                    [StringValue(Value = "Sounds/Maubinh/SFX_sochi_lose")]
                    SFX_sochi_lose,
                    [StringValue(Value = "Sounds/Maubinh/SFX_sochi_win")]
                    SFX_sochi_win,
                    [StringValue(Value = "Sounds/Maubinh/SFX_title_kq")]
                    SFX_title_kq,
                    [StringValue(Value = "Sounds/Maubinh/SFX_tongket_thang")]
                    SFX_tongket_thang,
                    [StringValue(Value = "Sounds/Maubinh/SFX_tongket_thua")]
                    SFX_tongket_thua,
                    [StringValue(Value = "Sounds/Maubinh/SFX_user")]
                    SFX_user,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_call2")]
                    call,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_check2")]
                    check,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_fold4")]
                    fold,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_raise")]
                    raise,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_winchips")]
                    winchip,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_youlose")]
                    youlose,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_youwin")]
                    youwin,
                    [StringValue(Value = "Sounds/chiabai")]
                    deal,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_shuffle")]
                    PK_shuffle,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_flip_a")]
                    flip_a,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_flip_b")]
                    flip_b,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_turnhurryup2")]
                    turnhurryup,
                    [StringValue(Value = "Sounds/KingAce/Poker/PK_Smoochy")]
                    smoochy,
                    [StringValue(Value = "Sounds/Dummy/DM_anim_AnLa1st_01")]
                    DM_anim_AnLa1st_01,
                    [StringValue(Value = "Sounds/Dummy/DM_anim_ChetTrang")]
                    DM_anim_ChetTrang,
                    [StringValue(Value = "Sounds/Dummy/DM_anim_DanhBiAn")]
                    DM_anim_DanhBiAn,
                    [StringValue(Value = "Sounds/Dummy/DM_anim_DanhBiU_01")]
                    DM_anim_DanhBiU_01,
                    [StringValue(Value = "Sounds/Dummy/DM_anim_DanhNgu_01")]
                    DM_anim_DanhNgu_01,
                    [StringValue(Value = "Sounds/Dummy/DM_BaiNhoLen_01")]
                    DM_BaiNhoLen_01,
                    [StringValue(Value = "Sounds/Dummy/DM_BaiNhoLen")]
                    DM_BaiNhoLen,
                    [StringValue(Value = "Sounds/Dummy/DM_BocBai_01")]
                    DM_BocBai_01,
                    [StringValue(Value = "Sounds/Dummy/DM_Button_01")]
                    DM_Button_01,
                    [StringValue(Value = "Sounds/Dummy/DM_ChiaBai_01")]
                    DM_ChiaBai_01,
                    [StringValue(Value = "Sounds/Dummy/DM_Countdown10s")]
                    DM_Countdown10s,
                    [StringValue(Value = "Sounds/Dummy/DM_DanhRa_01")]
                    DM_DanhRa_01,
                    [StringValue(Value = "Sounds/Dummy/DM_Ding_01")]
                    DM_Ding_01,
                    [StringValue(Value = "Sounds/Dummy/DM_GuiBai_01")]
                    DM_GuiBai_01,
                    [StringValue(Value = "Sounds/Dummy/DM_HaBai_01")]
                    DM_HaBai_01,
                    [StringValue(Value = "Sounds/Dummy/DM_KetHop_01")]
                    DM_KetHop_01,
                    [StringValue(Value = "Sounds/Dummy/DM_Ready")]
                    DM_Ready,
                    [StringValue(Value = "Sounds/Dummy/DM_U_Bt")]
                    DM_U_Bt,
                    [StringValue(Value = "Sounds/Dummy/DM_UTron")]
                    DM_UTron,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_Ready")]
                    KG_Ready,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_player_bing")]
                    KG_Player_Bing,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_Chiabai")]
                    KG_ChiaBai,
                    [StringValue(Value = "Sounds/KingAce/CapsaSusun/SFX_dragcard")]
                    SFX_DragCard,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_JoinRoom")]
                    KG_JoinRoom,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_CountDown")]
                    KG_CountDown,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/m_noise")]
                    KG_Noise,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_SpinnerMove")]
                    KG_SpinnerMove,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/KG_SpinBonus")]
                    KG_SpinBonus,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181315")]
                    Emotion_1,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181321")]
                    Emotion_2,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181322")]
                    Emotion_3,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181329")]
                    Emotion_4,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181330")]
                    Emotion_5,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181332")]
                    Emotion_6,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181336")]
                    Emotion_7,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181338")]
                    Emotion_8,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1182338")]
                    Emotion_9,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181356")]
                    Emotion_10,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181357")]
                    Emotion_11,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181362")]
                    Emotion_12,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181363")]
                    Emotion_13,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181369")]
                    Emotion_14,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181370")]
                    Emotion_15,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181376")]
                    Emotion_16,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181382")]
                    Emotion_17,
                    [StringValue(Value = "Sounds/KingAce/Emoticon/1181384")]
                    Emotion_18,
                    [StringValue(Value = "Sounds/KingAce/KhungGame/SFX_level")]
                    SFX_level,

                }
                /// <summary>
                /// Filled by LoadSound. Its values are components on the helper's GameObject, so
                /// they live as long as that object does.
                /// </summary>
                static Dictionary<SoundId, AudioSource> Sounds = new Dictionary<SoundId, AudioSource>();

                static SoundId[] AutoPlaySounds = new SoundId[] { };
                /// <summary>
                /// Ids treated as background music: StopBackgroundSound stops them, ENABLE_BGSOUND
                /// restarts them, and ChangeBackgroundSound replaces slot 0.
                /// </summary>
                static SoundId[] AutoPlayLoopSounds = new SoundId[] { SoundId.BackGround };
                //玩家开关声音  1=开  0=关
                static int enable = 1;
                //玩家开关背景音乐 1=开  0=关
                static int enable_bgsound = 1;
                /// <summary>
                /// Reads both switches, which default to on (1) when a key was never saved. It then
                /// maps each attribute path to its id and loads every mapped path. Calling it again
                /// adds another AudioListener and another set of sources to gameObject.
                /// </summary>
                internal static void InitSound(GameObject gameObject)
                {
                    enable = PlayerPrefs.GetInt("sound_enable", 1);
                    enable_bgsound = PlayerPrefs.GetInt("bgsound_enable", 1);
                    gameObject.AddComponent<AudioListener>();
                    Dictionary<String, SoundId> Maps = new Dictionary<string, SoundId>();

                    // For an enum, GetFields also returns the instance value__ field. That field
                    // has no StringValue, so the length check skips it before GetValue(null),
                    // which only works on static fields.
                    FieldInfo[] fields = typeof(SoundId).GetFields();
                    foreach (var field in fields)
                    {
                        StringValueAttribute[] attributes = (StringValueAttribute[])field.GetCustomAttributes(typeof(StringValueAttribute), false);
                        if (attributes.Length == 0)
                            continue;
                        // The map is keyed by path, so when two members share a path the earlier
                        // id is loaded here before the later assignment replaces it in the map.
                        if (Maps.ContainsKey(attributes[0].Value))
                            LoadSound(gameObject, Maps[attributes[0].Value], attributes[0].Value);
                        Maps[attributes[0].Value] = (SoundId)field.GetValue(null);
                    }
                    LoadAllSoundFromConfig(gameObject, Maps);
                }
                /// <summary>
                /// Walks dirpath and every subfolder through System.IO, so dirpath must be a real
                /// folder on disk. It loads each .ogg, .mp3 or .wav file whose Resources path is a
                /// Maps key, skips .meta files silently and logs any other extension.
                /// </summary>
                static void GetSoundFilesFromDirectory(GameObject gameObject, Dictionary<String, SoundId> Maps, String dirpath)
                {
                    var directory = new DirectoryInfo(dirpath);

                    FileInfo[] files = directory.GetFiles("*.*");
                    var dirs = directory.GetDirectories();
                    foreach (var file in files)
                    {
                        // Extension includes the dot and the comparison is case-sensitive, so a
                        // file ending in .OGG goes to the unknown-extension branch.
                        if (file.Extension == ".ogg" || file.Extension == ".mp3" || file.Extension == ".wav")
                        {
                            // Example: dirpath "Assets/Resources/Sounds/New" and file "Thang.ogg"
                            // give path "Sounds/New/Thang.ogg" and filepath "Sounds/New/Thang".
                            // IndexOf finds the first dot in the whole path, so a dot in a folder
                            // name would cut the path there.
                            var path = (dirpath + "/" + file.Name).Replace("Assets/Resources/", string.Empty);
                            var filepath = path.Substring(0, path.IndexOf('.'));
                            if (!Maps.ContainsKey(filepath))
                            {
                                Utilities.Logger.LogError(nameof(SettingHelper), "Config has not key: " + filepath + ", " + Maps.ContainsKey(filepath));
                                continue;
                            }
                            LoadSound(gameObject, Maps[filepath], filepath);
                        }
                        else if (file.Extension != ".meta")
                        {
                            Utilities.Logger.LogError(nameof(SettingHelper), "Unknown Extension: " + dirpath + "/" + file.Name);
                            continue;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // Subfolders are handled after this folder's files. A key found again deeper
                    // down is loaded again and replaces the earlier entry.
                    foreach (var subdir in dirs)
                    {
                        var pathdir = subdir.Name;
                        GetSoundFilesFromDirectory(gameObject, Maps, dirpath + "/" + pathdir);
                    }
                }
                /// <summary>
                /// Gives each distinct path in Maps one AudioSource. A path with no AudioClip under
                /// Resources still gets a source, and its clip is null.
                /// </summary>
                static void LoadAllSoundFromConfig(GameObject gameObject, Dictionary<String, SoundId> Maps)
                {
                    foreach (String path in Maps.Keys)
                    {
                        LoadSound(gameObject, Maps[path], path);
                    }
                }
                /// <summary>
                /// Adds a new AudioSource on every call and points Sounds[id] at it. A source
                /// stored earlier for the same id stays on the object but can no longer be reached
                /// through Sounds.
                /// </summary>
                static void LoadSound(GameObject gameObject, SoundId id, String path)
                {
                    //initialize each setting
                    AudioSource inGameSound = gameObject.AddComponent<AudioSource>();
                    // Resources.Load returns null when nothing is at path, and the as cast yields
                    // null for an asset that is not audio.
                    inGameSound.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
                    //remember to play that sound only when user enables sound
                    Sounds[id] = inGameSound;
                }
                /// <summary>
                /// Switch for one-shot effects; of the play methods, only PlaySound checks it.
                /// Turning it off does not stop sounds that are already playing.
                /// </summary>
                public static bool ENABLE
                {
                    get { return enable == 1; }
                    set
                    {
                        int temp = value ? 1 : 0;
                        enable = temp;
                        PlayerPrefs.SetInt("sound_enable", enable);
                        PlayerPrefs.Save();
                    }
                }
                public static bool ENABLE_BGSOUND
                {
                    get { return enable_bgsound == 1; }
                    set
                    {
                        // The field must change before the loops restart, because PlayLoopSound
                        // reads ENABLE_BGSOUND and would do nothing while it is still 0.
                        int temp = value ? 1 : 0;
                        enable_bgsound = temp;
                        if (!value)
                        {
                            //暂停播放背景
                            StopBackgroundSound();
                        }
                        else
                        {
                            // Play restarts a clip that is already running, so turning music on
                            // while it plays starts it again from the beginning.
                            foreach (var bgsound in AutoPlayLoopSounds)
                            {
                                PlayLoopSound(bgsound);
                            }
                        }
                        PlayerPrefs.SetInt("bgsound_enable", enable_bgsound);
                        PlayerPrefs.Save();
                    }
                }
                /// <summary>
                /// It must stop first, because StopBackgroundSound finds the tracks through
                /// AutoPlayLoopSounds, and once slot 0 is overwritten the old track can't be
                /// reached. Example: while BackGround plays, ChangeBackgroundSound(KG_Noise) stops
                /// BackGround, stores KG_Noise in the only slot, and starts it looping if music is
                /// on.
                /// </summary>
                public static void ChangeBackgroundSound(SoundId bgsoundid)
                {
                    StopBackgroundSound();
                    AutoPlayLoopSounds[0] = bgsoundid;
                    if (SettingHelper.Sound.ENABLE_BGSOUND)
                        PlayLoopSound(AutoPlayLoopSounds[0]);
                }
                /// <summary>
                /// 播放单次声音
                /// </summary>
                /// <param name="soundId"></param>
                public static void PlaySound(SoundId soundId)
                {
                    // PlayClipAtPoint plays on a temporary AudioSource at the world origin that
                    // Unity removes when the clip ends. The stored source only supplies the clip,
                    // and overlapping calls each get their own source.
                    if (SettingHelper.Sound.ENABLE)
                    {
                        Sounds[soundId].loop = false;
                        AudioSource.PlayClipAtPoint(Sounds[soundId].clip, Vector3.zero);
                    }
                }
                /// <summary>
                /// 播放循环声音
                /// </summary>
                /// <param name="soundId"></param>
                public static void PlayLoopSound(SoundId soundId)
                {
                    // Plays on the stored source itself, so each id has at most one running loop.
                    // The music switch guards it, not ENABLE.
                    if (SettingHelper.Sound.ENABLE_BGSOUND)
                    {
                        Sounds[soundId].loop = true;
                        Sounds[soundId].Play();
                    }
                }
                /// <summary>
                /// 暂停所有背景和音效
                /// </summary>
                public static void StopSound()
                {
                    // Reaches only the stored sources; the temporary sources made by PlaySound are
                    // not in Sounds.
                    for (var e = Sounds.GetEnumerator(); e.MoveNext(); )
                    {
                        // UnityEngine.Object overloads ==, so a destroyed component compares equal
                        // to null and is skipped.
                        if (e.Current.Value != null)
                        {
                            e.Current.Value.Stop();
                        }
                    }
                }
                /// <summary>
                /// 暂停背景音乐
                /// </summary>
                public static void StopBackgroundSound()
                {
                    for (int i = 0; i < AutoPlayLoopSounds.Length; ++i)
                        Sounds[AutoPlayLoopSounds[i]].Stop();
                }
                /// <summary>
                /// 暂停单个声音
                /// </summary>
                /// <param name="soundId"></param>
                public static void PauseSound(SoundId soundId)
                {
                    // Acts only on the stored source, not on one-shots started by PlaySound.
                    Sounds[soundId].Pause();
                }
            }

            /// <summary>
            /// The switch is read from "vibration_enable" by InitVibration; until that runs, the
            /// field's initial 1 (on) applies.
            /// </summary>
            public class Vibration
            {
                //玩家开关振动  1=开  0=关
                static int enable = 1;
                internal static void InitVibration()
                {
                    enable = PlayerPrefs.GetInt("vibration_enable", 1);
                }
                public static bool ENABLE
                {
                    get { return enable == 1; }
                    set
                    {
                        enable = value ? 1 : 0;
                        PlayerPrefs.SetInt("vibration_enable", enable);
                        PlayerPrefs.Save();
                    }
                }
                /// <summary>
                /// 振动
                /// </summary>
                /// <param name="duration"></param>
                public static void Vibrate(int duration)
                {
                    // Handheld.Vibrate is Unity's device vibration call; nothing happens while the
                    // switch is off.
                    if (ENABLE)
                        Handheld.Vibrate();
                }
            }
            /// <summary>
            /// These start true, so they read as on before InitHelper loads the stored values.
            /// </summary>
            private bool notification = true;
            private bool receive_mail = true;
            private bool invite_playing = true;
            /// <summary>
            /// Reads as on only when both switches are on. The chained setter assigns
            /// Vibration.ENABLE first and then Sound.ENABLE with the same value, and each saves its
            /// own key. Background music is not touched.
            /// </summary>
            public bool SoundAndVibration
            {
                get { return Sound.ENABLE && Vibration.ENABLE; }
                set { Sound.ENABLE = Vibration.ENABLE = value; }
            }
            /// <summary>
            /// This setter and the next two each store 1 or 0 under the same key that InitHelper
            /// reads, and save at once.
            /// </summary>
            public bool NOTIFICATION
            {
                get { return notification; }
                set
                {
                    notification = value;
                    PlayerPrefs.SetInt("notification_enable", notification ? 1 : 0);
                    PlayerPrefs.Save();
                }
            }
            public bool RECEIVE_MAIL
            {
                get { return receive_mail; }
                set
                {
                    receive_mail = value;
                    PlayerPrefs.SetInt("receive_mail_enable", receive_mail ? 1 : 0);
                    PlayerPrefs.Save();
                }
            }

            public bool INVITE_PLAY
            {
                get { return invite_playing; }
                set
                {
                    invite_playing = value;
                    PlayerPrefs.SetInt("invite_play_enable", invite_playing ? 1 : 0);
                    PlayerPrefs.Save();
                }
            }

            /// <summary>
            /// Keeps the GameObject across scene loads and makes this component the instance. Awake
            /// runs on Unity's main thread, which is why the thread id is taken here.
            /// </summary>
            void Awake()
            {
                DontDestroyOnLoad(transform.gameObject);
                instance = this;

                UnityThreadId = Thread.CurrentThread.GetHashCode();
            }

            /// <summary>
            /// Destroying the object also removes the AudioListener and AudioSources that InitSound
            /// added to it.
            /// </summary>
            private void OnApplicationQuit()
            {
                Destroy(transform.gameObject);
            }
            /// <summary>
            /// Runs once, the first time SettingHelper is used. AddComponent calls Awake on the new
            /// active object at once, so Awake has already set instance before this assignment.
            /// Creating a GameObject needs Unity's main thread, so the class must first be used
            /// there.
            /// </summary>
            static SettingHelper()
            {
                if (SettingHelper.instance == null)
                {
                    SettingHelper.instance = new GameObject("SettingHelper").AddComponent<SettingHelper>();
                }
            }

            /// <summary>
            /// Must run before any sound is played, since it loads the sounds onto this GameObject.
            /// Each switch defaults to on when it was never saved. Example: with no
            /// "receive_mail_enable" key, GetInt returns 1 and RECEIVE_MAIL becomes true; a stored
            /// 0, or any number other than 1, makes it false.
            /// </summary>
            public void InitHelper()
            {
                Sound.InitSound(gameObject);
                Vibration.InitVibration();
                receive_mail = PlayerPrefs.GetInt("receive_mail_enable", 1) == 1 ? true : false;
                invite_playing = PlayerPrefs.GetInt("invite_play_enable", 1) == 1 ? true : false;

                notification = PlayerPrefs.GetInt("notification_enable", 1) == 1 ? true : false;
            }

            /// <summary>
            /// Returns a as a percentage of b. Example: b = 200 and a = 50 give 200 / 100 = 2, then
            /// 50 / 2 = 25. Decimal division keeps fractions, so b = 3 and a = 1 give about 33.33.
            /// With b = 0 it returns 0 instead of throwing DivideByZeroException.
            /// </summary>
            public static double GetPercent(int b, int a)
            {
                if (b == 0) return 0;
                return (double)(a / ((decimal)b / 100));
            }
        }

    }
}
