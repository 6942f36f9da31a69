/*
 * Holds the mission, stage, AI, multiplayer-match, harbour and random-number data edited in the
 * Unity inspector, normalises it on every inspector change, and writes it out as tab-separated
 * text tables. OnValidate numbers missions from 1, rebuilds each stage's aiUse list from its
 * friendly and enemy ships, copies those ships into the shared AI array, fills missing area and
 * origin pairs and names stages and capture points. WriteToFile walks the same nation, mission and
 * stage nesting and appends one table per file, using the mission IDs and AI indices OnValidate
 * last assigned. The private helpers render int or float arrays as bracketed, comma-separated
 * cells.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;


public class Wars_MissionData : MonoBehaviour {
    
	/// <summary>
	/// Outermost level of the mission data; the index of each entry is exported as the NationID
	/// column of the mission table.
	/// </summary>
	public NATIONMISSION[] nationMission;
    /// <summary>
    /// Flat AI table indexed by a counter that runs across every stage of every mission; OnValidate
    /// fills only the slots below AI.Length, so ships beyond that count get an aiUse entry but no
    /// AI row.
    /// </summary>
    public AIDATA[] AI;
	public STAGECONDITIONS[] conditions;
	public string[] mapObjects;
	public MATCHDATA[] multiPlayMatch;
	public HarbourPoint[] harbourPoints;
	public int harbourPointTimeRequired;
	
	[System.Serializable]
	public class NATIONMISSION{
		public string name;
		public MISSIONDATA[] missions;	
	}
	
	[System.Serializable]
	public class MISSIONDATA{
		/// <summary>
		/// Overwritten by OnValidate with a running number starting at 1 across all nations, so the
		/// first mission of the second nation continues from the last ID of the first.
		/// </summary>
		public int ID;
		public string name;
		public int[] nationAllow;
		public int missionName;
		public int discription;
		public int maxTonAllow;
		public int missionTime;
		public string mapTexturePath;
		public MISSIONSTAGE[] stages;
	}
	
	[System.Serializable]
	public class MATCHDATA{
		public string name;
		public int[] bgmUse;
		public int[] attBGM;
		public int[] condition;
		public int[] battleArea;
		public int[] origin;
		public Transform[] spwanPosA;
        public SHIPSPAWNPOS[] sSpwanPosA;
		public Transform[] spwanPosB;
        public SHIPSPAWNPOS[] sSpwanPosB;
        public Transform[] subPosA;
        public SHIPSPAWNPOS[] subSPosA;
        public Transform[] subPosB;
        public SHIPSPAWNPOS[] subSPosB;
        public int mapUse;
		public CAPTUREPOINTDATA[] capturePoint;
	}
	
	[System.Serializable]
	public class MISSIONSTAGE{
        /// <summary>
        /// Hidden because OnValidate regenerates it as "Stage N" on every change.
        /// </summary>
        [HideInInspector]
		public string name;
        public int mapUse;
        public int bgmUse;
        public int attBGM;
        public int[] battleArea;
		public int[] origin;
		public int[] condition;
        public int[] nextStage;
        /// <summary>
        /// Reset to a single 0 by OnValidate, so inspector edits to it do not persist.
        /// </summary>
        public int[] playerPos;
        
        public MISSIONSHIP[] friendly;
        public MISSIONSHIP[] enemy;
        public MISSIONSHIP helper;
        /// <summary>
        /// Rebuilt from friendly then enemy on each validation: friendly ship k sits at aiUse[k],
        /// and enemy ship k sits at aiUse[friendly.Length + k].
        /// </summary>
        public MISSIONAI[] aiUse;
        public Transform[] spwanPos;
		public AISPAWNPOS[] AIPos;
        /// <summary>
        /// Split index into AIPos: entries below it form one exported group, and entries from it to
        /// the end form the other.
        /// </summary>
        public int enemyPos;
		public bool sunkAll;
		public int requireSunk;
		public int requireHP;
		public int requireTime;
		public int rate;
	}

	[System.Serializable]
	public class MISSIONSHIP{
		public int ID;
		public int[] shipClass;
		public bool useDefault;
		public int[] guns;
		/// <summary>
		/// Truncated to int when copied into MISSIONAI.rate, so 2.9 becomes 2.
		/// </summary>
		public float rate;
        public int[] spwanPosUse;
		public int aiLevel;
        public int aiName;
        public int aiShipName;
	}

  [System.Serializable]
	public class AIDATA{
        public int[] shipClass;
        public bool useDefault;
        public int[] guns;
        public int aiName;
        public int aiShipName;
    }
	[System.Serializable]
	public class MISSIONAI{
        /// <summary>
        /// Index into the AI array, which is also the AIID written to WarsAICfg.txt.
        /// </summary>
        public int useAI;
        public int aiLevel;
        public int rate;
        /// <summary>
        /// OnValidate sets 0 for entries built from friendly ships and 1 for those built from enemy
        /// ships.
        /// </summary>
        public int team=1;// Team number.
        public int[] spwanPosUse;
    }
    [System.Serializable]
    public class SHIPSPAWNPOS
    {
        public int ID;
        public Transform spawnPos;
    }

    [System.Serializable]
    public class AISPAWNPOS{
		public int ID;
		public Transform spawnPos;
	}
	
	[System.Serializable]
	public class STAGECONDITIONS{
	  	public int nearFog;
		public int farFog;
		public Color fogColor;
		public Color sprayColor;
        public string seaLight;
        public string skyBoxUse;
        public Color uwFlog;
        public Color uwColor;
        public int uwNearFog;
        public int uwFarFog;
        public float uwAmbientIntensity;
        public Color[] AmbientColor=new Color[3];
	}
	
	[System.Serializable]
	public class CAPTUREPOINTDATA{
        [HideInInspector]
        public string name;
        public int id;
		public bool hasHQ;
		public int hp;
		public int radius;
		public int captureTime;
		public Vector2 position;
	}
	
	[System.Serializable]
	public class HarbourPoint{
		public string name;
		public int ID;
		public int[] neighbouring;
		public int[] startTime;
		public int[] endTime;
		public int[] mapUse;
		public int br;
	}
	
	/// <summary>
	/// Exported row by row as RandomID and value; regenerated only while DoRandom is set.
	/// </summary>
	public float[] RandomTable;
	public bool isExported;
    public bool isExportedPVPData;
    public bool DoRandom;
    public bool isExportedRandomData;

    [HideInInspector]
    public bool isInported;

    private Wars_MissionData missionData;
    public bool[] needSync;
    private bool ExportText = true;
   
    void Start()
    {       
        // Looks up the first Wars_MissionData on the same GameObject.
        missionData = gameObject.GetComponent<Wars_MissionData>();
    }

    void OnValidate(){
        // Not reset per stage, so AI indices stay unique across the whole data set: a first stage
        // with 2 friendly and 3 enemy ships uses AI 0 to 4, and the next stage starts at 5.
        int aiCount = 0;
        int missionID = 1;
        for (int n = 0; n < nationMission.Length; n++)
        {
            // nationMission, missions and stages must be non-null, or this nested walk throws.
            for (int i = 0; i < nationMission[n].missions.Length; i++)
            {
                nationMission[n].missions[i].ID = missionID;
                missionID++;
                for (int j = 0; j < nationMission[n].missions[i].stages.Length; j++)
                {
                   
                   
                    nationMission[n].missions[i].stages[j].playerPos = new int[1];
                    nationMission[n].missions[i].stages[j].playerPos[0] = 0;
                    //Ai use number settings.
                    nationMission[n].missions[i].stages[j].aiUse = new MISSIONAI[nationMission[n].missions[i].stages[j].friendly.Length + nationMission[n].missions[i].stages[j].enemy.Length];
                    // Declared outside both loops because the enemy loop below continues m from
                    // friendly.Length into the same aiUse array.
                    int m=0;
                    for (m = 0; m < nationMission[n].missions[i].stages[j].friendly.Length; m++)
                    {
                       
                        nationMission[n].missions[i].stages[j].aiUse[m] = new MISSIONAI();
                        nationMission[n].missions[i].stages[j].aiUse[m].useAI = aiCount;
                        nationMission[n].missions[i].stages[j].aiUse[m].aiLevel = nationMission[n].missions[i].stages[j].friendly[m].aiLevel;
                        nationMission[n].missions[i].stages[j].aiUse[m].team = 0;
                        nationMission[n].missions[i].stages[j].aiUse[m].spwanPosUse = nationMission[n].missions[i].stages[j].friendly[m].spwanPosUse;
                        nationMission[n].missions[i].stages[j].aiUse[m].rate= (int)nationMission[n].missions[i].stages[j].friendly[m].rate;
                        // Guards keep a short or missing AI array from throwing; a null slot is
                        // created before its fields are copied.
                        if (AI != null)
                        {
                            if (aiCount < AI.Length)
                            {
                                if (AI[aiCount] == null)
                                {
                                    AI[aiCount] = new AIDATA();
                                }
                                AI[aiCount].aiName = nationMission[n].missions[i].stages[j].friendly[m].aiName;
                                // aiShipName is assigned from the ship's aiShipName field.
                                AI[aiCount].aiShipName = nationMission[n].missions[i].stages[j].friendly[m].aiShipName;
                                // guns and shipClass are array references, so the AI entry and the
                                // ship share the same array objects.
                                AI[aiCount].guns = nationMission[n].missions[i].stages[j].friendly[m].guns;
                                AI[aiCount].shipClass = nationMission[n].missions[i].stages[j].friendly[m].shipClass;
                                AI[aiCount].useDefault = nationMission[n].missions[i].stages[j].friendly[m].useDefault;
                            }
                        }
                        aiCount++;

                    }
                    // The enemy ship read for aiUse[m] is enemy[m - friendly.Length]; with 2
                    // friendly ships, aiUse[2] takes enemy[0].
                    for(m=nationMission[n].missions[i].stages[j].friendly.Length;m<nationMission[n].missions[i].stages[j].aiUse.Length;m++){                       
                        nationMission[n].missions[i].stages[j].aiUse[m]=new MISSIONAI();
                        nationMission[n].missions[i].stages[j].aiUse[m].useAI=aiCount;
                        nationMission[n].missions[i].stages[j].aiUse[m].aiLevel=nationMission[n].missions[i].stages[j].enemy[m-nationMission[n].missions[i].stages[j].friendly.Length].aiLevel;
                        nationMission[n].missions[i].stages[j].aiUse[m].team=1;
                        nationMission[n].missions[i].stages[j].aiUse[m].spwanPosUse=nationMission[n].missions[i].stages[j].enemy[m-nationMission[n].missions[i].stages[j].friendly.Length].spwanPosUse;
                        nationMission[n].missions[i].stages[j].aiUse[m].rate = (int)nationMission[n].missions[i].stages[j].enemy[m- nationMission[n].missions[i].stages[j].friendly.Length].rate;
                        if (AI != null)
                        {
                            if (aiCount < AI.Length)
                            {
                                if (AI[aiCount] == null)
                                {
                                    AI[aiCount] = new AIDATA();
                                }
                                AI[aiCount].aiName = nationMission[n].missions[i].stages[j].enemy[m - nationMission[n].missions[i].stages[j].friendly.Length].aiName;
                                AI[aiCount].aiShipName = nationMission[n].missions[i].stages[j].enemy[m - nationMission[n].missions[i].stages[j].friendly.Length].aiShipName;
                                AI[aiCount].guns = nationMission[n].missions[i].stages[j].enemy[m - nationMission[n].missions[i].stages[j].friendly.Length].guns;
                                AI[aiCount].shipClass = nationMission[n].missions[i].stages[j].enemy[m - nationMission[n].missions[i].stages[j].friendly.Length].shipClass;
                                AI[aiCount].useDefault = nationMission[n].missions[i].stages[j].enemy[m - nationMission[n].missions[i].stages[j].friendly.Length].useDefault;
                            }
                        }
                        aiCount++;

                    }

                    // Any length other than 2 is replaced by a 2000 by 2000 area, so an existing
                    // three-value entry is discarded as well.
                    if (nationMission[n].missions[i].stages[j].battleArea.Length!=2){
						nationMission[n].missions[i].stages[j].battleArea=new int[2];
						nationMission[n].missions[i].stages[j].battleArea[0]=2000;
						nationMission[n].missions[i].stages[j].battleArea[1]=2000;
					}
					// Origin also accepts null, which becomes (0, 0).
					if(nationMission[n].missions[i].stages[j].origin==null||nationMission[n].missions[i].stages[j].origin.Length!=2){
						nationMission[n].missions[i].stages[j].origin=new int[2];
						nationMission[n].missions[i].stages[j].origin[0]=0;
						nationMission[n].missions[i].stages[j].origin[1]=0;
					}
					
					// Display names are 1-based, while the exported StageID is the 0-based index
					// j.
					nationMission[n].missions[i].stages[j].name="Stage "+(j+1).ToString();
				}
			}
		}
	
		for(int i=0;i<multiPlayMatch.Length;i++){
			if(multiPlayMatch[i].origin==null||multiPlayMatch[i].origin.Length!=2){
				multiPlayMatch[i].origin=new int[2];
				multiPlayMatch[i].origin[0]=0;
				multiPlayMatch[i].origin[1]=0;
			}
			// Matches get a smaller 750 by 750 default area than mission stages.
			if(multiPlayMatch[i].battleArea.Length!=2){
				multiPlayMatch[i].battleArea=new int[2];
				multiPlayMatch[i].battleArea[0]=750;
				multiPlayMatch[i].battleArea[1]=750;
			}
			if(multiPlayMatch[i].capturePoint!=null){
				// Points are lettered from character code 65, so a match named "Bay" with three
				// points gets "Bay Point A", "Bay Point B" and "Bay Point C".
				for(int j=0;j<multiPlayMatch[i].capturePoint.Length;j++)
					multiPlayMatch[i].capturePoint[j].name=multiPlayMatch[i].name+" Point "+((char)(65+j)).ToString();
			}
		}	

		// While DoRandom stays ticked, every inspector change replaces all 10000 values with new
		// Random.value results between 0 and 1.
		if (DoRandom) {
			RandomTable = new float[10000];
			for(int i=0;i<RandomTable.Length;i++){
				RandomTable[i]=UnityEngine.Random.value;
			}
		}
	}

    //Editor and simulate only.
    public void WriteToFile()
    {
        // Where it is checked, a header row is written only if the file did not exist before the
        // export.
        bool isPrepareView;
        isPrepareView = false;
        //Export Mission config part.
        isPrepareView = !File.Exists("WarsMissionCfg.txt");
        // Append mode keeps earlier rows, so each export adds a new block of rows to the same
        // file.
        using (StreamWriter writer = new StreamWriter(File.Open("WarsMissionCfg.txt", FileMode.Append)))
        {
            if (isPrepareView) writer.WriteLine("MissionID\tNationID\tNationAllow\tMaxTonAllow\tMissionTime");
            for (int i = 0; i < nationMission.Length; i++)
            {
                for (int j = 0; j < nationMission[i].missions.Length; j++)
                {
                    //Export Mission part.
                    string nationAllow = _getArrayAsString(nationMission[i].missions[j].nationAllow);
                    // Example row: mission ID 3 of nation 0 with nationAllow {1,2} gives "3 0
                    // [1,2] ..." separated by tabs, and an empty nationAllow prints "null".
                    writer.WriteLine(nationMission[i].missions[j].ID + "\t" + i + "\t" + nationAllow + "\t" + nationMission[i].missions[j].maxTonAllow + "\t" + nationMission[i].missions[j].missionTime);
                }
            }
        }

        //Export MissionStage config part.
        isPrepareView = !File.Exists("WarsMissionStageCfg.txt");
        using (StreamWriter writer = new StreamWriter(File.Open("WarsMissionStageCfg.txt", FileMode.Append)))
        {
            writer.WriteLine("StageID\tMissionID\tCondition\tNextStage\tPlayerPos\t");
            //Export MissionStage part.
            for (int i = 0; i < nationMission.Length; i++)
            {
                for (int j = 0; j < nationMission[i].missions.Length; j++)
                {
                    for (int k = 0; k < nationMission[i].missions[j].stages.Length; k++)
                    {
                        string _conditionStr = _getArrayAsString(nationMission[i].missions[j].stages[k].condition);
                        string _nextStageStr = _getArrayAsString(nationMission[i].missions[j].stages[k].nextStage);
                        string _MissionFriendlyStr;
                        if (nationMission[i].missions[j].stages[k].friendly.Length > 0) _MissionFriendlyStr = "["; else _MissionFriendlyStr = "null";
                        for (int n = 0; n < nationMission[i].missions[j].stages[k].friendly.Length; n++)
                        {
                            _MissionFriendlyStr += nationMission[i].missions[j].stages[k].friendly[n].ID.ToString();
                            if (n == nationMission[i].missions[j].stages[k].friendly.Length - 1) _MissionFriendlyStr += "]"; else _MissionFriendlyStr += ",";
                        }

                        string _MissionEnemyStr;
                        if (nationMission[i].missions[j].stages[k].enemy.Length > 0) _MissionEnemyStr = "["; else _MissionEnemyStr = "null";
                        for (int n = 0; n < nationMission[i].missions[j].stages[k].enemy.Length; n++)
                        {
                            _MissionEnemyStr += nationMission[i].missions[j].stages[k].enemy[n].ID.ToString();
                            if (n == nationMission[i].missions[j].stages[k].enemy.Length - 1) _MissionEnemyStr += "]"; else _MissionEnemyStr += ",";
                        }
                        string _spawnPosStr;
                        // With enemyPos 2 and AIPos IDs {5,6,7}, this loop yields "[7]"; the loop
                        // below yields "[5,6]", and either part prints "null" when its range is
                        // empty.
                        if (nationMission[i].missions[j].stages[k].AIPos.Length - nationMission[i].missions[j].stages[k].enemyPos > 0) _spawnPosStr = "["; else _spawnPosStr = "null";
                        for (int x = nationMission[i].missions[j].stages[k].enemyPos; x < nationMission[i].missions[j].stages[k].AIPos.Length; x++)
                        {
                            _spawnPosStr += nationMission[i].missions[j].stages[k].AIPos[x].ID.ToString();
                            if (x == nationMission[i].missions[j].stages[k].AIPos.Length - 1) _spawnPosStr += "]"; else _spawnPosStr += ",";
                        }

                        string _enemyPosStr;
                        if (nationMission[i].missions[j].stages[k].enemyPos > 0) _enemyPosStr = "["; else _enemyPosStr = "null";
                        for (int x = 0; x < nationMission[i].missions[j].stages[k].enemyPos; x++)
                        {
                            _enemyPosStr += nationMission[i].missions[j].stages[k].AIPos[x].ID.ToString();
                            if (x == nationMission[i].missions[j].stages[k].enemyPos - 1) _enemyPosStr += "]"; else _enemyPosStr += ",";
                        }
                        string _playerPosStr = _getArrayAsString(nationMission[i].missions[j].stages[k].playerPos);
                        // Only the condition, nextStage and playerPos cells are written for each
                        // stage, keyed by the stage index k and the mission ID.
                        writer.WriteLine(k + "\t" + nationMission[i].missions[j].ID + "\t" + _conditionStr + "\t" + _nextStageStr + "\t" + _playerPosStr);
                    }
                }
            }
        }

        //Export MissionStage spawn position config data.
        isPrepareView = !File.Exists("WarsSpawnPosCfg.txt");
        using (StreamWriter writer = new StreamWriter(File.Open("WarsSpawnPosCfg.txt", FileMode.Append)))
        {
            // Each Transform is written as world position plus Euler rotation in degrees; a null
            // entry in a spawn array throws here.
            Transform _trans = null;
            writer.WriteLine("MissionID\tStageID\tPosID\tPosX\tPosY\tPosZ\tRotX\tRotY\tRotZ");
            int totalSpawn = 0;
            for (int i = 0; i < nationMission.Length; i++)
            {
                for (int j = 0; j < nationMission[i].missions.Length; j++)
                {

                    for (int k = 0; k < nationMission[i].missions[j].stages.Length; k++)
                    {
                        for (int n = 0; n < nationMission[i].missions[j].stages[k].spwanPos.Length; n++)
                        {
                            // Position IDs restart at 0 for each stage, so a row is identified by
                            // mission ID, stage index and this index together.
                            int posID = n;
                            _trans = nationMission[i].missions[j].stages[k].spwanPos[n];
                            writer.WriteLine(nationMission[i].missions[j].ID + "\t" + k + "\t" + posID + "\t" + _trans.position.x + "\t" + _trans.position.y + "\t" + _trans.position.z + "\t" + _trans.rotation.eulerAngles.x + "\t" + _trans.rotation.eulerAngles.y + "\t" + _trans.rotation.eulerAngles.z);
                            totalSpawn++;
                        }
                    }
                }
            }
            //Export PVP sapwn pos config data.
            for (int n = 0; n < multiPlayMatch.Length; n++)
            {
                for (int x = 0; x < multiPlayMatch[n].spwanPosA.Length; x++)
                {
                    _trans = multiPlayMatch[n].spwanPosA[x];
                    writer.WriteLine("-2" + "\t" + n + "\t" + x + "\t" + _trans.position.x + "\t" + _trans.position.y + "\t" + _trans.position.z + "\t" + _trans.rotation.eulerAngles.x + "\t" + _trans.rotation.eulerAngles.y + "\t" + _trans.rotation.eulerAngles.z);
                    totalSpawn++;
                }
                for (int x = 0; x < multiPlayMatch[n].spwanPosB.Length; x++)
                {
                    _trans = multiPlayMatch[n].spwanPosB[x];
                    writer.WriteLine("-1" + "\t" + n + "\t" + x + "\t" + _trans.position.x + "\t" + _trans.position.y + "\t" + _trans.position.z + "\t" + _trans.rotation.eulerAngles.x + "\t" + _trans.rotation.eulerAngles.y + "\t" + _trans.rotation.eulerAngles.z);
                    totalSpawn++;
                }
                for (int x = 0; x < multiPlayMatch[n].subPosA.Length; x++)
                {
                    _trans = multiPlayMatch[n].subPosA[x];
                    writer.WriteLine("-4" + "\t" + n + "\t" + x + "\t" + _trans.position.x + "\t" + _trans.position.y + "\t" + _trans.position.z + "\t" + _trans.rotation.eulerAngles.x + "\t" + _trans.rotation.eulerAngles.y + "\t" + _trans.rotation.eulerAngles.z);
                    totalSpawn++;
                }
                for (int x = 0; x < multiPlayMatch[n].subPosB.Length; x++)
                {
                    _trans = multiPlayMatch[n].subPosB[x];
                    writer.WriteLine("-3" + "\t" + n + "\t" + x + "\t" + _trans.position.x + "\t" + _trans.position.y + "\t" + _trans.position.z + "\t" + _trans.rotation.eulerAngles.x + "\t" + _trans.rotation.eulerAngles.y + "\t" + _trans.rotation.eulerAngles.z);
                    totalSpawn++;
                }
            }
            // Counts mission and match rows together, giving a check against the number of data
            // rows appended in this run.
            Debug.Log("totalSpawn : " + totalSpawn);
        }

        //Export MissionStage AI data.
        using (StreamWriter writer = new StreamWriter(File.Open("WarsMissionAICfg.txt", FileMode.Append)))
        {
            writer.WriteLine("MissionID\tStageID\tMissionAIID\tUseAINumber\tAiLevel\tTeam\tSpawnPosUse\tRate\t");
            for (int i = 0; i < nationMission.Length; i++)
            {
                for (int j = 0; j < nationMission[i].missions.Length; j++)
                {
                    for (int k = 0; k < nationMission[i].missions[j].stages.Length; k++)
                    {
                        // One row per aiUse entry, carrying useAI as the link to the AIID in
                        // WarsAICfg.txt.
                        for (int n = 0; n < nationMission[i].missions[j].stages[k].aiUse.Length; n++)
                        {
							int posID=n;
							string _spawnPosUse;
							if (nationMission[i].missions[j].stages[k].aiUse[n].spwanPosUse.Length > 0) _spawnPosUse = "["; else _spawnPosUse = "null";
                            for (int x = 0; x < nationMission[i].missions[j].stages[k].aiUse[n].spwanPosUse.Length; x++)
                            {
                                _spawnPosUse += nationMission[i].missions[j].stages[k].aiUse[n].spwanPosUse[x].ToString();
                                if (x == nationMission[i].missions[j].stages[k].aiUse[n].spwanPosUse.Length - 1) _spawnPosUse += "]"; else _spawnPosUse += ",";
                            }
						
                            // The MissionAIID column is the position within the stage's aiUse
                            // list, so friendly ships come first and enemy ships follow.
                            writer.WriteLine(nationMission[i].missions[j].ID + "\t" + k + "\t" + posID + "\t" + nationMission[i].missions[j].stages[k].aiUse[n].useAI + "\t"
                                + nationMission[i].missions[j].stages[k].aiUse[n].aiLevel + "\t" + nationMission[i].missions[j].stages[k].aiUse[n].team + "\t"
                                + _spawnPosUse + "\t" + nationMission[i].missions[j].stages[k].aiUse[n].rate);
                        }
                    }
                }
            }
        }
        //Export AI data.
        using (StreamWriter writer = new StreamWriter(File.Open("WarsAICfg.txt", FileMode.Append)))
        {
            writer.WriteLine("AIID\tShipClass\tUseDefault\tGuns\tAIName\tAIShipName");
            // The AIID is the array index n, matching the useAI values that OnValidate assigned;
            // every AI entry and its shipClass and guns arrays must be non-null here.
            for (int n = 0; n < AI.Length; n++)
            {
                string shipclass;
                if (AI[n].shipClass.Length > 0) shipclass = "["; else shipclass = "null";
                for (int x = 0; x < AI[n].shipClass.Length; x++)
                {
                    shipclass += AI[n].shipClass[x].ToString();
                    if (x == AI[n].shipClass.Length - 1) shipclass += "]"; else shipclass += ",";
                }

                bool usedefault = AI[n].useDefault;
                string guns;
                if (AI[n].guns.Length > 0) guns = "["; else guns = "null";
                for (int x = 0; x < AI[n].guns.Length; x++)
                {
                    guns += AI[n].guns[x].ToString();
                    if (x == AI[n].guns.Length - 1) guns += "]"; else guns += ",";
                }
                int aiName = AI[n].aiName;
                int aiShipName = AI[n].aiShipName;
                writer.WriteLine(n + "\t" + shipclass + "\t" + usedefault + "\t" + guns  + "\t" + aiName + "\t" + aiShipName);
            }
        }
        //Export PVP data .
        isPrepareView = !File.Exists("WarsMultiPvpCfg.txt");
        using (StreamWriter writer = new StreamWriter(File.Open("WarsMultiPvpCfg.txt", FileMode.Append)))
        {
            if (isPrepareView) writer.WriteLine("PvpID\tCondition\tBattleArea\tOrigin\tMapUse\tCapturePoint");
            for (int i = 0; i < multiPlayMatch.Length; i++)
            {
                string conditionStr = _getArrayAsString(multiPlayMatch[i].condition);
                string battleAreaStr = _getArrayAsString(multiPlayMatch[i].battleArea);
                string originStr = _getArrayAsString(multiPlayMatch[i].origin);
                string capturePointStr;
                if (multiPlayMatch[i].capturePoint.Length > 0) capturePointStr = "["; else capturePointStr = "null";
                for (int n = 0; n < multiPlayMatch[i].capturePoint.Length; n++)
                {
                    // Only indices are listed, so three points give "[0,1,2]"; point details go to
                    // WarsCapturePointCfg.txt under the same PvpID and PointID.
                    capturePointStr += n;
                    if (n == multiPlayMatch[i].capturePoint.Length - 1) capturePointStr += "]"; else capturePointStr += ",";
                }
                writer.WriteLine(i + "\t" + conditionStr + "\t" + battleAreaStr + "\t" + originStr + "\t" + multiPlayMatch[i].mapUse + "\t" + capturePointStr);
            }
        }

        //Export random Table.
        isPrepareView = !File.Exists("WarsRandomTable.txt");
        using (StreamWriter writer = new StreamWriter(File.Open("WarsRandomTable.txt", FileMode.Append)))
        {
            if (isPrepareView) writer.WriteLine("RandomID\tRandomValue\t");
            for (int i = 0; i < RandomTable.Length; i++)
            {
                // Floats use the current culture's ToString formatting, with no fixed precision.
                writer.WriteLine(i + "\t" + RandomTable[i]);
            }
        }

        //Export Capture point data.
        isPrepareView = !File.Exists("WarsCapturePointCfg.txt");
        using (StreamWriter writer = new StreamWriter(File.Open("WarsCapturePointCfg.txt", FileMode.Append)))
        {
            if (isPrepareView) writer.WriteLine("PvpID\tPointID\tHasHQ\tHP\tRadius\tCaptureTime\tPosition");
            for (int i = 0; i < multiPlayMatch.Length; i++)
            {
                for (int n = 0; n < multiPlayMatch[i].capturePoint.Length; n++)
                {
                    int pointid = n;
                    bool hasHQ = multiPlayMatch[i].capturePoint[n].hasHQ;
                    int hp = multiPlayMatch[i].capturePoint[n].hp;
                    int radius = multiPlayMatch[i].capturePoint[n].radius;
                    int captureTime = multiPlayMatch[i].capturePoint[n].captureTime;
                    // The position is written as "[x,y]", for example "[120,-40]" for a Vector2 of
                    // (120, -40).
                    string positionstr = "[" + multiPlayMatch[i].capturePoint[n].position.x.ToString() + "," + multiPlayMatch[i].capturePoint[n].position.y.ToString() + "]";
                    writer.WriteLine(i + "\t" + pointid + "\t" + hasHQ + "\t" + hp + "\t" + radius + "\t" + captureTime + "\t" + positionstr);
                }
            }
        }
        Debug.Log( gameObject.name + " export completed");
    }




    #region Base Functions.

    /// <summary>
    /// An empty array gives "null" and {3,4} gives "[3,4]"; a non-empty result always closes with
    /// "]" after the last element, and the array must not be null.
    /// </summary>
    private string _getArrayAsString(int[] targetArray) {
      string returnStr;
      if (targetArray.Length > 0) returnStr = "["; else returnStr = "null";
      for (int n = 0; n < targetArray.Length; n++) {
        returnStr += targetArray[n].ToString();
        if (n == targetArray.Length - 1) returnStr += "]"; else returnStr += ",";
      }
      return returnStr;
    }

    /// <summary>
    /// Reverses the bracket format one character at a time: each character that is not a bracket or
    /// a comma is parsed as its own single digit, so "[1,2]" yields {1,2} and "[12]" also yields
    /// {1,2}. Input therefore must contain only digits, brackets and commas.
    /// </summary>
    private int[] _getStringAsArray(string str) {
      int[] returnArray;
      List<int> _tempOrigin = new List<int>();
      for (int i = 0; i < str.Length; i++) {
        if (str[i] == '[' || str[i] == ',' || str[i] == ']') continue;
        int temp = int.Parse(str[i].ToString());
        _tempOrigin.Add(temp);
      }
      returnArray = new int[_tempOrigin.Count];
      for (int i = 0; i < returnArray.Length; i++) {
        returnArray[i] = _tempOrigin[i];
      }
      return returnArray;
    }

    /// <summary>
    /// Same layout as the int version, with each float written through its default ToString.
    /// </summary>
    private string _getArrayAsString(float[] targetArray){
      string returnStr;
      
      if (targetArray.Length > 0) returnStr = "["; else returnStr = "null";
		
      for (int n = 0; n < targetArray.Length; n++) {
        returnStr += targetArray[n].ToString();
        if (n == targetArray.Length - 1) returnStr += "]"; else returnStr += ",";
      }
      return returnStr;
    }
    #endregion
 }
