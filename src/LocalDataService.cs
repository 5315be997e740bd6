/*
 * Keeps a local SQLite copy of game lookup data (bet coins, bonuses, levels, payment packages and
 * config) and answers queries on it through one eagerly created instance. Callers first hand in
 * lists through the Set methods and then call VersionUpdate, which opens the database, creates any
 * missing tables, empties and refills them from those lists, and closes the connection. Each Get
 * method opens the connection through GetConnection, runs one query, then closes and nulls it in a
 * finally block. The shared _connection field is the only state linking the methods, and it is
 * null after those calls.
 */
using UnityEngine;
using System.Collections.Generic;
using SQLite4Unity3d;
using System.IO;
using System;

/// <summary>
/// LocalDataService의 Version 관리용으로 사용
/// 앱 업데이트시에는 반드시 version을 올려줘서 다시 db를 생성해주도록 해줘야한다
/// </summary>
public class LocalDataService
{
    /// <summary>
    /// Feeds the file name below: 102 yields "zf_casino_102.db". Raising it points GetConnection at
    /// a name with no copy yet under persistentDataPath, which forces a fresh copy of the bundled
    /// database.
    /// </summary>
    private static readonly int dbVersion = 102;
    private static string _databaseName = string.Format("zf_casino_{0}.db", dbVersion);

    private SQLiteConnection _connection;

    /// <summary>
    /// Static initializers run in textual order, so dbVersion and _databaseName are already set
    /// when this constructor calls GetConnection. Declaring this field above them would build the
    /// path from an unset name.
    /// </summary>
    private static LocalDataService _instance = new LocalDataService();

    List<BetCoinsEntity> betCoinsList;
    List<BonusEntity> bonusList;
    List<LevelEntity> levelList;
    List<PaymentTypeEntity> paymentTypeList;

    /// <summary>
    /// These two lists are read only during the InitData steps of VersionUpdate, so they must be
    /// set before it runs.
    /// </summary>
    List<CodeBetCoinModel> betCoinModelList;
    List<CodeLevelModel> levelModelList;

    private LocalDataService()
    {
        GetConnection();
    }

    public static LocalDataService GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Stores the reference as given. A null list makes InitData_Bonus write its three built-in
    /// rows instead.
    /// </summary>
    public void SetTimeBonusList(List<BonusEntity> bonusList)
    {
        this.bonusList = bonusList;
    }

    /// <summary>
    /// Reading Count for the log line means a null argument throws here. InitData_PaymentType later
    /// inserts exactly this list.
    /// </summary>
    public void SetPaymentTypeList(List<PaymentTypeEntity> paymentTypeList)
    {
        this.paymentTypeList = paymentTypeList;
        LogManager.D("SetPaymentTypeList, paymentTypeList.Count : " + paymentTypeList.Count);
    }

    /// <summary>
    /// Must be set before VersionUpdate. InitData_BetCoins reads Count without a null check, and a
    /// throw there makes VersionUpdate return -2000.
    /// </summary>
    public void SetBetCoinModelList(List<CodeBetCoinModel> betCoinModelList)
    {
        this.betCoinModelList = betCoinModelList;
        LogManager.D("SetBetCoinModelList, betCoinModelList.Count : " + betCoinModelList.Count);
    }

    /// <summary>
    /// A null or empty list is tolerated later: InitData_Level then inserts no rows at all.
    /// </summary>
    public void SetLevelModelList(List<CodeLevelModel> levelModelList)
    {
        this.levelModelList = levelModelList;
        LogManager.D("SetLevelModelList, levelModelList.Count : " + levelModelList.Count);
    }

    // Start : DataBase
    /// <summary>
    /// Database Connection. 이미 _connection 객체가 있을 시에는 넘기기만 한다.
    /// </summary>
    /// <returns></returns>
    SQLiteConnection GetConnection()
    {
        // Reuses an open connection. Every method that closes it also sets the field to null,
        // which is what lets this check tell an open connection from a closed one.
        if (_connection != null)
        {
            return _connection;
        }

        try
        {
            string fileName = "Assets/" + _databaseName;
            string dataPath = string.Format("{0}/{1}", Application.persistentDataPath, _databaseName);

            // The copy is made only when the versioned file is missing, so rows written into an
            // existing copy survive across launches.
            if (!File.Exists(dataPath))
            {
                // Reads the database bundled inside the application package through a jar:file
                // URL, using WWW to get the entry's bytes out of the package archive.
                WWW load = new WWW("jar:file://" + Application.dataPath + "!/assets/" + _databaseName);

                // Spins until the download finishes, blocking the calling thread. load.bytes is
                // complete only once isDone is true.
                while (!load.isDone)
                {
                }

                File.WriteAllBytes(dataPath, load.bytes);
            }
            fileName = dataPath;

            // ReadWrite with Create opens the copied file, or creates an empty one if none exists.
            // With the third argument false, sqlite-net stores DateTime columns as text, which
            // lets the history deletes compare dates against a formatted string.
            _connection = new SQLiteConnection(fileName, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        }

        catch (System.Exception ex)
        {
            // Failures are only logged, so this can return null. The callers' try blocks then
            // catch the error raised on their first use of _connection.
            LogManager.D(ex.ToString());
        }

        return _connection;
    }

    #region Data Init
    /// <summary>
    /// Version Update
    /// </summary>
    /// <returns></returns>
    public int VersionUpdate()
    {
        LogManager.D("VersionUpdate");

        // The result ends as 1 on success, or -2000 if any create or init step throws. The finally
        // block closes the connection either way.
        int returnCode = -1000;

        // Tables are created before they are emptied and refilled, because the deletes and inserts
        // in InitData assume each table exists.
        try
        {
            if (this._connection == null)
            {
                GetConnection();
            }

            //Table 생성
            CreateTable();
            //Table Data 초기화
            InitData();

            returnCode = 1;
        }

        catch (System.Exception ex)
        {
            returnCode = -2000;
            LogManager.D("VersionUpdate, e : " + ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        LogManager.D("VersionUpdate, returnCode : " + returnCode);
        return returnCode;
    }

    /// <summary>
    /// Each step creates its table only when it is missing. Running this against an existing
    /// database leaves every schema as it is.
    /// </summary>
    private void CreateTable()
    {
        LogManager.D("CreateTable");
        CreateTable_Config();
        CreateTable_BetCoins();
        CreateTable_Bonus();
        CreateTable_Level();
        CreateTable_PaymentType();
    }

    /// <summary>
    /// CreateTable_Config
    /// </summary>
    private void CreateTable_Config()
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        // GetTableInfo lists the table's columns. A nonempty list means the table exists, and
        // returning early keeps its rows and its current schema.
        List<SQLiteConnection.ColumnInfo> columnList = this._connection.GetTableInfo("ConfigEntity");
        //이미 Table이 존재하면 return
        if (columnList != null && columnList.Count > 0)
        {
            return;
        }

        // This is reached only when no columns were found. The drop clears any leftover definition
        // before CreateTable builds the table from the mapped properties of ConfigEntity.
        this._connection.DropTable<ConfigEntity>();
        this._connection.CreateTable<ConfigEntity>();
    }

    /// <summary>
    /// CreateTable_BetCoins
    /// </summary>
    private void CreateTable_BetCoins()
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        List<SQLiteConnection.ColumnInfo> columnList = this._connection.GetTableInfo("BetCoinsEntity");
        //이미 Table이 존재하면 return
        if (columnList != null && columnList.Count > 0)
        {
            return;
        }

        this._connection.DropTable<BetCoinsEntity>();
        this._connection.CreateTable<BetCoinsEntity>();
    }

    /// <summary>
    /// CreateTable_Bonus
    /// </summary>
    private void CreateTable_Bonus()
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        List<SQLiteConnection.ColumnInfo> columnList = this._connection.GetTableInfo("BonusEntity");
        //이미 Table이 존재하면 return
        if (columnList != null && columnList.Count > 0)
        {
            return;
        }

        this._connection.DropTable<BonusEntity>();
        this._connection.CreateTable<BonusEntity>();
    }

    /// <summary>
    /// CreateTable_Level
    /// </summary>
    private void CreateTable_Level()
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        List<SQLiteConnection.ColumnInfo> columnList = this._connection.GetTableInfo("LevelEntity");
        //이미 Table이 존재하면 return
        if (columnList != null && columnList.Count > 0)
        {
            return;
        }

        this._connection.DropTable<LevelEntity>();
        this._connection.CreateTable<LevelEntity>();
    }

    /// <summary>
    /// CreateTable_PaymentType
    /// </summary>
    private void CreateTable_PaymentType()
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        List<SQLiteConnection.ColumnInfo> columnList = this._connection.GetTableInfo("PaymentTypeEntity");
        //이미 Table이 존재하면 return
        if (columnList != null && columnList.Count > 0)
        {
            return;
        }

        this._connection.DropTable<PaymentTypeEntity>();
        this._connection.CreateTable<PaymentTypeEntity>();
    }

    /// <summary>
    /// init Table Data
    /// </summary>
    /// <returns></returns>
    private void InitData()
    {
        // Each step begins with DeleteTable, which closes the connection, so each step reopens it
        // before inserting. InitData_Bonus also updates MaxCountOfFreeBonus as a side effect.
        LogManager.D("InitData");
        InitData_BetCoins();
        InitData_Level();
        InitData_Bonus();
        InitData_PaymentType();
    }

    /// <summary>
    /// init Table Data
    /// </summary>
    /// <returns></returns>
    private void InitData_BetCoins()
    {
        LogManager.D("InitData_BetCoins");
        // Empties the table first. DeleteTable closes and nulls the connection on its way out,
        // which is why the null check just below must reopen it before InsertAll.
        DeleteTable("BetCoinsEntity");

        if (this._connection == null)
        {
            GetConnection();
        }

        List<BetCoinsEntity> dataList = new List<BetCoinsEntity>();

        int index = 0;
        // IDs are assigned 1..n in list order and not taken from the models, so three models
        // become rows 1, 2 and 3. coins and betLevel are cast to int, which keeps only the low 32
        // bits of larger values.
        for (int i = 0; i < betCoinModelList.Count; i++)
        {
            index++;
            dataList.Add(new BetCoinsEntity() { ID = index, Coins = (int)this.betCoinModelList[i].coins, Level = (int)this.betCoinModelList[i].betLevel });

        }
        // sqlite-net runs InsertAll inside one transaction. The connection stays open afterwards
        // until the next method that closes it.
        this._connection.InsertAll(dataList);
    }

    private void InitData_Bonus()
    {
        LogManager.D("InitData_Bonus");
        DeleteTable("BonusEntity");

        if (this._connection == null)
        {
            GetConnection();
        }

        // With no list from SetTimeBonusList, three BonusGame rows with fixed coin and video bonus
        // values are written. InsertOrReplace overwrites any row with the same ID.
        if (this.bonusList == null)
        {
            #region :: INIT 데이터
            this._connection.InsertOrReplace(new BonusEntity() { bonusType = BonusType.BonusGame, ID = 1, BonusCoins = 500, VideoBonus = 2 });
            this._connection.InsertOrReplace(new BonusEntity() { bonusType = BonusType.BonusGame, ID = 2, BonusCoins = 1000, VideoBonus = 3 });
            this._connection.InsertOrReplace(new BonusEntity() { bonusType = BonusType.BonusGame, ID = 3, BonusCoins = 3000, VideoBonus = 5 });
            #endregion
        }
        else
        {
            // Only the first FreeBonus entry counts: its VideoBonus is copied into
            // BuildSettings.instance.MaxCountOfFreeBonus and the loop stops. If there is no such
            // entry, that setting is left unchanged.
            foreach (BonusEntity entity in bonusList)
            {
                if(entity.bonusType.Equals(BonusType.FreeBonus))
                {
                    BuildSettings.instance.MaxCountOfFreeBonus = entity.VideoBonus;
                    break;
                }
            }
            // The whole list is inserted, including the FreeBonus row, so GetBonusEntityList can
            // still return that row by its type.
            this._connection.InsertAll(this.bonusList);
        }
    }

    private void InitData_PaymentType()
    {
        LogManager.D("InitData_PaymentType");
        DeleteTable("PaymentTypeEntity");

        if (this._connection == null)
        {
            GetConnection();
        }
        // Inserts whatever list SetPaymentTypeList stored, with no fallback rows, so that list
        // must be set before VersionUpdate.
        this._connection.InsertAll(this.paymentTypeList);
    }

    /// <summary>
    /// Unlike the other init steps, this one is public and catches its own errors. A failure here
    /// is only logged and does not change the result of VersionUpdate.
    /// </summary>
    public void InitData_Level()
    {
        LogManager.D("InitData_Level");

        List<LevelEntity> dataList = new List<LevelEntity>();

        DeleteTable("LevelEntity");

        if (this._connection == null)
        {
            GetConnection();
        }

        try
        {
            LevelEntity entity = new LevelEntity();
            // A null or empty model list leaves dataList empty. The table then has no rows, and
            // later level lookups return blank entities.
            if (levelModelList != null && levelModelList.Count > 0)
            {
                // INIT 데이터
                foreach (CodeLevelModel levelModel in levelModelList)
                {
                    // A new entity per model is needed; reusing one instance would add the same
                    // object to the list repeatedly.
                    entity = new LevelEntity();
                    entity.ID = (int)levelModel.ID;
                    entity.EXP = levelModel.EXP;
                    entity.EXP_Interval = levelModel.ExpInterval;
                    entity.Bet = levelModel.Bet;
                    entity.LevelBonus = levelModel.LevelBonus;
                    dataList.Add(entity);
                }
            }
            // resultCount is the number of rows inserted, logged to confirm the load.
            int resultCount = this._connection.InsertAll(dataList);
            LogManager.D("InitData_Level, resultCount : " + resultCount);
        }

        catch (Exception ex)
        {
            LogManager.D("InitData_Level, e : " + ex.ToString());
        }
    }
    #endregion


    #region Data Insert
    /// <summary>
    /// Writes one key/value row with InsertOrReplace, so a row with the same primary key is
    /// replaced, and returns the entity it built. Unlike the query methods, it leaves the
    /// connection open.
    /// </summary>
    public ConfigEntity InsertConfig(string key, string value, string description)
    {
        if (this._connection == null)
        {
            GetConnection();
        }

        ConfigEntity entity = new ConfigEntity() { Key = key, Value = value, Description = description };

        this._connection.InsertOrReplace(entity);

        return entity;
    }
    #endregion


    #region DropTables
    public void DeleteYesterdayData()
    {
    }

    /// <summary>
    /// DeleteYesterdayGiftSendHistory 어제 Gift 보낸 내역은 삭제
    /// </summary>
    private int DeleteYesterdayGiftSendHistory()
    {
        int returnCode = -1000;

        LogManager.D("DeleteYesterdayGiftSendHistory");

        try
        {
            GetConnection();

            // Builds midnight of the current local day as text in the form yyyy-MM-dd 00:00:00.
            // Any row whose SendDT text sorts before it, which means any row from an earlier day,
            // is deleted.
            string today = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";

            LogManager.D("DeleteYesterdayGiftSendHistory, today : " + today);

            string queryString = "delete from GiftSendHistoryEntity where SendDT < ? ";

            SQLiteCommand query = this._connection.CreateCommand(queryString, new object[] { today });

            // ExecuteNonQuery returns the number of deleted rows, which becomes the result; an
            // exception yields -2000 instead.
            returnCode = query.ExecuteNonQuery();

            LogManager.D("DeleteYesterdayGiftSendHistory, returnCode : " + returnCode);
        }

        catch (System.Exception ex)
        {
            returnCode = -2000;
            LogManager.D(ex.ToString());
            LogManager.D(ex.Source);
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return returnCode;
    }

    /// <summary>
    /// DeleteYesterdayChanceHistory 어제 Chance History 보낸 내역은 삭제
    /// </summary>
    private int DeleteYesterdayChanceHistory()
    {
        int returnCode = -1000;

        LogManager.D("DeleteYesterdayChanceHistory");

        try
        {
            GetConnection();

            // Uses the same cutoff as the gift history: any row whose RegistDT falls before the
            // start of today is removed, compared as text.
            string today = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";

            LogManager.D("DeleteYesterdayChanceHistory, today : " + today);

            string queryString = "delete from ChanceHistoryEntity where RegistDT < ? ";

            SQLiteCommand query = this._connection.CreateCommand(queryString, new object[] { today });

            returnCode = query.ExecuteNonQuery();

            LogManager.D("DeleteYesterdayChanceHistory, returnCode : " + returnCode);
        }

        catch (System.Exception ex)
        {
            returnCode = -2000;
            LogManager.D(ex.ToString());
            LogManager.D(ex.Source);
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return returnCode;
    }

    /// <summary>
    /// DeleteTable
    /// </summary>
    private int DeleteTable(string tableName)
    {
        int returnCode = -1000;

        LogManager.D("DeleteTable");

        try
        {
            GetConnection();

            string queryString = "delete from " + tableName;

            SQLiteCommand query = this._connection.CreateCommand(queryString, new object[] { string.Empty });

            returnCode = query.ExecuteNonQuery();

            LogManager.D("DeleteTable, returnCode : " + returnCode);
        }

        catch (System.Exception ex)
        {
            returnCode = -2000;
            LogManager.D(ex.ToString());
            LogManager.D(ex.Source);
        }

        finally
        {
            // Closing here means any caller that writes afterwards has to reopen the connection
            // first.
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return returnCode;
    }
    #endregion


    #region Data Get
    /// <summary>
    /// GetBetCoin
    /// </summary>
    /// <returns></returns>
    public List<BetCoinsEntity> GetBetCoinsEntityList()
    {
        // Starts as an empty list, so an error still returns a non-null result.
        List<BetCoinsEntity> entityList = new List<BetCoinsEntity>();
        try
        {
            GetConnection();

            // Ordered by ID, which InitData_BetCoins assigns in the order of the source list, so
            // rows come back in that order.
            string query = "select * from BetCoinsEntity order by ID ";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { string.Empty });

            entityList = command.ExecuteQuery<BetCoinsEntity>();
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return entityList;
    }


    public BonusEntity GetBonusEntity(string bonusType, int stepID)
    {
        // Defaults to a fresh BonusEntity, so a missing row and an error both return a blank
        // entity rather than null. Callers cannot tell the two cases apart.
        BonusEntity entity = new BonusEntity();

        try
        {
            GetConnection();

            // The pair of bonusType and ID selects the row, and only the first match is used.
            string query = "select * from BonusEntity where bonusType = ? AND ID = ? ";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { bonusType, stepID });

            List<BonusEntity> entityList = command.ExecuteQuery<BonusEntity>();
            if (entityList != null && entityList.Count > 0)
            {
                entity = entityList[0];
            }

            LogManager.D("GetBonusEntity, entity : " + (entity == null ? "null" : entity.ToString()));
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }

        return entity;
    }

    public List<BonusEntity> GetBonusEntityList(string bonusType)
    {
        List<BonusEntity> entityList = new List<BonusEntity>();
        try
        {
            GetConnection();

            // Returns the rows of one bonus type ordered by ID, or an empty list on error.
            string query = "select * from BonusEntity WHERE bonusType = ? order by ID ";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { bonusType });

            entityList = command.ExecuteQuery<BonusEntity>();
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return entityList;
    }

    public List<PaymentTypeEntity> GetPaymentTypeEntityList(EnumPlatformType platformType, EnumPaymentType paymentType, int packageTypeID)
    {
        List<PaymentTypeEntity> entityList = new List<PaymentTypeEntity>();
        LogManager.D("GetPaymentTypeEntityList, platformType : " + platformType);
        LogManager.D("GetPaymentTypeEntityList, paymentType : " + paymentType);
        LogManager.D("GetPaymentTypeEntityList, packageTypeID : " + packageTypeID);
        try
        {
            GetConnection();

            // All three filters must match, and rows come back largest coin package first. The
            // enum arguments are bound as their int values to match the integer id columns.
            string query = "select * from PaymentTypeEntity " +
                " WHERE platformTypeID = ? AND paymentTypeID = ? AND packageTypeID = ? " +
                " ORDER BY coins DESC ";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { (int)platformType, (int)paymentType, packageTypeID });

            entityList = command.ExecuteQuery<PaymentTypeEntity>();
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
        return entityList;
    }

    /// <summary>
    /// GetLevelInfo
    /// </summary>
    /// <returns></returns>
    public LevelEntity GetCurrentLevelInfo(long exp)
    {
        // If exp is below every threshold or the table is empty, this blank default entity is
        // returned.
        LevelEntity entity = new LevelEntity();
        LogManager.D("GetCurrentLevelInfo, exp : " + exp);
        try
        {
            GetConnection();

            // Picks the level with the highest threshold not above exp. With thresholds 0, 100 and
            // 300, exp 250 returns the 100 row and exp 300 returns the 300 row; LIMIT 0,1 keeps
            // only that one row.
            string query = "SELECT * FROM LevelEntity WHERE exp <= ? ORDER BY exp DESC LIMIT 0,1";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { exp });

            List<LevelEntity> entityList = command.ExecuteQuery<LevelEntity>();

            if (entityList != null && entityList.Count > 0)
            {
                entity = entityList[0];
            }
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }

        // The guard means ToString is built only when debug logging is on.
        if (LogManager.EnableDebugLog)
        {
            LogManager.D("GetCurrentLevelInfo, entity : " + (entity == null ? "null" : entity.ToString()));
        }

        return entity;
    }

    public LevelEntity GetNextLevelInfo(long exp)
    {
        LevelEntity entity = new LevelEntity();

        try
        {
            GetConnection();

            // Takes the first threshold strictly above exp. With 0, 100 and 300, exp 250 returns
            // the 300 row, while exp 300 finds nothing, so the top level gets the blank default.
            string query = "SELECT * FROM LevelEntity WHERE exp > ? ORDER BY exp ASC LIMIT 0,1";

            SQLiteCommand command = this._connection.CreateCommand(query, new object[] { exp });

            List<LevelEntity> entityList = command.ExecuteQuery<LevelEntity>();

            if (entityList != null && entityList.Count > 0)
            {
                entity = entityList[0];
            }

            if (LogManager.EnableDebugLog)
            {
                LogManager.D("GetNextLevelInfo, entity : " + (entity == null ? "null" : entity.ToString()));
            }
        }

        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }

        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }

        if (LogManager.EnableDebugLog)
        {
            LogManager.D("GetNextLevelInfo, entity : " + (entity == null ? "null" : entity.ToString()));
        }

        return entity;
    }
    #endregion


    /// <summary>
    /// Opens the connection if needed and then closes and nulls it, so after this call nothing here
    /// holds the database file open.
    /// </summary>
    public void Logout()
    {
        try
        {
            GetConnection();
        }
        catch (System.Exception ex)
        {
            LogManager.D(ex.ToString());
        }
        finally
        {
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }
    }
}
