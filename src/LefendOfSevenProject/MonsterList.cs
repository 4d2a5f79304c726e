/*
 * Builds the game's monster catalog and places monster clones on the battle grid. Awake registers
 * the instance in the static script field, loads a fixed list of prefabs from Resources and stamps
 * each with its list index as monsterID, then flags ID 0 as unlocked in PlayerPrefs. Start copies
 * every prefab whose PlayerPrefs flag is 1 into availableMonsterList. The placement methods clone
 * a prefab by ID under this object's transform, link the clone and a BattleManager GroundGrid cell
 * to each other, and add the clone to BattleManager's enemy or player list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LefendOfSevenProject
{
    public class MonsterList : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; if several instances exist, the last one to run Awake is the one
        /// every caller reaches.
        /// </summary>
        public static MonsterList script;  // ref to this file
        /// <summary>
        /// Holds loaded prefabs, not scene instances; a prefab's index here equals the monsterID
        /// stamped on it, which is what lets getMonster index by ID.
        /// </summary>
        public List<GameObject> allMonstersList = new List<GameObject>();  // All Monsters per game saves
        /// <summary>
        /// Subset of allMonstersList in catalog order; MonsterSelection browses it by index, and
        /// its SetMonster removes unique entries from it.
        /// </summary>
        public List<GameObject> availableMonsterList = new List<GameObject>();  // The Monsters the player already bought and can use

        // Awake is called before the first frame
        private void Awake()
        {
            script = this;  // setting my script ref
            loadMonstersPrefabs();  // add all monsters
            // Runs on every Awake, before Start reads the flags, so monster 0 counts as unlocked
            // even on a fresh save where GetInt would return 0.
            PlayerPrefs.SetInt("MonsterID_0", 1); // set the first monster as unlocked by default
        }
        
        // Start is called before the first frame update
        void Start()
        {
            checkForAvailableMonsters();
        }

        // Update is called once per frame
        void Update()
        {
            
        }
        
        // will load all monsters into one game object for player to choose
        public void loadMonstersPrefabs()
        {
            // Goblim
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/goblim", typeof(GameObject)));
            // Count - 1 is the index of the entry just added, so goblim gets ID 0, enemyGoblim 1
            // and so on. Each path must load a prefab with a Monster component, or this line
            // throws. Reordering entries shifts every later ID and with it the MonsterID_n save
            // flag and attack pattern each monster maps to.
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Enemy Goblim
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/enemyGoblim", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Hill Eagle
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/HillEagle", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Henry the Steammaker
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Henry", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Jot
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Jot", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Sir Howle
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Sir Howle", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Ivy
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Ivy", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Stone Crow
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/StoneCrow", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Duodingo
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Duodingo", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Leracna
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Leracna", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Redsting
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/RedSting", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Batir
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Batir", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Grunt
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Grunt", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Brutus
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Brutus", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // Warlock
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/Warlock", typeof(GameObject)));
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
            
            // MossGolem
            allMonstersList.Add((GameObject)Resources.Load("Prefabs/Monsters/MossGolem", typeof(GameObject)));
            // Sixteenth entry, so MossGolem gets ID 15; calling the method again appends the same
            // paths once more and stamps IDs from 16 upward.
            allMonstersList[(allMonstersList.Count - 1)].GetComponent<Monster>().monsterID=allMonstersList.Count-1;
        }

        // gets the monster, stats information for later use
        public Monster getMonster(int monsterID)
        {
            // IDs at or past the catalog size get a freshly constructed Monster instead of a
            // catalog entry; with 16 entries, ID 16 takes this branch.
            if (monsterID >= allMonstersList.Count)
            {
                return new Monster();
            }
            // Returns the prefab's own component, so fields written through it change the shared
            // prefab data, as loadMonstersPrefabs does with monsterID.
            return allMonstersList[monsterID].GetComponent<Monster>();
        }
        
        // sets a monster in the map for ai
        public void setEnemyMonster(int monsterIDToLoad, int GridX, int GridY, int levelOfMonster)
        {
            GameObject setMonsterToMap = Instantiate(script.getMonster(monsterIDToLoad).gameObject,
                                                                                   script.gameObject.transform);
            // The caller chooses the cell; this overload places the clone there whether or not
            // hasSomething is already set.
            setMonsterToMap.transform.position = BattleManager.script
                    .GetGroundGrid(GridX, GridY).gameObject.transform.position;
            setMonsterToMap.GetComponent<Monster>().isAlly = false;
            BattleManager.script.GetGroundGrid(GridX, GridY).hasSomething = true;
            // The cell's whatIsInside and the monster's monsterGridPosition point at each other,
            // so either side can find the other.
            setMonsterToMap.GetComponent<Monster>().monsterGridPosition = BattleManager.script.GetGroundGrid(GridX, GridY);
            BattleManager.script.GetGroundGrid(GridX, GridY).whatIsInside = setMonsterToMap;
            BattleManager.script.GetGroundGrid(GridX, GridY).setGridColor(BattleManager.script.GetGroundGrid(GridX, GridY).hasMonsterColor);
            setMonsterToMap.GetComponent<Monster>().onPlay = true;
            BattleManager.script.GetGroundGrid(GridX, GridY).whatIsInside = setMonsterToMap;
            BattleManager.script.GetGroundGrid(GridX, GridY).hasSomething = true;
            // Only the level number is written here; unlike SetMonster in MonsterSelection, no
            // initiateStats call follows.
            setMonsterToMap.GetComponent<Monster>().level = levelOfMonster;
            BattleManager.script.enemyMonstersOnPlay.Add(setMonsterToMap.GetComponent<Monster>());
        }
        
        // sets a monster in the map for ai
        public void setEnemyMonster(int monsterIDToLoad, bool random, int levelOfMonster)
        {
            int rand = 0;
            do
            {
                // Random.Range with int arguments excludes the upper bound, so rand is always a
                // valid index. Drawing repeats until a cell without hasSomething turns up, so at
                // least one free cell must exist for the loop to finish.
                rand = Random.Range(0, BattleManager.script.allGroundGrids.Count);
            } while (BattleManager.script.allGroundGrids[rand].hasSomething);  // only set monster there if its free

            // From here the steps match the grid-coordinate overload, with the drawn cell in place
            // of GetGroundGrid.
            GameObject setMonsterToMap = Instantiate(script.getMonster(monsterIDToLoad).gameObject,
                script.gameObject.transform);
            setMonsterToMap.transform.position = BattleManager.script.allGroundGrids[rand].gameObject.transform.position;
            setMonsterToMap.GetComponent<Monster>().isAlly = false;
            BattleManager.script.allGroundGrids[rand].hasSomething = true;
            setMonsterToMap.GetComponent<Monster>().monsterGridPosition = BattleManager.script.allGroundGrids[rand];
            BattleManager.script.allGroundGrids[rand].whatIsInside = setMonsterToMap;
            BattleManager.script.allGroundGrids[rand].setGridColor(BattleManager.script.allGroundGrids[rand].hasMonsterColor);
            setMonsterToMap.GetComponent<Monster>().onPlay = true;
            BattleManager.script.allGroundGrids[rand].whatIsInside = setMonsterToMap;
            BattleManager.script.allGroundGrids[rand].hasSomething = true;
            setMonsterToMap.GetComponent<Monster>().level = levelOfMonster;
            BattleManager.script.enemyMonstersOnPlay.Add(setMonsterToMap.GetComponent<Monster>());
        }
        
        // sets a monster in the map for human
        public void setPlayerMonsterOnMap(int GridX, int GridY, int MonsterID, int monsterLevel, bool isAlly)
        {
            GameObject setMonsterToMap = Instantiate(getMonster(MonsterID).gameObject,
                                                                                   script.gameObject.transform);
            setMonsterToMap.transform.position = BattleManager.script
                    .GetGroundGrid(GridX, GridY).gameObject.transform.position;
            // This value is overwritten by the isAlly parameter further down, and the parameter is
            // what remains.
            setMonsterToMap.GetComponent<Monster>().isAlly = true;
            setMonsterToMap.GetComponent<Monster>().monsterGridPosition = BattleManager.script.GetGroundGrid(GridX, GridY);
            setMonsterToMap.GetComponent<Monster>().onPlay = true;
            BattleManager.script.GetGroundGrid(GridX, GridY).hasSomething = true;
            BattleManager.script.GetGroundGrid(GridX, GridY).whatIsInside = setMonsterToMap;
            // The clone joins monsterOnPlay whatever isAlly is.
            BattleManager.script.monsterOnPlay.Add(setMonsterToMap.GetComponent<Monster>());
            setMonsterToMap.GetComponent<Monster>().level = monsterLevel;
            setMonsterToMap.GetComponent<Monster>().isAlly = isAlly;
            // This setGridColor overload takes the ally flag rather than a colour, so the cell
            // tint follows isAlly.
            BattleManager.script.GetGroundGrid(GridX, GridY).setGridColor(isAlly, false);
            MusicManager.script.playSetMonsterSound();
            // The cell's touch glow is turned on only while BattleManager still has actions above
            // zero.
            if (BattleManager.script.actions > 0)
            {
                BattleManager.script.GetGroundGrid(GridX, GridY).canTouchGlow.SetActive(true);
            }
        }

        /// <summary>
        /// Appends without clearing, so each further call adds the unlocked monsters again as
        /// duplicates.
        /// </summary>
        public void checkForAvailableMonsters()
        {
            foreach (GameObject m_monster in allMonstersList)
            {
                // The key comes from the stamped ID, for example MonsterID_3 for Henry. GetInt
                // returns 0 for a missing key, so only monsters explicitly flagged 1 are added.
                if (PlayerPrefs.GetInt("MonsterID_"+m_monster.GetComponent<Monster>().monsterID.ToString()) == 1)
                {
                    availableMonsterList.Add(m_monster.gameObject);
                }
            }
        }

       
    }

}
