using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Runs a shooting level: loads it, shows the game scene, plays its steps in turn and reports
/// the result.
/// A level is the TextAsset Resources/Level/&lt;n&gt;.json; level numbers past the last file
/// reuse the files in turn (with three files, level 4 plays 1.json). Its JSON:
/// <code>
/// {
///   "playerStartPosition": {"x":0,"y":0,"z":0},    // where the player stands at the start
///   "playerStartRotation": {"x":0,"y":0,"z":0},    // euler angles; 0 looks along +z
///   "steps": [                                     // played in turn
///     {
///       "playerStep": {                            // PlayerStep: the player's route
///         "pointGroups": [                         // at least one group
///           { "isLoop": false,                     // keep false: a looping route never ends
///             "points": [ { "targetPosition": {...}, "targetRotation": {...},
///                           "time": 2, "rotateDelay": 0 } ] } ] },
///       "enemies": [                               // GameLevelEnemy: spawned when the step starts
///         { "prefab": "Enemy",                     // Resources path of the enemy prefab
///           "startPosition": {...}, "startRotation": {...},
///           "completeAniType": "Stand",            // Point.AniType played at the route's end
///           "needShootAtTheEndGroup": false,       // shoot from the start of the last group
///           "pointGroups": [                       // at least one group, else it never shoots
///             { "isLoop": false,                   // a loop (2+ points) shoots while patrolling
///               "points": [ { "aniType": "Move", "targetPosition": {...},
///                             "targetRotation": {...}, "time": 2, "rotateDelay": 0 } ] } ] } ] }
///   ]
/// }
/// </code>
/// A step is over when the player's route has ended and its enemies are dead; after the last
/// step the level is won. The component sits on the always active object "CSGame".
/// </summary>
public class GameLevelController : MonoBehaviour
{
    static GameLevelController _instance;

    /// <summary>
    /// Found on the scene object named "CSGame" on first use.
    /// </summary>
    public static GameLevelController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("CSGame").GetComponent<GameLevelController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The game scene (player, camera, HUD), shown while a level plays.
    /// </summary>
    public GameObject CSGameRoot;

    public PlayerControl playerControl;

    /// <summary>
    /// The living enemies of the current step.
    /// </summary>
    public List<EnemyController> enemysInLevel = new List<EnemyController>();

    /// <summary>
    /// Seconds between the end of a step and the next step or the result, so the last kill is
    /// counted (head shot, guide) and its death is seen.
    /// </summary>
    const float StepOverDelay = 1f;

    /// <summary>
    /// Enemies of a level opened with the weakening offer (gameStrongType 0) have this share of
    /// their HP.
    /// </summary>
    const float WeakHpRate = 0.5f;

    const string StepOverTimer = "GameLevelStepOver";

    /// <summary>
    /// How many Resources/Level files there are; counted on first use.
    /// </summary>
    static int levelFileCount;

    GameLevelData levelData;
    int currentStepIndex;
    bool playerStepOver;
    bool levelRunning;

    /// <summary>
    /// Starts the shooting level: shows the game scene, readies the player and its gun, and plays
    /// the first step.
    /// </summary>
    public void StartGame(int level)
    {
        EndLevel();
        levelData = LoadLevel(level);
        CSGameRoot.SetActive(true);
        GameController.isGaming = true;
        levelRunning = true;
        currentStepIndex = 0;

        playerControl.transform.position = levelData.playerStartPosition;
        playerControl.transform.eulerAngles = levelData.playerStartRotation;
        playerControl.Init();
        // The enemies come before GameInit: the guide of level 5 turns the view to the first one.
        SpawnStepEnemies();
        playerControl.GameInit();
        StartPlayerStep();
    }

    /// <summary>
    /// The player's route of the step has ended.
    /// </summary>
    public void OnPlayerStepOver(int stepIndex)
    {
        if (!levelRunning || stepIndex != currentStepIndex)
        {
            return;
        }
        playerStepOver = true;
        CheckStepOver();
    }

    /// <summary>
    /// An enemy of the step was killed; it is still listed in enemysInLevel, no longer alive.
    /// </summary>
    public void OnEnemyBeKilled(int stepIndex)
    {
        if (!levelRunning || stepIndex != currentStepIndex)
        {
            return;
        }
        CheckStepOver();
    }

    /// <summary>
    /// Ends the level: no longer gaming, enemies removed; the game scene is hidden unless the
    /// result panel is showing, which hides it once it has faded in.
    /// </summary>
    public void QuitGame()
    {
        EndLevel();
        if (!(UIManager.Instance.IsGetPanel(PanelType.ResultPanel)
            && ((ResultPanel)UIManager.Instance.GetPanel(PanelType.ResultPanel)).showing))
        {
            CloseGameScene();
        }
    }

    /// <summary>
    /// Hides the game scene.
    /// </summary>
    public void CloseGameScene()
    {
        CSGameRoot.SetActive(false);
    }

    /// <summary>
    /// Loads Resources/Level/&lt;n&gt;, n counting from 1 and wrapping past the last file.
    /// </summary>
    static GameLevelData LoadLevel(int level)
    {
        if (levelFileCount == 0)
        {
            while (Resources.Load<TextAsset>("Level/" + (levelFileCount + 1)) != null)
            {
                levelFileCount++;
            }
        }
        int file = (Mathf.Max(level, 1) - 1) % levelFileCount + 1;
        TextAsset asset = Resources.Load<TextAsset>("Level/" + file);
        return JsonConvert.DeserializeObject<GameLevelData>(asset.text);
    }

    void SpawnStepEnemies()
    {
        GameLevelStep step = levelData.steps[currentStepIndex];
        if (step.enemies == null)
        {
            return;
        }
        for (int i = 0; i < step.enemies.Count; i++)
        {
            GameLevelEnemy enemyData = step.enemies[i];
            GameObject enemyObj = Instantiate(Resources.Load<GameObject>(enemyData.prefab), CSGameRoot.transform);
            if (GameController.Instance.gameStrongType == 0)
            {
                enemyObj.GetComponent<Enemy>().HP *= WeakHpRate;
            }
            EnemyController enemyController = enemyObj.GetComponent<EnemyController>();
            enemysInLevel.Add(enemyController);
            enemyController.UpdateEnemyStep(enemyData, currentStepIndex);
        }
    }

    void StartPlayerStep()
    {
        // Cleared first: a step without groups reports its end at once.
        playerStepOver = false;
        playerControl.UpdatePlayerStep(levelData.steps[currentStepIndex].playerStep, currentStepIndex);
    }

    void CheckStepOver()
    {
        if (!playerStepOver)
        {
            return;
        }
        for (int i = 0; i < enemysInLevel.Count; i++)
        {
            if (enemysInLevel[i] != null && enemysInLevel[i].isAlive)
            {
                return;
            }
        }
        TimerManager.AddDelayTimer(StepOverTimer, StepOverDelay, delegate (object[] args)
        {
            NextStep();
        });
    }

    void NextStep()
    {
        // A dead player has lost; PlayerControl shows that result.
        if (!levelRunning || !playerControl.alive)
        {
            return;
        }
        if (currentStepIndex + 1 < levelData.steps.Count)
        {
            currentStepIndex++;
            SpawnStepEnemies();
            StartPlayerStep();
        }
        else
        {
            EndLevel();
            ((ResultPanel)UIManager.Instance.GetPanel(PanelType.ResultPanel)).SetResult(true);
        }
    }

    /// <summary>
    /// Stops the level: no longer gaming, living enemies removed, the player's move stopped.
    /// </summary>
    void EndLevel()
    {
        levelRunning = false;
        GameController.isGaming = false;
        TimerManager.Destroy(StepOverTimer);
        List<EnemyController> enemies = new List<EnemyController>(enemysInLevel);
        enemysInLevel.Clear();
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != null)
            {
                // The ring follows its enemy through the game camera, which may close before the
                // enemy is destroyed at the end of the frame, so it is hidden now.
                Blood blood = enemies[i].GetComponent<Enemy>().blood;
                if (blood != null)
                {
                    blood.gameObject.SetActive(false);
                }
                enemies[i].OnKilledimmediately();
            }
        }
        playerControl.transform.DOKill();
    }
}
