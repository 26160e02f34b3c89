/*
 * Loads the game's data tables from a FlatBuffers binary resource and a tab-separated
 * localized-text resource into one scene-persistent component, then serves lookups and derived
 * costs, rewards and enemy lists from them. The first read of Instance creates the object and
 * calls InitInfo, which runs LoadAllBTDB first. LoadAllBTDB fills the table accessors, the reverse
 * material maps and the per-rank index lists. InitInfo then regroups minions by species and rank
 * and loads the strings. GetStageMinions reads those species groups and the ratio rows for stages
 * past 30, so every query depends on InitInfo having run.
 */
using UnityEngine;
using BT_DB;
using System.Collections.Generic;

public class BTDataManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the singleton, set by Awake or by the Instance getter.
    /// </summary>
    private static BTDataManager instance;

    /// <summary>
    /// Lazily creates the singleton on first access. Only this creation branch calls InitInfo, so
    /// the tables are loaded only when the getter itself builds the object.
    /// </summary>
    public static BTDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("BTDataManager");
                // AddComponent runs Awake at once, and Awake already stores this component in
                // instance and marks it persistent. This assignment stores the same reference.
                instance = go.AddComponent<BTDataManager>();
                // Runs after instance is set, so anything InitInfo reaches through Instance finds
                // this object instead of creating another.
                instance.InitInfo();
            }

            return instance;
        }

    }

    /// <summary>
    /// The first component to wake claims the singleton and survives scene loads. A later one
    /// removes only itself as a component, leaving its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Debug.LogWarning("A singleton already exists! Destroying new one.");
                Destroy(this);
                return;
            }
        }
    }

    /// <summary>
    /// Root accessor over the loaded byte buffer. Each sub-table field below is an accessor filled
    /// from it by the matching Get call in LoadAllBTDB.
    /// </summary>
    BTDB m_db;
    StageDB m_stageDB;
    UpgradeDB m_upgradeDB;
    QuestDB m_questDB;
    MinionDB m_minionDB;
    /// <summary>
    /// Eight buckets indexed by rank, each holding minion indices parsed from the comma-separated
    /// rank sets.
    /// </summary>
    List<List<int>> m_minionRankList;
    RelicDB m_relicDB;
    List<List<int>> m_relicRankList;
    TowerDB m_towerDB;
    MagicDB m_magicDB;
    MagicLevelDB m_magicLevDB;
    DungeonDB m_dungeonDB_0;
    DungeonDB m_dungeonDB_1;
    DungeonDB m_dungeonDB_2;
    DungeonDB m_dungeonDB_3;
    DungeonDB m_dungeonDB_4;

    RevMinionDB m_revMinionDB;
    RevRelicDB m_revRelicDB;

    /// <summary>
    /// Maps a material index to the minion indices whose revolution recipe lists it. Each list
    /// holds a given minion once.
    /// </summary>
    Dictionary<int, List<int>> _mapForMinionMaterials;
    Dictionary<int, List<int>> _mapForRelicMaterials;

    /// <summary>
    /// Maps keys to display text for the chosen language. It stays empty if the text resource is
    /// missing.
    /// </summary>
    Dictionary<string, string> m_localizedString;

    /// <summary>
    /// Indexed [species 0..3][rank 0..7], giving the minion indices of that species and rank.
    /// </summary>
    private List<List<List<int>>> m_hubo_species_rank_index = new List<List<List<int>>>(); // species - rank 별 타겟
    /// <summary>
    /// One row per 500 stages, each row giving the fraction of enemies drawn from ranks 0 to 7.
    /// Every row sums to 1.0, but the counts are truncated when used, so the total can fall short.
    /// </summary>
    List<float[]> RATIO_RANKS;
    private float[] RATIO_RANK_500_ = new float[] { 0.4f, 0.3f, 0.3f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f };
    private float[] RATIO_RANK_1000 = new float[] { 0.35f, 0.3f, 0.3f, 0.05f, 0.0f, 0.0f, 0.0f, 0.0f };
    private float[] RATIO_RANK_1500 = new float[] { 0.3f, 0.3f, 0.3f, 0.1f, 0.0f, 0.0f, 0.0f, 0.0f };
    private float[] RATIO_RANK_2000 = new float[] { 0.25f, 0.3f, 0.3f, 0.1f, 0.05f, 0.0f, 0.0f, 0.0f };
    private float[] RATIO_RANK_2500 = new float[] { 0.2f, 0.2f, 0.3f, 0.2f, 0.1f, 0.0f, 0.0f, 0.0f };
    private float[] RATIO_RANK_3000 = new float[] { 0.1f, 0.2f, 0.3f, 0.2f, 0.15f, 0.05f, 0.0f, 0.0f };
    private float[] RATIO_RANK_3500 = new float[] { 0.1f, 0.15f, 0.3f, 0.2f, 0.15f, 0.1f, 0.0f, 0.0f };
    /// <summary>
    /// Scratch per-rank enemy counts, cleared and refilled on each procedural GetStageMinions call.
    /// </summary>
    List<int>   m_num_ranks;

    /// <summary>
    /// The order matters: the species grouping below reads m_minionDB and m_minionRankList, which
    /// only LoadAllBTDB sets.
    /// </summary>
    void InitInfo()
    {
        LoadAllBTDB();
        {
            // Builds a 4 by 8 grid of empty lists, so the later Add calls can index by species and
            // rank directly.
            for (int i = 0; i < 4; i++)
            {
                m_hubo_species_rank_index.Add(new List<List<int>>());
            }

            for (int species = 0; species < 4; species++)
            {
                for (int rank = 0; rank < 8; rank++)
                {
                    m_hubo_species_rank_index[species].Add(new List<int>());
                }
            }

            for (int rank = 0; rank < 8; rank++)
            {
                List<int> rankCons = m_minionRankList[rank];

                for (int i = 0; i < rankCons.Count; i++)
                {
                    int minionIndex = rankCons[i];

                    MinionParam param = m_minionDB.GetMinionList(minionIndex);

                    // A minion whose Species is outside 0..3 makes this index throw.
                    m_hubo_species_rank_index[param.Species][rank].Add(minionIndex);
                }
            }
        }
        {
            // The row order sets the meaning of stage/500 in GetStageMinions: row 0 is
            // RATIO_RANK_500_, and each later row covers the next 500 stages.
            m_num_ranks = new List<int>();

            RATIO_RANKS = new List<float[]>();
            RATIO_RANKS.Add(RATIO_RANK_500_);
            RATIO_RANKS.Add(RATIO_RANK_1000);
            RATIO_RANKS.Add(RATIO_RANK_1500);
            RATIO_RANKS.Add(RATIO_RANK_2000);
            RATIO_RANKS.Add(RATIO_RANK_2500);
            RATIO_RANKS.Add(RATIO_RANK_3000);
            RATIO_RANKS.Add(RATIO_RANK_3500);
        }


        m_localizedString = new Dictionary<string, string>();
        {
            TextAsset local = null;
            
            // Reads the stored language choice, with -1 when none is stored. The first branch
            // picks a language from the system setting and stores it, so later launches take the
            // stored-language branches.
            LANGUAGE localLanguage = (LANGUAGE)PlayerPrefs.GetInt("lang", -1);
            if (localLanguage == LANGUAGE.NONE)
            {
                SystemLanguage systemLanguage = Application.systemLanguage;
                
                if (systemLanguage == SystemLanguage.Korean)
                {
                    local = Resources.Load("db/LocalizedString - ko") as TextAsset;
                    PlayerPrefs.SetInt("lang", (int)LANGUAGE.KOREA);                    
                }
                else if (systemLanguage == SystemLanguage.Japanese)
                {
                    local = Resources.Load("db/LocalizedString - jp") as TextAsset;                    
                    PlayerPrefs.SetInt("lang", (int)LANGUAGE.JAPAN);                    
                }
                else if (systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    local = Resources.Load("db/LocalizedString - cht") as TextAsset;
                    PlayerPrefs.SetInt("lang", (int)LANGUAGE.CHINA_TRAD);
                }                
                else if (systemLanguage == SystemLanguage.English)
                {
                    local = Resources.Load("db/LocalizedString - en") as TextAsset;                  
                    PlayerPrefs.SetInt("lang", (int)LANGUAGE.ENGLISH);                    
                }
                else
                {
                    // System languages other than the four listed fall back to the English file.
                    local = Resources.Load("db/LocalizedString - en") as TextAsset;                    
                    PlayerPrefs.SetInt("lang", (int)LANGUAGE.ENGLISH);                    
                }
            }
            else if (localLanguage == LANGUAGE.KOREA)
            {
                local = Resources.Load("db/LocalizedString - ko") as TextAsset;
            }
            else if (localLanguage == LANGUAGE.JAPAN)
            {
                local = Resources.Load("db/LocalizedString - jp") as TextAsset;
            }            
            else if (localLanguage == LANGUAGE.CHINA_TRAD)
            {
                local = Resources.Load("db/LocalizedString - cht") as TextAsset;
            }            
            else
            {
                // Any stored value not matched above loads the English file.
                local = Resources.Load("db/LocalizedString - en") as TextAsset;                
            }

            // Without the resource the dictionary stays empty, and GetLocalizedString then returns
            // every key unchanged.
            if (local == null)
            {
                Debug.LogWarning("must have <db/LocalizedString ->");
                return;
            }

            // Format is one entry per line: tab-separated columns with the key in column 1 and the
            // text in column 2. Lines whose first column is "//" are comments. A line with fewer
            // than three columns, including a trailing blank line, is skipped. A duplicate key throws
            // in Add.
            string[] entrys = local.text.Split('\n');
            for (int i = 0; i < entrys.Length; i++)
            {
                // Column 0 is checked only for the comment marker, and columns past index 2 are
                // ignored.
                string[] entry = entrys[i].Split('\t');
                if (entry.Length < 3 || entry[0] == "//")
                {
                    continue;
                }

                string key = entry[1];
                string value = entry[2];

                m_localizedString.Add(key, value);
            }
        }
    }


    /// <summary>
    /// Throws when the buffer lacks the schema identifier, so a mismatched resource stops loading
    /// before any accessor is read.
    /// </summary>
    void LoadAllBTDB()
    {
        TextAsset btdbtxt = (TextAsset)Resources.Load("db/btdb", typeof(TextAsset));
        FlatBuffers.ByteBuffer byteBuffer = new FlatBuffers.ByteBuffer(btdbtxt.bytes);
        if (!BTDB.BTDBBufferHasIdentifier(byteBuffer))
        {
            throw new System.Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");
        }

        m_db = BTDB.GetRootAsBTDB(byteBuffer);

        m_stageDB = new StageDB();
        m_db.GetStage(m_stageDB);

        m_upgradeDB = new UpgradeDB();
        m_db.GetUpgrade(m_upgradeDB);

        m_questDB = new QuestDB();
        m_db.GetQuest(m_questDB);

        m_minionDB = new MinionDB();
        m_db.GetMinion(m_minionDB);

        m_relicDB = new RelicDB();
        m_db.GetRelic(m_relicDB);

        m_towerDB = new TowerDB();
        m_db.GetTower(m_towerDB);

        m_magicDB = new MagicDB();
        m_db.GetMagic(m_magicDB);

        m_magicLevDB = new MagicLevelDB();
        m_db.GetMagicLev(m_magicLevDB);

        m_dungeonDB_0 = new DungeonDB();
        m_db.GetDungeon0(m_dungeonDB_0);

        m_dungeonDB_1 = new DungeonDB();
        m_db.GetDungeon1(m_dungeonDB_1);

        m_dungeonDB_2 = new DungeonDB();
        m_db.GetDungeon2(m_dungeonDB_2);

        m_dungeonDB_3 = new DungeonDB();
        m_db.GetDungeon3(m_dungeonDB_3);

        m_dungeonDB_4 = new DungeonDB();
        m_db.GetDungeon4(m_dungeonDB_4);

        m_revMinionDB = new RevMinionDB();
        m_db.GetRevMinion(m_revMinionDB);

        _mapForMinionMaterials = new Dictionary<int, List<int>>();
        // Walks the revolution table with the minion count, treating revolution entry i as the
        // recipe of minion i.
        int len = m_minionDB.MinionListLength;
        for (int i = 0; i < len; i++)
        {
            RevParam rev = m_revMinionDB.GetRevMinionList(i);
            // A RevIndex of -1 marks a minion with no revolution, so it adds nothing to the
            // material map.
            if (rev.RevIndex == -1)
            {
                continue;
            }

            List<int> materials = new List<int>();
            // A material slot of -1 is empty. Up to five materials are collected.
            if(rev.Material0 != -1)
            {
                materials.Add(rev.Material0);
            }
            if (rev.Material1 != -1)
            {
                materials.Add(rev.Material1);
            }
            if (rev.Material2 != -1)
            {
                materials.Add(rev.Material2);
            }
            if (rev.Material3 != -1)
            {
                materials.Add(rev.Material3);
            }
            if (rev.Material4 != -1)
            {
                materials.Add(rev.Material4);
            }

            // Inverts the recipe. For example, if minion 7 lists materials 3, 3 and 5, this yields
            // map[3] = [7] and map[5] = [7], and the Contains check drops the repeated 3.
            foreach (int mat in materials)
            {
                if (!_mapForMinionMaterials.ContainsKey(mat))
                {
                    _mapForMinionMaterials[mat] = new List<int>();
                }
                List<int> miList = _mapForMinionMaterials[mat];
                if (!miList.Contains(i))
                {
                    miList.Add(i);
                }
            }
        }

        m_revRelicDB = new RevRelicDB();
        m_db.GetRevRelic(m_revRelicDB);

        _mapForRelicMaterials = new Dictionary<int, List<int>>();
        len = m_relicDB.RelicListLength;
        // Same inversion for relics, with revolution entry i describing relic i.
        for (int i = 0; i < len; i++)
        {
            RevParam rev = m_revRelicDB.GetRevRelicList(i);
            if (rev.RevIndex == -1)
            {
                continue;
            }

            List<int> materials = new List<int>();
            if (rev.Material0 != -1)
            {
                materials.Add(rev.Material0);
            }
            if (rev.Material1 != -1)
            {
                materials.Add(rev.Material1);
            }
            if (rev.Material2 != -1)
            {
                materials.Add(rev.Material2);
            }
            if (rev.Material3 != -1)
            {
                materials.Add(rev.Material3);
            }
            if (rev.Material4 != -1)
            {
                materials.Add(rev.Material4);
            }

            foreach (int mat in materials)
            {
                if (!_mapForRelicMaterials.ContainsKey(mat))
                {
                    _mapForRelicMaterials[mat] = new List<int>();
                }
                List<int> miList = _mapForRelicMaterials[mat];
                if (!miList.Contains(i))
                {
                    miList.Add(i);
                }
            }
        }


        m_minionRankList = new List<List<int>>();
        // Fixed at eight rank buckets. Rank set i fills bucket i, so the data must hold at most
        // eight rank sets.
        for (int i = 0; i < 8; i++)
        {
            m_minionRankList.Add(new List<int>());
        }

        for (int i = 0; i < m_minionDB.MinionRankSetLength; i++)
        {
            string[] minionIndexs = m_minionDB.GetMinionRankSet(i).Split(',');
            // An empty rank-set string splits into one empty token. It is skipped, leaving that
            // rank's bucket empty.
            if (minionIndexs[0] == string.Empty)
            {
                continue;
            }

            for (int j = 0; j < minionIndexs.Length; j++)
            {
                // int.Parse throws on any token that is not a number, such as an empty token
                // between two commas.
                int minionIndex = int.Parse(minionIndexs[j]);
                m_minionRankList[i].Add(minionIndex);
            }
        }

        m_relicRankList = new List<List<int>>();
        for (int i = 0; i < 8; i++)
        {
            m_relicRankList.Add(new List<int>());
        }

        for (int i = 0; i < m_relicDB.RelicRankSetLength; i++)
        {
            string[] relicIndexs = m_relicDB.GetRelicRankSet(i).Split(',');
            if (relicIndexs[0] == string.Empty)
            {
                continue;
            }

            for (int j = 0; j < relicIndexs.Length; j++)
            {
                int relicIndex = int.Parse(relicIndexs[j]);
                m_relicRankList[i].Add(relicIndex);
            }
        }
    }

    public int GetCostReinforceMinion(int reinforce)
    {
        // Levels at or past the table's end pay the last listed cost. For example, with 10
        // entries, reinforce 12 reads entry 9.
        if (m_upgradeDB.CostReinforceListLength <= reinforce)
        {
            return m_upgradeDB.GetCostReinforceList(m_upgradeDB.CostReinforceListLength - 1);
        }

        return m_upgradeDB.GetCostReinforceList(reinforce);
    }


    public BTDouble GetCostReinforce_from_to(int fromReinfroce, int toReinforce) // from~to
    {
        BTDouble cost = new BTDouble(0);

        // Sums costs for levels from up to, but not including, to; from >= to yields zero. Levels
        // beyond the table pay the last listed cost, as in GetCostReinforceMinion.
        for (int i = fromReinfroce; i < toReinforce; i++)
        {
            int rCost = GetCostReinforceMinion(i);
            cost.Add(rCost);
        }
        return cost;
    }

    /// <summary>
    /// Greedy walk: subtracts successive reinforce costs while the budget covers them, and returns
    /// how many levels fit. medalCost is modified in place, so the caller's value ends up holding
    /// the remainder. Levels beyond the table pay the last listed cost, as in GetCostReinforceMinion.
    /// </summary>
    public int GetPossibleReinfoce_byMedalCost(BTDouble medalCost)
    {
        // For example, a budget of 25 with costs 10, 10 and 20 subtracts two tens, then stops at
        // 20 with 5 left, returning 2.
        int rein = 0;

        while (true)
        {
            int cost = GetCostReinforceMinion(rein);

            // The loop stops at the first level the remaining budget cannot cover, so a level is
            // counted only once it is fully paid.
            if (medalCost.IsLess(new BTDouble(cost)))
            {
                break;
            }

            medalCost.Sub(cost);

            rein++;
        }

        return rein;
    }

    public BTDouble GetCostLevupMinion(int rank, int lev)
    {
        // The level index is clamped to the last row the same way as reinforce costs.
        int maxIndex = m_upgradeDB.CostLevupListLength;

        NumJisu costLev = null;
        if (maxIndex <= lev)
        {
            costLev = m_upgradeDB.GetCostLevupList(maxIndex - 1);
        }
        else
        {
            costLev = m_upgradeDB.GetCostLevupList(lev);
        }

        // The rank multiplier grows by 200 per rank. For example, rank 0 gives 200 and rank 2
        // gives 600. The tabled cost is multiplied by it before ShiftUnitDown(1).
        int costRank = 200 + 200 * rank;

        BTDouble cost = new BTDouble(costLev.F, costLev.J);
        cost.Multiple(costRank);
        cost.ShiftUnitDown(1);

        return cost;
    }

    public NumJisu GetLevelBaseValue(int reinforce, int lev)
    {
        // Each reinforce level counts as 1.3 levels, truncated. For example, lev 5 with reinforce
        // 3 gives 5 + (int)3.9 = 8. Past the table, the last row is returned.
        int specCount = lev + (int)(reinforce * 1.3f);

        int maxIndex = m_upgradeDB.SpecBaseListLength;
        if (maxIndex <= specCount)
        {
            NumJisu baseValue = m_upgradeDB.GetSpecBaseList(maxIndex - 1);
            return baseValue;
        }

        NumJisu result = m_upgradeDB.GetSpecBaseList(specCount);
        return result;
    }

    public List<StageMinion> GetStageMinions(int stage)
    {
        // Stages 1 to 30 come from the stage table at index stage - 1. Later stages are generated
        // procedurally.
        int stageIndex = stage - 1;         // 0 base indexing

        if (stageIndex < 30)
        {
            StageMinionParam sParam = m_stageDB.GetStageMinionList(stageIndex);
            // NumElement picks how many of the ten fixed slots to read. Values above 10 add
            // nothing, because the chain stops at slot 9.
            int minionNum = sParam.NumElement;
            List<StageMinion> sms = new List<StageMinion>();
            for (int i = 0; i < minionNum; i++)
            {
                if (i == 0)
                    sms.Add(new StageMinion(sParam.ElMinion0.MinionIndex, sParam.ElMinion0.MinionNum));
                else if (i == 1)
                    sms.Add(new StageMinion(sParam.ElMinion1.MinionIndex, sParam.ElMinion1.MinionNum));
                else if (i == 2)
                    sms.Add(new StageMinion(sParam.ElMinion2.MinionIndex, sParam.ElMinion2.MinionNum));
                else if (i == 3)
                    sms.Add(new StageMinion(sParam.ElMinion3.MinionIndex, sParam.ElMinion3.MinionNum));
                else if (i == 4)
                    sms.Add(new StageMinion(sParam.ElMinion4.MinionIndex, sParam.ElMinion4.MinionNum));
                else if (i == 5)
                    sms.Add(new StageMinion(sParam.ElMinion5.MinionIndex, sParam.ElMinion5.MinionNum));
                else if (i == 6)
                    sms.Add(new StageMinion(sParam.ElMinion6.MinionIndex, sParam.ElMinion6.MinionNum));
                else if (i == 7)
                    sms.Add(new StageMinion(sParam.ElMinion7.MinionIndex, sParam.ElMinion7.MinionNum));
                else if (i == 8)
                    sms.Add(new StageMinion(sParam.ElMinion8.MinionIndex, sParam.ElMinion8.MinionNum));
                else if (i == 9)
                    sms.Add(new StageMinion(sParam.ElMinion9.MinionIndex, sParam.ElMinion9.MinionNum));
            }
            return sms;
        }
        else
        {
            m_num_ranks.Clear();

            List<StageMinion> SMs = new List<StageMinion>();

            // Worked example, stage 1250: c0 = 2, c1 = 12, n1 = 125. So hubo = 1 and n0 = 26. Only
            // the multiple-of-50 test matches, so n0 becomes 39.
            int c0 = stage / 500;
            int c1 = stage / 100;
            int n1 = stage / 10;

            // The species to draw from changes every 10 stages and cycles through the four groups.
            // For example, stages 40 to 49 use species 0.
            int hubo = (int)(n1 % 4);
            int n0 = 14 + c1;

            int bonusStage0 = stage % 1000;
            int bonusStage1 = stage % 500;
            int bonusStage2 = stage % 100;
            int bonusStage3 = stage % 50;

            // The largest divisor is tested first, so stage 1000 gets ×4 rather than ×3 or ×2.
            // With n0 = 14 + 10 = 24, that yields 96 enemies.
            if (bonusStage0 == 0)
            {
                n0 *= 4;
            }
            else if (bonusStage1 == 0)
            {
                n0 *= 3;
            }
            else if (bonusStage2 == 0)
            {
                n0 *= 2;
            }
            else if (bonusStage3 == 0)
            {
                n0 = (int)(n0 * 1.5f);
            }

            // Stages of 3500 and above reuse the last ratio row.
            c0 = Mathf.Min(RATIO_RANKS.Count - 1, c0);

            float[] arrEachRankRatio = RATIO_RANKS[c0];

            // Ratios by star rank.
            for (int rank = 0; rank < 8; ++rank)
            {
                // Truncation per rank can lose enemies. At stage 1250, 0.3 × 39 gives 11 three
                // times and 0.1 × 39 gives 3, totalling 36 of 39.
                m_num_ranks.Add((int)(arrEachRankRatio[rank] * n0));
            }

            // Rank 별 타겟리스트 참조를 얻어온다.
            List<List<int>> ranks = m_hubo_species_rank_index[hubo];

            // Draws uniformly and with replacement from the chosen species' bucket for each rank.
            // Each pick is one minion with count 1, so duplicates appear as separate entries.
            for (int rank = 0; rank < 8; ++rank)
            {
                int numOfMinionOfTargetRank = (int)(m_num_ranks[rank]);

                for (int i = 0; i < numOfMinionOfTargetRank; ++i)
                {
                    int randCount = ranks[rank].Count;
                
                    // The integer overload excludes the upper bound, so randIndex falls in
                    // 0..randCount-1.
                    int randIndex = UnityEngine.Random.Range(0, randCount);

                    int pickedIndex = ranks[rank][randIndex];

                    SMs.Add(new StageMinion(pickedIndex, 1));
                }
            }

            return SMs;
        }
    }

    public MinionParam GetMinionInfo(int index)
    {
        return m_minionDB.GetMinionList(index);
    }

    public int GetMinionMaxIndex()
    {
        return m_minionDB.MinionListLength - 1;
    }

    public int GetRandomMinionIndex_fromRank(int rank)
    {
        // Returns -1 when the rank has no minions, so callers must check before using the index. A
        // rank outside 0..7 throws.
        if (m_minionRankList[rank].Count == 0)
        {
            return -1;
        }

        int count = m_minionRankList[rank].Count;
        int rnd = Random.Range(0, count);

        return m_minionRankList[rank][rnd];
    }

    public int GetQuestsNum()
    {
        return m_questDB.QuestListLength;
    }

    public QuestParam GetQuestInfo(int index)
    {
        return m_questDB.GetQuestList(index);
    }

    public int GetRelicNum()
    {
        return m_relicDB.RelicListLength;
    }

    public RelicParam GetRelicInfo(int index)
    {
        if (index >= m_relicDB.RelicListLength)
        {
            // Returns null past the end of the relic list. A negative index is passed on to the
            // accessor.
            return null;
        }

        return m_relicDB.GetRelicList(index);
    }

    public int GetRandomRelicIndex_fromRank(int rank)
    {
        // Picks uniformly from the rank's relic bucket.
        int count = m_relicRankList[rank].Count;
        int rnd = Random.Range(0, count);

        return m_relicRankList[rank][rnd];
    }

    public TowerParam Get_Tower_Info(int index)
    {
        return m_towerDB.GetTowerList(index);
    }

	public int GetRebirthReward (int stage)
	{
        if (stage < 30)
		{//처음에는 차감없음
			return 0;
		}

        // One step per full 10 stages past 30, and each step adds 50 plus 15 more than the
        // previous step. For example, stage 65 gives count 3 and 100 + 50 + 65 + 80 = 295.
        int count = ( stage - 30 ) / 10;

		int add = 15;
		int basRew = 100;
		int basDec = 50;

        if (count == 0)
		{
			return basRew;
		}
		else
		{
			int reward = basRew;
			for (int i = 0; i < count; i++) {
				reward += basDec + add*i;
			}
			return reward;
		}
	}

    public int GetMagicCount()
    {
        return m_magicDB.MagicListLength;
    }

    public MagicParam GetMagicInfo(int index)
    {
        return m_magicDB.GetMagicList(index);
    }

    public void GetParamFromLev(int magicIndex, int lev, out int param0, out int param1, out int param2)
    {
        // The level table is flat, with ten rows per magic, so lev is expected in 0..9. For
        // example, magic 2 at level 3 reads row 23.
        MagicLevelParam magicLev = m_magicLevDB.GetLevelList(magicIndex * 10 + lev);
        param0 = magicLev.Param0;
        param1 = magicLev.Param1;
        param2 = magicLev.Param2;
    }

    public DungeonParam GetDungeonParam(int dungeonNum, int index)
    {
        // Only dungeon numbers 0 to 4 exist. Any other number returns null.
        switch (dungeonNum)
        {
            case 0:
                return m_dungeonDB_0.GetDungeonList(index);

            case 1:
                return m_dungeonDB_1.GetDungeonList(index);

            case 2:
                return m_dungeonDB_2.GetDungeonList(index);

            case 3:
                return m_dungeonDB_3.GetDungeonList(index);

            case 4:
                return m_dungeonDB_4.GetDungeonList(index);

            default:
                return null;
        }
    }


    /// <summary>
    /// Reads only the first three enemy slots, skipping any whose MinionIndex is -1.
    /// </summary>
    public List<StageMinion> GetDungeonEnemy(int dungeonNum, int index)
    {
        DungeonParam dParam = GetDungeonParam(dungeonNum, index);

        List<StageMinion> sms = new List<StageMinion>();

        if (dParam.ElMinion0.MinionIndex != -1)
            sms.Add(new StageMinion(dParam.ElMinion0.MinionIndex, dParam.ElMinion0.MinionNum));

        if (dParam.ElMinion1.MinionIndex != -1)
            sms.Add(new StageMinion(dParam.ElMinion1.MinionIndex, dParam.ElMinion1.MinionNum));

        if (dParam.ElMinion2.MinionIndex != -1)
            sms.Add(new StageMinion(dParam.ElMinion2.MinionIndex, dParam.ElMinion2.MinionNum));

        return sms;
    }

    /// <summary>
    /// Returns null when the minion's revolution entry has RevIndex -1, meaning it cannot revolve.
    /// </summary>
    public RevParam GetRevolutionMinionInfo(int minionIndex)
    {
        RevParam rev = m_revMinionDB.GetRevMinionList(minionIndex);

        if (rev.RevIndex == -1)
        {
            return null;
        }

        return rev;
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes the map. Returns null
    /// when no recipe uses the material.
    /// </summary>
    public List<int> GetListRevMinionIndex_ForMaterial(int materialIndex)
    {
        if (_mapForMinionMaterials.ContainsKey(materialIndex))
        {
            List<int> data = _mapForMinionMaterials[materialIndex];
            return data;
        }
        return null;
    }

    public List<int> GetListRevRelicIndex_ForMaterial(int materialIndex)
    {
        if (_mapForRelicMaterials.ContainsKey(materialIndex))
        {
            List<int> data = _mapForRelicMaterials[materialIndex];
            return data;
        }
        return null;
    }

    
    /// <summary>
    /// Returns null when the relic's revolution entry has RevIndex -1.
    /// </summary>
    public RevParam GetRevolutionRelicInfo(int relicIndex)
    {
        RevParam rev = m_revRelicDB.GetRevRelicList(relicIndex);

        if (rev.RevIndex == -1)
        {
            return null;
        }

        return rev;
    }

    /// <summary>
    /// A missing key returns the key itself, so untranslated text shows the raw key instead of
    /// failing.
    /// </summary>
    public string GetLocalizedString(string key)
    {
        if (m_localizedString.ContainsKey(key))
        {
            string str = m_localizedString[key];
            return str;
        }
        return key;
    }
}
