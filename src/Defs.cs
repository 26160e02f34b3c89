/*
 * Shared game definitions held as nested enums, constants and static tables for attacks, effects,
 * speeds, magic, minions, relics, dungeons, PvP and the store. Three helpers sit beside the data.
 * GetSpeed clamps an index into the SPEED table. GetMaxLevelRank and GetMaxReinforceRank add 100
 * per rank to a base value. GetDungeonBan maps a dungeon index to a SPECIES value. Several enums
 * line up with arrays or counts here, such as SPEED_INDEX with SPEED and TYPE_EFFECT with
 * STR_TYPE_EFFECT, so their order must change together.
 */
using UnityEngine;

public class Defs {
    /// <summary>
    /// Max follows ALLIANCE_REGION and so equals 5, counting the four target kinds plus NONE.
    /// </summary>
    public enum TYPE_TARGET_SKILL {
        NONE = 0,
        ENEMY_ALONE,		// 1
        ENEMY_REGION,		// 2 
        ALLIANCE_ALONE,		// 3
        ALLIANCE_REGION,	// 4 

        Max
    };

	public enum TYPE_ABILIY {
		NONE = 0,
		TARGET,		// 단일 대상 스킬
		GLOBAL,		// 맵 전체 스킬
		AREA		// 지정 구역 스킬
	};

	/// <summary>
	/// NEAR is 0 and is therefore the default value; ONE_OF_ENEMYS (3) and ONE_OF_MY_ACTOR (6) are
	/// the members marked for a single target.
	/// </summary>
	public enum TARGET_ABILITY {
		NEAR = 0,
		ENEMY_MINIONS,
		ENEMYS,
		ONE_OF_ENEMYS,				// for target
		MY_MINIONS,
		MY_ACTORS,
		ONE_OF_MY_ACTOR,			// for target
	};

    /// <summary>
    /// ERROR is 0, so a default-initialized value of this type reads as ERROR rather than as any
    /// side.
    /// </summary>
    public enum BTALLY_TYPE {
        ERROR = 0,
        
        ALLIANCE = 1,
        ENEMY = 2,
        NEUTRAL = 3,
    }

    /// <summary>
    /// NONE is -1 so that SWORD starts at 0; MAX therefore equals 10, the number of gear slots
    /// listed.
    /// </summary>
    public enum GEAR_INDEX {
        NONE = -1,

        SWORD = 0,
        GLOVES,
        HELMET,
        ARMOR,
        CAPE,
        BOOTS,
        RING,
        NECK,
        BOOK,
        GEM,

        MAX
    };

    /// <summary>
    /// HUMAN to UNDEAD are 0 to 3 and MAX is 4. GetDungeonBan returns MAX when no species applies,
    /// and the per-species groups in RELIC_EFFECT follow this same order.
    /// </summary>
    public enum SPECIES {
        HUMAN = 0,
        ELF,
        ORC,
        UNDEAD,
        MAX,
    }

	/// <summary>
	/// TYPE_WEAPON_OF_RANGE_TOTAL is 4, counting NONE together with the three weapon kinds.
	/// </summary>
	public enum TYPE_WEAPON_OF_RANGE {
        NONE = 0,
		ARROW,
        SPEAR,
        AX,
		TYPE_WEAPON_OF_RANGE_TOTAL
	};

	/// <summary>
	/// Max (3) counts the attack kinds; AttackInfo stores one of these values in m_type.
	/// </summary>
	public enum TYPE_ATTACK {
		DIRECT = 0,
		ADDICTION,		// 누적
		DELAY_ATTACK,   // 정해진 시간 이후 공격
		Max
	};

    /// <summary>
    /// Values start at 1, so a default(SIZE_HP_BAR) of 0 matches no named member.
    /// </summary>
    public enum SIZE_HP_BAR {
        MIN = 1,
        SMALL = 2,
        NORMAL = 3,
        BIG = 4,
        VERY_BIG = 5,
        TOO_BIG = 6,
        MAX = 7
    };

    /// <summary>
    /// STR_TYPE_EFFECT lists 14 names for NONE through UNFREEZE in this same order, so (int)value
    /// indexes its name; MAX is 14 and lies past the end of that array. SPEED_DOWN, STUN, POISON
    /// and FREEZE each have an UN counterpart later in the list.
    /// </summary>
    public enum TYPE_EFFECT {
        NONE = 0,

        HEAL,
        
        SHIELD_PHYSIC,
        SHIELD_MAGIC,
        
        SPEED_UP,
        SPEED_DOWN,
        
        STUN,
        POISON,
        FREEZE,
        
        DAMAGE,

        UNSPEED_DOWN,
        UNSTUN,
        UNPOISON,
        UNFREEZE,

        MAX
    };
    
    /// <summary>
    /// No values are given, so INSTANCE is 0, REGION is 1 and the four SNIPE_ members are 2 to 5;
    /// inserting a member shifts every later number.
    /// </summary>
    public enum TYPE_SPAWN {
        INSTANCE,               // 인스턴스에서 바로 생성
        REGION,                 // 지정된 범위에 생성
        SNIPE_ENEMY_MINION,     // 정확한 대상에 생성
        SNIPE_ENEMY,            // 정확한 대상에 생성
        SNIPE_ALLIANCE_SERVANT, // 정확한 대상에 생성
        SNIPE_ALLIANCE          // 정확한 대상에 생성
    }

    public enum MODE_CURSOR {
        Normal = 0,
        Sniper = 1,
        Region = 2
    }
    ///////////////////////////////////////////// StatusId /////////////////////////////////////////////////////
    #region Status ID
    public static string[] STR_TYPE_EFFECT = {
        "NONE_EFFECT",

        "HEAL",

        "SHIELD_PHYSIC",
        "SHIELD_MAGIC",

        "SPEED_UP",
        "SPEED_DOWN",

        "STUN",
        "POISON",
        "FREEZE",

        "DAMAGE",

        "UNSPEED_DOWN",
        "UNSTUN",
        "UNPOISON",
        "UNFREEZE"
    };

    // 스피드 인덱스
    public enum SPEED_INDEX {
        /// <summary>
        /// The 11 members 0 to 10 index the SPEED array below; NORMAL (5) is also given as
        /// NORMAL_SPEED_INDEX.
        /// </summary>
        SLOW_MAX = 0,
        SLOW_VERY = 1,
        SLOW = 2,
        SLOW_LITTLE = 3,
        NORMAL_SLOW = 4,
        NORMAL = 5,
        NORMAL_FAST = 6,
        FAST_LITTLE = 7,
        FAST = 8,
        FAST_VERY = 9,
        FAST_MAX = 10
    };

    /// <summary>
    /// Speed values ordered from slowest to fastest, one per SPEED_INDEX member, so index 5
    /// (NORMAL) is 192.
    /// </summary>
    public static float[] SPEED = {
        20,
        60,
        100,
        136,
        160,
        192,
        210,
        240,
        252,
        280,
        310
    }; 

    /// <summary>
    /// Clamps the index to 0..SPEED.Length-1 before reading, so out-of-range input never throws:
    /// GetSpeed(12) reads index 10 and returns 310, and GetSpeed(-3) reads index 0 and returns 20.
    /// </summary>
    public static float GetSpeed(int indexSpeed) {
        int tp = Mathf.Max(0, Mathf.Min(Defs.SPEED.Length-1, indexSpeed));
        return Defs.SPEED[tp];
    }
    
    // draw effect to debug log
    public static Color[] m_colorsForState = { 
        Color.red, 
        new Color(204.0f/255, 102.0f/255, 51.0f/255),
        Color.yellow, 
        Color.green, 
        Color.blue, 
        new Color(0, 0, 102.0f/255), 
        Color.magenta 
    };

    public static int[] INDEX_UNIT_NINJA = { 8, 13 };
    public static int[] INDEX_UNIT_BOMBMAN = { 23, 28 };

    public enum TYPE_ADDITIONAL_EFFECT {
        ATK = 0,
        SPEED
    };
    #endregion

    ///////////////////////////////////////////// for Magic /////////////////////////////////////////////////////
    public enum MAGIC_INDEX {
        NONE = -1,

        SPAWN_MINION = 0,
        RAIN_ARROW = 1,

        HEAL = 2,
        FREEZE = 3,
        SHIELD_PHYSIC = 4,

        METEO = 5,
        SHIELD_MAGIC = 6,

        TELEPORT = 7,
        MORPH = 8,

        /// <summary>
        /// MAX equals TOTAL_MAGICS (9), so adding a magic means raising both values together.
        /// </summary>
        MAX = 9      // TOTAL_ABILITY_NUM
    }; 

    public const int MAX_AVAILABLE_MAGICS = 3;
    public const int TOTAL_MAGICS = 9;

    public const int MAX_MAGIC_LEVEL = 10;
    public const float DELAY_BASE_MAGIC = 90;

    ///////////////////////////////////////////// for Wave /////////////////////////////////////////////////////
    // 처치 후 클리어 조건 신규 웨이브 다음 스테이지 이동
    // [Default Stage] 10 unit
    // [BOSS WAVE] 10 unit
    public const int STAGE_NUM_CAN_REBIRTH = 30;            // 이 스테이지 넘어야 환생 가능
    public const int STAGE_UNIT_NUM = 10;                   // 다음 스테이지 웨이브로 넘어가기 위한 유닛 처치 마릿 수
    public const int SPAWN_TIME = 18;
    public const int MAX_STAGE_MANUAL_EDIT = 30;             // 최대 유저가 직접 변경할 수 있는 웨이브 제한 

    public const int FIRST_REWARD_REBIRTH = 1000;

    ///////////////////////////////////////////// for In Game CB / Effect /////////////////////////////////////////////////////
    public const int BASE_NEEDED_NUM_RANGE_WEAPON = 2;          // 몇 유닛 이상 이펙트가 붙을 수 있는지
    public const int BASE_NEEDED_NUM_EFFECTS_PER_GAME = 48;     // 게임당 최대 몇개의 이펙트를 보여줄 수 있는지

    // 전체 시체 처리 & 광역 공격 반경
    public const float RADIUS_BROAD_ATTACK = 300;

    // DOT_DAMAGE & HEAL 틱 공격 주기
    public const float TIME_FOR_DOT_DAMEGE_HEAL = 0.2f;

    ///////////////////////////////////////////// Store Const /////////////////////////////////////////////////////
    public const int COST_MAGIC_SLOT = 500;
    public const int COST_RELEASE_MAGIC = 10;                   // 마력 방출의 반지 착용중일 때 마력 해방 비용
    public const int COST_FREE_SEARCH_DUNGEON = 200;            // 던전 무료 검색 비용

    public const int COST_WITHDRAW_MEDAL = 100;                 // 훈장 회수 비용
    public const int TOTAL_NUM_SHOP_INDEX = 35;                 // 주의: +1 해서 넣어줘야 한다. 설정은 안하지만, 35까지임 
    public const int BUFF_EFFECT_UNIT_SKIP_STAGE = 2;
    public const int COST_REBIRTH_DOUBLE_REWARD = 500;          // 재화 두배 획득 

    public const int COST_MAKE_PVP_TICKET_FULL = 150;
    public const int COST_MAKE_DUNGEON_TICKET_BY_ONE = 20;
    public const int COST_UNIT_BUFF = 100;
    ///////////////////////////////////////////// Store Minion & Relic Const /////////////////////////////////////////////////////

    // 레벨 업 조건 수정
    // Lv: REVOLUTION_COST
    public static int[] COST_REVOLUTION = { 0, 0, 0, 700, 1500, 2000, 2500, 3000 };
    /// <summary>
    /// Both revolution tables have 8 entries, matching MAX_RANK_MINION and MAX_RANK_RELIC. The
    /// minion table's first nonzero cost is its fourth entry; the relic table's is its third.
    /// </summary>
    public static int[] COST_REVOLUTION_RELIC = { 0, 0, 200, 500, 1000, 1500, 2000, 2500 };

    /// <summary>
    /// Eight costs rising from 80 to 1000000000; the largest still fits in int, whose maximum is
    /// 2147483647.
    /// </summary>
    public static int[] COST_MINION = { 80, 300, 1000, 5000, 15000, 500000, 10000000, 1000000000 };
    public static int COST_MINION_DIA = 5000;
    public static int COST_RELIC_DIA = 5000;

    /// <summary>
    /// BASE_LEVEL_MINION is declared below, which C# allows for constants. Rank 3 gives 800 + 300 =
    /// 1100, and rank 8 (MAX_RANK_MINION) gives 1600, under MAX_LEVEL_MINION's 2000.
    /// </summary>
    public static int GetMaxLevelRank(int rank) {
        return BASE_LEVEL_MINION + rank*100;
    }

    /// <summary>
    /// Same scheme from BASE_REINFORCE_MINION: rank 3 gives 1300 + 300 = 1600, and rank 8 gives
    /// 2100, under MAX_REINFORCE_MINION's 3000.
    /// </summary>
    public static int GetMaxReinforceRank(int rank) {
        return BASE_REINFORCE_MINION + rank*100;
    }

    public const int BASE_LEVEL_MINION = 800;
    public const int BASE_REINFORCE_MINION = 1300;
    public const int UNIT_REINFORCE_MINION_PER_REBIRTH = 100;
    public const int UNIT_BUFF_REBIRTH_QUEST_GOLD_INCREASE = 50;
    public const int UNIT_BUFF_REBIRTH_QUEST_TIME_DECREASE = 5;
    public const int UNIT_BUFF_REBIRTH_QUEST_UPGRADE_COST_DECREASE = 6;
    public const int MAX_RANK_MINION = 8;
    public const int MAX_LEVEL_MINION = 2000;
    public const int MAX_REINFORCE_MINION = 3000;

    public const int MAX_BASE_LEVEL = 10000;    // 보조전사 최대 레벨

    public const int MAX_RANK_RELIC = 8;
    /// <summary>
    /// These NUM_ constants alias the MAX_ values, so list sizes follow when a maximum changes:
    /// NUM_COST_LEVUP_LIST is 2000, NUM_SPEC_BASE_LIST 10000 and NUM_COST_REINFORCE_LIST 3000.
    /// </summary>
    public const int NUM_MINION_RANK = MAX_RANK_MINION;
    public const int NUM_RELIC_RANK = MAX_RANK_RELIC;
    public const int NUM_STAGE_MINION_NUM = 10;
    public const int NUM_REV_NUM = 6;
    public const int NUM_COST_LEVUP_LIST = MAX_LEVEL_MINION;
    public const int NUM_SPEC_BASE_LIST = MAX_BASE_LEVEL;
    public const int NUM_COST_REINFORCE_LIST = MAX_REINFORCE_MINION;

    // 유닛 강화 유물 종류
    public enum RELIC_EFFECT {
        /// <summary>
        /// NONE is -1 so QUEST_GOLD_INCREASE starts at 0. The quest and spawn effects take 0 to 4,
        /// the plain, melee and ranger stats 5 to 13, and the species groups 14 to 25 in SPECIES
        /// order. COST_MINION_UPGRADE_DECREASE is 26 and MAX is 27.
        /// </summary>
        NONE = -1,

        /* 보조전사 유물 */
        QUEST_GOLD_INCREASE = 0,                // 반복 퀘스트 골드 획득 증가
        QUEST_TIME_DECREASE,                    // 반복 퀘스트 시간 감소
        QUEST_OPEN_DECREASE,                    // 반복 퀘스트 오픈 조건 감소
        QUEST_UPGRADE_COST_DECREASE,            // 반복 퀘스트 업그레이드 비용 감소
        SPAWN_TIME_DECREASE,                    // 오브젝트 소환 시간 감소

        /* 소환수 유물 효과 */
        ATK_INCREASE,                           // 일반 공격력 증가
        DEF_INCREASE,                           // 일반 방어력 증가
        HP_INCREASE,                            // 일반 체력 증가
        MELEE_ATK_INCREASE,                     // 근거리 공격력 증가
        MELEE_DEF_INCREASE,                     // 근거리 보호력 증가
        MELEE_HP_INCREASE,                      // 근거리 생명력 증가
        RANGER_ATK_INCREASE,                    // 원거리 공격력 증가
        RANGER_DEF_INCREASE,                    // 원거리 보호력 증가
        RANGER_HP_INCREASE,                     // 원거리 생명력 증가
        HUMAN_ATK_INCREASE,
        HUMAN_DEF_INCREASE,
        HUMAN_HP_INCREASE,
        ELF_ATK_INCREASE,
        ELF_DEF_INCREASE,
        ELF_HP_INCREASE,
        ORC_ATK_INCREASE,
        ORC_DEF_INCREASE,
        ORC_HP_INCREASE,
        UNDEAD_ATK_INCREASE,
        UNDEAD_DEF_INCREASE,
        UNDEAD_HP_INCREASE,
        COST_MINION_UPGRADE_DECREASE,
        
        MAX
    }


    ///////////////////////////////////////////// Store Const /////////////////////////////////////////////////////
    public enum KIND_NOTIFY {
        BIRTH = 0,
        /// <summary>
        /// This alias shares the value 0 with BIRTH, so MAX becomes 1 and the two names cannot be
        /// told apart at runtime.
        /// </summary>
        MINION_BIRTH_POINT_CHANGED = BIRTH,
        MAX
    };


    ///////////////////////////////////////////// => BaseStat + BaseMagic
    public const int TIME_REFRESH_TOKEN = 3600;

    public const int NUM_DIA_FOR_REFRESH = 100;
    public const int MAX_TICKET_RELIC_MINION = 1;

    public const int MAX_NUM_MINION_SHOP = 5;
    public const int MAX_NUM_RELIC_SHOP = 10;

    public const int MAX_MINIONS_PER_DECK = 10;
    public const int MAX_RELIC_PER_DECK = 10;

    public const int NUM_DECK_BASE = 5;
    public const int NUM_RELIC_BASE = 4;    

    public const int MAX_LEVEL_MINION_DECK = 5;
    public const int MAX_LEVEL_RELIC_DECK = 6;

    public const int NUM_INVEN_MINION_BASE = 10;
    public const int NUM_INVEN_RELIC_BASE = 8;
    public const int UNIT_ADD_INVEN_MINION = 5;
    public const int UNIT_ADD_INVEN_RELIC = 4;

    public const int MAX_LEVEL_MINION_INVEN = 18;
    public const int MAX_LEVEL_RELIC_INVEN = 23;
    
    public const int NUM_DUNGEON_TICKET_BASE = 1;
    public const int NUM_PVP_TICKET = 5;

    public const int DIA_ONE_MINION_DECK = 100;

    public const int DIA_ONE_MINION_INVEN = 50;
    public const int DIA_ONE_RELIC_INVEN = 50;
    
    public const int MAX_REINFORCE_RELIC = 20;

    // 던전
    public const int TIME_REFRESH_DUNGEON_TOKEN = 600;
    /// <summary>
    /// TIME_DUNGEON_OPEN is 24 × 3600 and TIME_DUNGEON_SEARCH is 8 × 3600, multiples of the 3600
    /// used for TIME_REFRESH_TOKEN.
    /// </summary>
    public const int TIME_DUNGEON_OPEN  = 86400;
    public const int TIME_DUNGEON_SEARCH= 28800;
    public const int TIME_DUNGEON_ING   = 150;

    public const int MAX_DUNGEON = 5;
    public const int MAX_SUB_DUNGEON = 10;
    public const int MAX_DIFFICULTY_DUNGEON = 6;
    /// <summary>
    /// The five members 0 to 4 match MAX_DUNGEON, and the digit in each name repeats its value.
    /// </summary>
    public enum DUNGEON_INDEX {
        FIRE_0,
        ICE_1,
        WIND_2,
        LIGHT_3,
        DARK_4,

        MAX
    }

    /// <summary>
    /// Maps dungeon indexes 1 to 4 onto HUMAN, ELF, ORC and UNDEAD in order, so ICE_1 gives HUMAN
    /// and DARK_4 gives UNDEAD; FIRE_0 and every other value fall to the default and return
    /// SPECIES.MAX, a value outside the four species.
    /// </summary>
    public static Defs.SPECIES GetDungeonBan(int dungeonIndex) {
        switch(dungeonIndex) {
        case 1:
            {
                return SPECIES.HUMAN;
            }
        case 2:
            {
                return SPECIES.ELF;
            }
        case 3:
            {
                return SPECIES.ORC;
            }
        case 4:
            {
                return SPECIES.UNDEAD;
            }
        default:
            {
                return SPECIES.MAX;
            }
        }
    }

    public const int MAX_NUM_DUNGEON_MINION_KIND = 6;

    // PVP
    public const int TIME_REFRESH_PVP_TICKET    = 1800; // 30 Min

    public const int TIME_PVP_ING               = 150;
    public const int MAX_LEAGUE_GROUND           = 18;

    /// <summary>
    /// Same value as SPEED_INDEX.NORMAL, so GetSpeed(NORMAL_SPEED_INDEX) returns 192.
    /// </summary>
    public const int NORMAL_SPEED_INDEX = 5;

    ///////////////////////////////////////////// Etc Data or Define ////////////////////////////////////////
    public const float DISTANCE_FOR_PROVOKE_DOUBLE = 350 * 350; 
    public const float HP_RATIO_BERSERK_FOR_ORC = 0.4f;
    public const float DODGE_RATIO_FOR_ELF = 0.2f;


    //////////////////////////////////////////System, Test & Preview ////////////////////////////////////

    public enum LANG {
        /// <summary>
        /// KOR is 0 and is therefore the default value of a LANG field.
        /// </summary>
        KOR = 0,
        ENG,
    };

    ///////////////////////////////////////////// for URL /////////////////////////////////////////////////////
    public const string URL_UPDATE = "https://play.google.com/store/apps/details?id=com.daltatia.infimercs";
    public const string APP_VERSION = "1.0";
    public const int MAGIC_NUMBER_FIRST_TIME = -19770414;
    public const float RATIO_REINFORCE_EFFECT = 1.3f;
    public const int MAX_TIP = 41;
    public const int REWARD_DIA_FOR_PVP_WIN = 10;
    public const int REWARD_DIA_FOR_PVP_HORNOR = 15;
}
