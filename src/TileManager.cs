#define USE_AD

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileManager : SceneSingleton<TileManager>
{
    //게임에서는 카메라 회전 각도 때문에 UI를 출력하는 ui 카메라 별도 존재
    [SerializeField]
    private Camera uiCamera;

    //드래그 상태 값
    public enum EDragStatus
    {
        Stopped = 0,
        Pinched,
        Touched,
        DragEnded,
        TouchEnded,
        Scroll,
        LongTouched,
    }
    private EDragStatus dStatus;

    //최초로 터치한 위치
    private Vector3 originPosition;
    private Vector3 touchedPosition;
    //UndoChance 창에서 게임오버된 원인 타일
    private Vector2 gameOverClickedCoord;
    //스크롤 영역
    public UIPanel scrollviewPanel;

    //팝업 표시시 팝업들이 자식으로 들어갈 부모 게임 객체
    public GameObject popupParent;

    //게임 데이터
    private NationInfoData nationInfoData;
    private RawMapData rawMapData;
    
    //칸수
    [SerializeField]
    private int max_row;
    [SerializeField]
    private int max_col;

    //지뢰수
    [SerializeField]
    private int mine_count;
    [SerializeField]
    private Dictionary<Vector2, ETileState> prevTileStateDict;

    //최상단에 보여져야하는 대륙 정보등이 담긴 부모 타일
    [SerializeField]
    private Dictionary<Vector2, Tile> tileDict;
    
    //지뢰 간단 정보
    [SerializeField]
    private List<Vector2> mineList;

    //게임 일시정지 상태
    private bool game_paused = false;

    public enum ETileMode
    {
        Normal = 0,
        Flag,
        UndoChance,
        GameOver,
        ScreenShotMode,
        ShareMode,
    }
    //타일 사용 모드
    [SerializeField]
    private ETileMode tileMode;

    //하단 공통 UI들
    [SerializeField]
    private UISprite flagModeButtonSprite;
    [SerializeField]
    private UISprite flagModeIconSprite;
    [SerializeField]
    private UILabel mineCountLabel;

    private double timer = 0;
    [SerializeField]
    private UILabel timerLabel;

    [SerializeField]
    private GameObject worldRecordObject;
    [SerializeField]
    private UILabel worldRecordLabel;

    //처음에 타일맵과 접촉했을때를 체크하기 위한 flag
    //스크롤시 0번째 터치에서 해당 리드백 오작동함 방지 
    private bool firstTouch = false;
    
    //팝업 샘플 프리팹 
    [SerializeField]
    private GameObject successPopupPrefabSample;
    [SerializeField]
    private GameObject failPopupPrefabSample;
    [SerializeField]
    private GameObject undoChancePopupPrefabSample;
    [SerializeField]
    private GameObject undoIapPopupPrefabSample;
    [SerializeField]
    private GameObject undoCoinPopupPrefabSample;
    [SerializeField]
    private GameObject noAdPopupPrefabSample;
    [SerializeField]
    private GameObject optionPopupPrefabSample;
    [SerializeField]
    private GameObject sharePopupPrefabSample;
    [SerializeField]
    private GameObject replaySuccessPopupPrefabSample;
    
    //배경 그리기(plane mesh 사용)
    [SerializeField]
    private CustomMeshTile cMesh;

    //보라색 숫자 그리기(plane mesh 사용)
    [SerializeField]
    private CustomMeshTile cMeshNumber;

    //위치조저 버튼에 사용될 타일맵(plane mesh 사용)
    public CustomMeshTile cMeshEvent;

    [SerializeField]
    private CameraEffectController cameraEffectController;
    [SerializeField]
    private GameObject tourchEffectPrefabSample;
    [SerializeField]
    private GameObject flagEffectPrefabSample;
    [SerializeField]
    private GameObject undoPositionEffectPrefabSample;
    [SerializeField]
    private UIPanel effectPanel;
    [SerializeField]
    private UIPanel uiEffectPanel;

    //대륙명
    [SerializeField]
    private UILabel nationNameLabel;

    //배경
    [SerializeField]
    private UIPanel gameBgPanel;
    [SerializeField]
    private UISprite bgPlate;
    [SerializeField]
    private UISprite bgPlatePattern;
    [SerializeField]
    private UITexture logoTexture;

    //우상단 버튼들
    [SerializeField]
    private GameObject optionButtonObject;
    [SerializeField]
    private GameObject flagButtonObject;
    [SerializeField]
    private GameObject shareButtonObject;

    //팝업클로즈를 위해 팝업의 원 호출 객체를 담는 변수
    private GameObject callerPopupObject;


    float orthoZoomSpeed = 0.01f;
    int tileWidth = 70;
    int tileHeight = 70;

    int contents_offset_width = 600;
    int contents_offset_height = 400;

    float minClickableCameraSize = 2.0f;

    List<GameObject> undoPositionEffectList = new List<GameObject>();

    private int LIMIT_REWARDAD = 2;
    private int showRewardAdCount = 0;
    private int showBuyMapAdCount = 0;
    public bool isShowGrey = false;

    //최근에 찍힌 스크린샷을 PNG 파일로 저장하면 파일명이 나옴
    public string lastScreenShotFileName = "";

    private string[] combineKey = new string[] {
                            "0_0","0_1","0_2","0_3","0_4","0_5","0_6","0_7","0_8","0_9","0_10","0_11","0_12","0_13","0_14","0_15",
                            "1_0","1_1","1_2","1_3","1_4","1_5","1_6","1_7","1_8","1_9","1_10","1_11","1_12","1_13","1_14","1_15",
                            "2_0","2_1","2_2","2_3","2_4","2_5","2_6","2_7","2_8","2_9","2_10","2_11","2_12","2_13","2_14","2_15",
                            "3_0","3_1","3_2","3_3","3_4","3_5","3_6","3_7","3_8","3_9","3_10","3_11","3_12","3_13","3_14","3_15",
                            "4_0","4_1","4_2","4_3","4_4","4_5","4_6","4_7","4_8","4_9","4_10","4_11","4_12","4_13","4_14","4_15",
                            "5_0","5_1","5_2","5_3","5_4","5_5","5_6","5_7","5_8","5_9","5_10","5_11","5_12","5_13","5_14","5_15",
                            "6_0","6_1","6_2","6_3","6_4","6_5","6_6","6_7","6_8","6_9","6_10","6_11","6_12","6_13","6_14","6_15",
                            "7_0","7_1","7_2","7_3","7_4","7_5","7_6","7_7","7_8","7_9","7_10","7_11","7_12","7_13","7_14","7_15",
                            "8_0","8_1","8_2","8_3","8_4","8_5","8_6","8_7","8_8","8_9","8_10","8_11","8_12","8_13","8_14","8_15",
                            "9_0","9_1","9_2","9_3","9_4","9_5","9_6","9_7","9_8","9_9","9_10","9_11","9_12","9_13","9_14","9_15",
                            "10_0","10_1","10_2","10_3","10_4","10_5","10_6","10_7","10_8","10_9","10_10","10_11","10_12","10_13","10_14","10_15",
                            "11_0","11_1","11_2","11_3","11_4","11_5","11_6","11_7","11_8","11_9","11_10","11_11","11_12","11_13","11_14","11_15",
                            "12_0","12_1","12_2","12_3","12_4","12_5","12_6","12_7","12_8","12_9","12_10","12_11","12_12","12_13","12_14","12_15",
                            "13_0","13_1","13_2","13_3","13_4","13_5","13_6","13_7","13_8","13_9","13_10","13_11","13_12","13_13","13_14","13_15",
                            "14_0","14_1","14_2","14_3","14_4","14_5","14_6","14_7","14_8","14_9","14_10","14_11","14_12","14_13","14_14","14_15",
                            "15_0","15_1","15_2","15_3","15_4","15_5","15_6","15_7","15_8","15_9","15_10","15_11","15_12","15_13","15_14","15_15"};

private string[] combineValue = new string[] {
                            "0_0","0_1","0_2","0_3","0_4","0_5","0_6","0_7","0_8","0_9","0_10","0_11","0_12","0_13","0_14","0_15",

                            "1_0","1_0","1_0","1_0","1_4","1_4","1_4","1_4","1_8","1_8","1_8","1_8","1_12","1_12","1_12","1_12",
                            "2_0","2_1","2_0","2_1","2_0","2_1","2_0","2_1","2_8","2_9","2_8","2_9","2_8","2_9","2_8","2_9",
                            "3_0","3_0","3_0","3_0","3_0","3_0","3_0","3_0","3_8","3_8","3_8","3_8","3_8","3_8","3_8","3_8",

                            "4_0","4_1","4_2","4_3","4_0","4_1","4_2","4_3","4_0","4_1","4_2","4_3","4_0","4_1","4_2","4_3",
                            "5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0","5_0",
                            "6_0","6_1","6_0","6_1","6_0","6_1","6_0","6_1","6_0","6_1","6_0","6_1","6_0","6_1","6_0","6_1",
                            "7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0","7_0",
                            
                            "8_0","8_0","8_2","8_2","8_4","8_4","8_6","8_6","8_0","8_0","8_2","8_2","8_4","8_4","8_6","8_6",
                            "9_0","9_0","9_0","9_0","9_4","9_4","9_4","9_4","9_0","9_0","9_0","9_0","9_4","9_4","9_4","9_4",

                            "10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0","10_0",
                            "11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0","11_0",

                            "12_0","12_0","12_2","12_2","12_0","12_0","12_2","12_2","12_0","12_0","12_2","12_2","12_0","12_0","12_2","12_2",
                            "13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0","13_0",
                            
                            "14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0","14_0",
                            "15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0","15_0"};
    Dictionary<string,string> combineDict = new Dictionary<string,string>();

    //미니맵
    private float minimapCameraOrthographicSize = 1.0f;
    [SerializeField]
    private UISprite whiteSprite;
    private float minimapTileWidth;
    private float minimapTileHeight;
    [SerializeField]
    private CustomMeshTile cMeshMinimap;
    [SerializeField]
    private UISprite minimapBgSprite;
    [SerializeField]
    private UISprite minimapRangeSprite;
    [SerializeField]
    private UIPanel minimapPanel;

    [SerializeField]
    private List<Vector2> checkedCoordList = new List<Vector2>();
    [SerializeField]
    private bool isSuccess;
    private Dictionary<Tile, Color> currentTileColor = new Dictionary<Tile, Color>();
    private bool isPlayingAni = false;
    private ulong frameNo = 0;

    [SerializeField]
    private ReplayStartCounter replayStartCounter;
    [SerializeField]
    private ReplayControllerUI replayControllerUI;

    public GameObject c_UndoPopup;

    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.AddObserver(On_AdsManager_Ads_WatchFinished, Message.AdsManager_Ads_WatchFinished);
            center.AddObserver(On_AdsManager_Ads_Watch_BuyMap_Finished, Message.AdsManager_Ads_WatchFinished);
        }

        for(int i = 0; i < combineKey.Length; i++)
        {
            combineDict.Add(combineKey[i],combineValue[i]);
        }
    }

	void Start () {
        //시작 배경 암전으로 그라디언트 중복처리 방지
        gameBgPanel.alpha = 0.0f;
    }
	
	void Update () {
        if(SceneSingleton<GameManager>.Instance.isGameMode == false)
            return;
        
        if(firstTouch == true && game_paused == false && tileMode != ETileMode.UndoChance)
            frameNo++;

        // 항상 2개 터치를 체크하여 핀치가 들어오는지 확인한다.
        if (Input.touchCount == 2)
        {
            OnPinchZoom();
        }
        else
        {
            if (dStatus == EDragStatus.Pinched && Input.touchCount == 0)
            {
                dStatus = EDragStatus.Stopped;

                if(nationInfoData.MapType == 1)
                {
                    if(tileMode == ETileMode.GameOver || tileMode == ETileMode.ScreenShotMode || tileMode == ETileMode.ShareMode)
                    {
                        return;
                    }
                }

                CreateMeshTile();
                
                return;
            }

            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (dStatus == EDragStatus.Scroll)
                {
                    dStatus = EDragStatus.TouchEnded;
                }
                return;
            }

            if (dStatus != EDragStatus.Touched && dStatus != EDragStatus.Pinched && dStatus != EDragStatus.Scroll)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    OnTouchBegan();
                }
            }

            if (dStatus == EDragStatus.Touched || dStatus == EDragStatus.Scroll)
            {
                if (Input.GetMouseButton(0))
                {
                    OnDrag();
                }
            }

            
            if (dStatus == EDragStatus.Touched || dStatus == EDragStatus.Scroll)
            {
                if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    OnTouchEnded();
                }
            }
        }
        UpdateMinimapRange();
    }

    void Init()
    {
        tileMode = ETileMode.Normal;
        isSuccess = false;

        TweenScale flagModeIconSpriteTweener = flagModeIconSprite.GetComponent<TweenScale>();
        flagModeIconSpriteTweener.enabled = false;
        flagModeIconSprite.transform.localScale = Vector3.one;

        timer = 0;
        firstTouch = false;

        timerLabel.text = "00:00:000";

        showRewardAdCount = 0;
        game_paused = false;
        frameNo = 0;

        Time.timeScale = 1.0f;

        optionButtonObject.SetActive(true);
        flagButtonObject.SetActive(true);
    }

    public void StartGame(NationInfoData nationInfo)
    {
        cMesh.gameObject.transform.localPosition = Vector3.zero;
        cMesh.gameObject.transform.localScale = Vector3.one;
        SceneSingleton<GameManager>.Instance.OnOffGameUI(true);
        nationInfoData = nationInfo;

        rawMapData = LoadRawMapData(nationInfoData.Name);
        rawMapData.difficulty = nationInfoData.Grade;

        Init();
        CreateTiles();
        CreateMines();
        UpdateMineCountUI();
        GetColorData();

        int width = tileWidth * rawMapData.cols + contents_offset_width;
        int height = tileHeight * rawMapData.rows + contents_offset_height;
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if(Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        int screenWidth = (int)cameraEffectController.width - rightUIWidth;
        int screenHeight = (int)cameraEffectController.height - topUIHeight;
        float minOrthographicSizeWidth = (float)width / screenWidth;
        minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
        float minOrthographicSizeHeight = (float)height / screenHeight;
        minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
        float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

        Camera.main.orthographicSize = minOrthographicSize;
        scrollviewPanel.transform.localPosition = Vector3.zero;

        RecordPrevTileState();
        ClearUndoPositionEffect();
        StartCoroutine(CreateMeshTileWithAnimation());
        MoveAndUpdateScrollBoundary(Vector3.zero);

        InitMinimap();
        UpdateMinimapRange();

        SceneSingleton<EventTrackingManager>.Instance.Event_Game_Start(nationInfoData.Name);
    }

    void ReStartGame(bool fromReplay = false)
    {
        Init();
       
        foreach (Tile t in tileDict.Values)
        {
            t.IsMine = false;
            t.AroundMineCount = 0;
            t.State = ETileState.Lock;
        }

        CreateMines();
        UpdateMineCountUI();

        RecordPrevTileState();
        ClearUndoPositionEffect();
        CreateMeshTile();
        CreateMinimapMeshTile();

        int width = tileWidth * rawMapData.cols + contents_offset_width;
        int height = tileHeight * rawMapData.rows + contents_offset_height;
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        int screenWidth = (int)cameraEffectController.width - rightUIWidth;
        int screenHeight = (int)cameraEffectController.height - topUIHeight;
        float minOrthographicSizeWidth = (float)width / screenWidth;
        minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
        float minOrthographicSizeHeight = (float)height / screenHeight;
        minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
        float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

        Camera.main.orthographicSize = minOrthographicSize;
        scrollviewPanel.transform.localPosition = Vector3.zero;
        MoveAndUpdateScrollBoundary(Vector3.zero);

        SceneSingleton<EventTrackingManager>.Instance.Event_Game_Retry(nationInfoData.Name);
        UpdateMinimapRange();

    }

    void ExitGame()
    {
        Init();

        tileDict.Clear();
        cMesh.Clear();
        cMesh.DrawMesh();
        cMeshNumber.Clear();
        cMeshNumber.DrawMesh();

        cMeshMinimap.Clear();
        cMeshMinimap.DrawMesh();

        StopCoroutine("TimerCoroutine");

        BoxCollider collider = cMesh.gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.size = Vector2.zero;

            UIWidget w = cMesh.gameObject.GetComponent<UIWidget>();
            if (w != null)
            {
                w.width = (int)collider.size.x;
                w.height = (int)collider.size.y;
            }
        }
    }

    void RecordPrevTileState()
    {
        if (prevTileStateDict == null)
            prevTileStateDict = new Dictionary<Vector2, ETileState>();

        prevTileStateDict.Clear();

        foreach (Tile t in tileDict.Values)
        {
            prevTileStateDict.Add(t.Coords, t.State);
        }
    }
    void Undo()
    {
        foreach (Tile t in tileDict.Values)
        {
            if (prevTileStateDict.ContainsKey(t.Coords))
                t.State = prevTileStateDict[t.Coords];
        }
    }
    #region Button Action
    public void OnFlagButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        // If Replay Map, Not Work This Button
        if(nationInfoData.MapType == 1)
        {
            if(tileMode == ETileMode.GameOver || tileMode == ETileMode.ScreenShotMode || tileMode == ETileMode.ShareMode)
            {
                return;
            }
        }

        if (tileMode == ETileMode.Flag)
        {
            tileMode = ETileMode.Normal;
            TweenScale flagModeIconSpriteTweener = flagModeIconSprite.GetComponent<TweenScale>();
            flagModeIconSpriteTweener.enabled = false;
            flagModeIconSprite.transform.localScale = Vector3.one;
        }
        else if (tileMode == ETileMode.Normal)
        {
            tileMode = ETileMode.Flag;
            TweenScale flagModeIconSpriteTweener = flagModeIconSprite.GetComponent<TweenScale>();
            flagModeIconSpriteTweener.enabled = true;
        }

        CreateMeshTile();
    }

    public void OnRestartButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        if (tileMode == ETileMode.UndoChance)
        {

            GameObject popupObject = NGUITools.AddChild(popupParent, undoCoinPopupPrefabSample.gameObject);

            if (popupObject != null)
            {
                UndoCoinPopup popup = popupObject.GetComponent<UndoCoinPopup>();
                if (popup != null)
                {
                }
            }
        }
        else
        {
            StopCoroutine("TimerCoroutine");
            ReStartGame();
        }
    }

    public void OnChallengeButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        StopCoroutine("TimerCoroutine");
        ReStartGame(true);
    }

    public void OnSuccessButtonClicked()
    {
        GameSuccess();
    }

    public void OnMagnifyButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        float deltaMagnitude = -50.0f;
        if (Camera.main.orthographic)
        {
            Camera.main.orthographicSize += deltaMagnitude * orthoZoomSpeed;

            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.5f);

            int width = max_col * tileWidth + contents_offset_width;
            int height = max_row * tileHeight + contents_offset_height;
            int topUIHeight = 0;
            int rightUIWidth = 0;
            if (Screen.width > Screen.height)//landscape
            {
                rightUIWidth = 0;
                topUIHeight = 50;
            }
            else
            {
                topUIHeight = 150;
            }
            int screenWidth = (int)cameraEffectController.width - rightUIWidth;
            int screenHeight = (int)cameraEffectController.height - topUIHeight;
            float minOrthographicSizeWidth = (float)width / screenWidth;
            minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
            float minOrthographicSizeHeight = (float)height / screenHeight;
            minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
            float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

            Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, minOrthographicSize);
            MoveAndUpdateScrollBoundary(Vector3.zero);
        }

        // If Replay Map, Not Work This Button
        if(nationInfoData.MapType == 1)
        {
            if(tileMode == ETileMode.GameOver || tileMode == ETileMode.ScreenShotMode || tileMode == ETileMode.ShareMode)
            {
                return;
            }
        }

        UpdateMinimapRange();
    }
    public void OnReduceButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        float deltaMagnitude = 50.0f;
        if (Camera.main.orthographic)
        {
            Camera.main.orthographicSize += deltaMagnitude * orthoZoomSpeed;

            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.5f);

            int width = max_col * tileWidth + contents_offset_width;
            int height = max_row * tileHeight + contents_offset_height;
            int topUIHeight = 0;
            int rightUIWidth = 0;
            if (Screen.width > Screen.height)//landscape
            {
                rightUIWidth = 0;
                topUIHeight = 50;
            }
            else
            {
                topUIHeight = 150;
            }
            int screenWidth = (int)cameraEffectController.width - rightUIWidth;
            int screenHeight = (int)cameraEffectController.height - topUIHeight;
            float minOrthographicSizeWidth = (float)width / screenWidth;
            minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
            float minOrthographicSizeHeight = (float)height / screenHeight;
            minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
            float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

            Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, minOrthographicSize);
            MoveAndUpdateScrollBoundary(Vector3.zero);
        }

        if (nationInfoData.MapType == 1)
        {
            if(tileMode == ETileMode.GameOver || tileMode == ETileMode.ScreenShotMode || tileMode == ETileMode.ShareMode)
            {
                return;
            }
        }

        UpdateMinimapRange();
    }

    public void OnWorldMapButtonClicked()
    {
        if (SceneSingleton<GameManager>.Instance.onDelayButton == true)
        {
            return;
        }
        
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);
        ExitGame();
        SceneSingleton<GameManager>.Instance.GoWorldMap();
    }

    public void OnWorldMapButtonClickedOptionButton()
    {
        if (SceneSingleton<GameManager>.Instance.onDelayButton == true)
        {
            return;
        }
        
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);
        if (tileMode == ETileMode.GameOver)
            SceneSingleton<EventTrackingManager>.Instance.Event_Game_Fail(nationInfoData.Name);
        else
            SceneSingleton<EventTrackingManager>.Instance.Event_Game_Abandon(nationInfoData.Name);

        ExitGame();
        SceneSingleton<GameManager>.Instance.GoWorldMap();
    }

    public void OnCancelUndoChance()
    {
        GameOver(gameOverClickedCoord);
    }

    public void OnShowMapBuyAdButtonClicked(NationInfoData _infoData)
    {
        nationInfoData = _infoData;

        if (AdsManager.Instance.IsReady("BuyMap"))
        {
            AdsManager.Instance.ShowAds("BuyMap");
        }
        else
        {
            NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
            if (center != null)
            {
                center.AddObserver(On_AdsManager_Ads_BuyMap_RequestFinished, Message.AdsManager_Ads_BuyMap_RequestFinished);
                SceneSingleton<LoadingUIPannel>.Instance.Show();
                AdsManager.Instance.LoadAd("BuyMap");
            }
            else
            {
                ShowNoAdsAlertPopup("BuyMap");
            }
        }
    }

    public void OnBuyMap()
    {
        SceneSingleton<WorldMapManager>.Instance.pixelMineUI.SetActive(false);

        if(nationInfoData.MapType == 2)
        {
            SceneSingleton<UserDataManager>.Instance.SaveLoginDate(nationInfoData.DateStr);
        }
        else
        {
            SceneSingleton<UserDataManager>.Instance.AddBuyMapList(nationInfoData.Index);            
        }

        SceneSingleton<GameManager>.Instance.StartGame(nationInfoData);
    }

    public void OnShowAdButtonClicked()
    {
        if (AdsManager.Instance.IsReady("RewardVideo"))
        {
            AdsManager.Instance.ShowAds("RewardVideo");
        }
        else
        {
            NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
            if (center != null)
            {
                center.AddObserver(On_AdsManager_Ads_RequestFinished, Message.AdsManager_Ads_RequestFinished);
                SceneSingleton<LoadingUIPannel>.Instance.Show();
                AdsManager.Instance.LoadAd("RewardVideo");
            }
            else
            {
                ShowNoAdsAlertPopup("RewardVideo");
            }
        }
    }

    public void OnExcuteUndo()
    {
        SceneSingleton<EventTrackingManager>.Instance.Event_Game_Undo("ads");
        Undo();
        CreateUndoPositionEffect(gameOverClickedCoord);
        RecordPrevTileState();
        CreateMeshTile();
        CreateMinimapMeshTile();
        tileMode = ETileMode.Normal;
    }

    public void OnExcuteIapUndo()
    {
        Undo();
        CreateUndoPositionEffect(gameOverClickedCoord);
        RecordPrevTileState();
        CreateMeshTile();
        CreateMinimapMeshTile();
        tileMode = ETileMode.Normal;
        SceneSingleton<EventTrackingManager>.Instance.Event_Game_Undo("coin");
    }

    public void OnOptionButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);
        game_paused = true;
        GameObject popupObject = NGUITools.AddChild(popupParent, optionPopupPrefabSample.gameObject);

        if (popupObject != null)
        {
            OptionPopup popup = popupObject.GetComponent<OptionPopup>();
            if (popup != null)
            {
            }
        }
    }

    public void OnResumeGame()
    {
        game_paused = false;
    }

    void OnPinchZoom()
    {
        dStatus = EDragStatus.Pinched;

        // 두 터치를 구한다.
        Touch touch = Input.GetTouch(0);
        Touch touch2 = Input.GetTouch(1);

        // 두 터치의 이전 위치값을 각각 구한다.
        Vector2 t1PrevPos = touch.position - touch.deltaPosition;
        Vector2 t2PrevPos = touch2.position - touch2.deltaPosition;

        // 이전 위치값 끼리의 거리를 구하고 현재 위치값의 거리를 구한다.
        float prevTouchDeltaMad = (t1PrevPos - t2PrevPos).magnitude;
        float touchDeltaMad = (touch.position - touch2.position).magnitude;

        // 기준으로부터 거리가 이동한 크기를 구한다.
        float deltaMagnitude = prevTouchDeltaMad - touchDeltaMad;
        if (Camera.main.orthographic)
        {
            Camera.main.orthographicSize += deltaMagnitude * orthoZoomSpeed;

            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.5f);

            int width = max_col * tileWidth + contents_offset_width;
            int height = max_row * tileHeight + contents_offset_height;
            int topUIHeight = 0;
            int rightUIWidth = 0;
            if (Screen.width > Screen.height)//landscape
            {
                rightUIWidth = 0;
                topUIHeight = 50;
            }
            else
            {
                topUIHeight = 150;
            }
            int screenWidth = (int)cameraEffectController.width - rightUIWidth;
            int screenHeight = (int)cameraEffectController.height - topUIHeight;
            float minOrthographicSizeWidth = (float)width / screenWidth;
            minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
            float minOrthographicSizeHeight = (float)height / screenHeight;
            minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
            float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

            Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, minOrthographicSize);
            MoveAndUpdateScrollBoundary(Vector3.zero);
        }
    }

    void OnTouchBegan()
    {
        dStatus = EDragStatus.Touched;

        touchedPosition = originPosition = Input.mousePosition;

        //그놈의 모바일....해결이 안됨...터치 클릭 카메라과 유니티 오리지널 카메라 값 동기화가 어긋남.. 어떤 방식을 사용하더라도 왜곡이 생김...
        float touch_x = (Input.mousePosition.x) * (cameraEffectController.width / Camera.main.pixelRect.width);
        float touch_y = (Input.mousePosition.y) * (cameraEffectController.height / Camera.main.pixelRect.height);
        Vector3 effectPos = new Vector3(touch_x, touch_y, 0) - new Vector3(cameraEffectController.width / 2, cameraEffectController.height / 2, 0);

        GameObject effectObject = GameObjectPool.Instantiate(tourchEffectPrefabSample.gameObject);
        effectObject.transform.parent = uiEffectPanel.transform;
        effectObject.transform.localScale = Vector3.one;
        effectObject.transform.localPosition = effectPos;

        if (tileMode == ETileMode.GameOver || tileMode == ETileMode.UndoChance)
        {
            return;
        }

        if(Camera.main.orthographicSize > minClickableCameraSize)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        
        if(Physics.Raycast(ray, out hit))
        {
            //바닥에 맞게 출력한 타일 이벤트로 받기
            Vector2 coords = ConvertPointToCoords(hit.point);
            if (tileDict.ContainsKey(coords))
            {
                Tile t = tileDict[coords];
                if (t != null && Input.GetMouseButtonDown(0))
                {
                    if(t.State != ETileState.Open)
                    {
                        StopCoroutine("SetFlagTileCoroutine");
                        StartCoroutine("SetFlagTileCoroutine");
                    }
                }
            }
        }
    }

    void OnDrag()
    {
        touchedPosition = Input.mousePosition;

        Vector3 delta = touchedPosition - originPosition;
        if (delta.magnitude > 20.0f)
        {
            dStatus = EDragStatus.Scroll;

            originPosition = touchedPosition;

            MoveAndUpdateScrollBoundary(delta);
        }
    }

    void OnTouchEnded()
    {
        touchedPosition = Input.mousePosition;

        if (dStatus == EDragStatus.Scroll || dStatus == EDragStatus.LongTouched)
        {
            dStatus = EDragStatus.TouchEnded;
            return;
        }

        dStatus = EDragStatus.TouchEnded;

                        
        //게임 종료시 처리
        if (tileMode == ETileMode.ScreenShotMode || tileMode == ETileMode.ShareMode)
            return;
        else if (tileMode == ETileMode.GameOver)
        {
            if(isSuccess == false)
                ShowFailPopup();
            return;
        }
        else if (tileMode == ETileMode.UndoChance)
        {
            if (c_UndoPopup != null)
                return;
            
            GameObject popupObject = NGUITools.AddChild(popupParent, undoCoinPopupPrefabSample.gameObject);
            c_UndoPopup = popupObject;

            if (popupObject != null)
            {
                UndoCoinPopup popup = popupObject.GetComponent<UndoCoinPopup>();
                if (popup != null)
                {
                }
            }
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(touchedPosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1000f))
        {
            //바닥에 맞게 출력한 타일 이벤트로 받기
            Vector2 coords = ConvertPointToCoords(hit.point);
            if (tileDict.ContainsKey(coords))
            {
                Tile t = tileDict[coords];
                if (t != null)
                {
                    //출력시나 화면magnifity 줌시 클릭&플래그 할 수 없게 수정(한번 더 터치해서 줌을 하게 함)
                    if (Camera.main.orthographicSize > minClickableCameraSize)
                    {
                        //월드에는 정확한 위치가 나오... 조정함
                        Vector3 targetPosition = cMesh.transform.InverseTransformPoint(hit.point);
                        StopCoroutine("MoveScrollNZoomInCoroutine");
                        StartCoroutine("MoveScrollNZoomInCoroutine", targetPosition);
                        return;
                    }

                    //게임 시작과 동시에 타이머 시작
                    if (firstTouch == false)
                    {
                        StopCoroutine("TimerCoroutine");
                        StartCoroutine("TimerCoroutine");
                    }

                    RecordPrevTileState();
                    ClearUndoPositionEffect();
                    
                    if (Input.GetMouseButtonUp(0))
                    {
                        //게임 제어 명령
                        CheckClickedTile(t.Coords);
                    }
                    else if(Input.GetMouseButtonUp(1))
                    {
                        // 플래그 설치 명령
                        SetFlagTile(t.Coords);
                    }
                    
                    CreateMeshTile();
                    CreateMinimapMeshTile();
                    CheckGameSuccess();

                    firstTouch = true;
                }
            }
        }
    }

    void MoveAndUpdateScrollBoundary(Vector3 delta)
    {
        Vector3 beforePosition = scrollviewPanel.transform.localPosition / Camera.main.orthographicSize;
        Vector3 afterPosition = beforePosition + delta;

        float content_width = tileWidth * rawMapData.cols / Camera.main.orthographicSize;
        float content_height = tileHeight * rawMapData.rows / Camera.main.orthographicSize;
        content_width += (int)(contents_offset_width / Camera.main.orthographicSize);
        content_height += (int)(contents_offset_height / Camera.main.orthographicSize);

        float screenWidth = cameraEffectController.width;
        float screenHeight = cameraEffectController.height;

        //상단과 우측의 UI 오프셋
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        //바운더리 박스
        Vector3 boundaryLeftBottom = new Vector3(-screenWidth / 2, -screenHeight * 0.25f, 0);
        Vector3 boundaryRightTop = new Vector3(screenWidth / 2 - rightUIWidth, screenHeight * 0.25f - topUIHeight, 0);
        //게임 보드 박스
        float boardX0 = -content_width / 2 + afterPosition.x;
        float boardY0 = -content_height / 2 + afterPosition.y;
        float boardX1 = content_width / 2 + afterPosition.x;
        float boardY1 = content_height / 2 + afterPosition.y;

        if(content_width > cameraEffectController.width)
        {
            if (boardX0 > boundaryLeftBottom.x)
            {
                //파라미터로 받은 바운더리 박스의 시작 좌표가 이미 게임 보드의 시작 좌표보다 크면 게임 보드 시작좌표가 바운더리 박스의 시작 좌표보다 작을때까지 보정해줌 
                afterPosition.x = boundaryLeftBottom.x + content_width / 2;
            }
            if (boardX1 < boundaryRightTop.x)
            {
                //반대로 게임보드의 끝 좌표가 바운더리 박스의 끝 좌표보다 작으면 게임보드의 끝 좌표가 바운더리 박스의 끝좌표보다 커질때까지 보정해줌
                afterPosition.x = boundaryRightTop.x - content_width / 2;
            }
            scrollviewPanel.transform.localPosition = new Vector3(afterPosition.x * Camera.main.orthographicSize, scrollviewPanel.transform.localPosition.y);
        }
        else
        {
            //타일 가로가 줄어 카메라 중심점이 이상해질 때 보정해줌
            afterPosition.x = -(rightUIWidth / 2);
            scrollviewPanel.transform.localPosition = new Vector3(afterPosition.x * Camera.main.orthographicSize, scrollviewPanel.transform.localPosition.y);
        }

        if(content_height > cameraEffectController.height- topUIHeight)
        {
            if (boardY0 > boundaryLeftBottom.y)
            {
                //파라미터로 받은 바운더리 박스의 시작 좌표가 이미 게임 보드의 시작 좌표보다 크면 게임 보드 시작좌표가 바운더리 박스의 시작 좌표보다 작을때까지 보정해줌 
                afterPosition.y = boundaryLeftBottom.y + content_height / 2;
            }
            if (boardY1 < boundaryRightTop.y)
            {
                //반대로 게임보드의 끝 좌표가 바운더리 박스의 끝 좌표보다 작으면 게임보드의 끝 좌표가 바운더리 박스의 끝좌표보다 커질때까지 보정해줌
                afterPosition.y = boundaryRightTop.y - content_height / 2;
            }
            scrollviewPanel.transform.localPosition = new Vector3(scrollviewPanel.transform.localPosition.x, afterPosition.y * Camera.main.orthographicSize);
        }
        else
        {
            //타일 세로가 줄어 카메라 중심점이 이상해질 때 보정해줌
            afterPosition.y = -(topUIHeight / 2);
            scrollviewPanel.transform.localPosition = new Vector3(scrollviewPanel.transform.localPosition.x, afterPosition.y * Camera.main.orthographicSize);
        }
    }

    Vector2 ConvertPointToCoords(Vector2 point)
    {
        Vector3 localPoint = cMesh.transform.InverseTransformPoint(point);
        float x1 = tileWidth * max_col / 2.0f;
        float y1 = tileHeight * max_row / 2.0f;
        int x = (int)((localPoint.x + x1) / tileWidth);
        int y = (int)((localPoint.y + y1) / tileHeight);
        return new Vector2(x, y);
    }

    Vector2 ConvertCoordsToPoint(Vector2 coords)
    {
        float x1 = tileWidth * max_col / 2.0f;
        float y1 = tileHeight * max_row / 2.0f;

        float x = -x1 + coords.x * tileWidth + tileWidth / 2;
        float y = -y1 + coords.y * tileHeight + tileHeight / 2;

        return new Vector2(x, y);
    }
    #endregion

    void CreateTiles()
    {
        if (tileDict == null)
            tileDict = new Dictionary<Vector2, Tile>();

        tileDict.Clear();

        max_col = rawMapData.cols;
        max_row = rawMapData.rows;

        float x = max_col / 2 * tileWidth * -1;
        float y = max_row / 2 * tileHeight * -1;

        string tileData = rawMapData.rawTileData;

        int count = 0;
        for (int row = max_row - 1; row >= 0; row--)
        {
            for (int col = 0; col < max_col; col++)
            {
                Vector2 coords = new Vector2(col, row);

                if (tileDict.ContainsKey(coords))
                {
                    count++;
                    continue;
                }

                if (count < tileData.Length)
                {
                    if (tileData[count].Equals('x'))
                    {
                        count++;
                        continue;
                    }

                    if (tileData[count].Equals('o') || tileData[count].Equals('m'))
                    {
                        Tile t = new Tile();
                        t.Coords = coords;
                        tileDict.Add(coords, t);
                    }

                    count++;
                }
            }
        }
    }
    void CreateMines()
    {
        if (mineList == null)
            mineList = new List<Vector2>();

        mineList.Clear();

        mine_count = rawMapData.Mines;

        if (rawMapData.difficulty == 0)
        {
            string tileData = rawMapData.rawTileData;

            int count = 0;
            for (int row = max_row - 1; row >= 0; row--)
            {
                for (int col = 0; col < max_col; col++)
                {
                    Vector2 coords = new Vector2(col, row);

                    if (tileDict.ContainsKey(coords) == false)
                    {
                        count++;
                        continue;
                    }

                    if(count < tileData.Length)
                    {
                        
                        if(tileData[count].Equals('m'))
                        {
                            mineList.Add(coords);
                            Tile t = tileDict[coords];
                            t.IsMine = true;
                        }

                        count++;
                    }
                }
            }

            foreach (var tile in tileDict)
            {
                if (tile.Value.IsMine == true && mineList.Contains(tile.Value.Coords) == false)
                {
                    mineList.Add(tile.Value.Coords);
                }
            }
        }
        else
        {
            for (int i = 0; i < mine_count; i++)
            {
                while (true)
                {
                    int row = UnityEngine.Random.Range(0, max_row);
                    int col = UnityEngine.Random.Range(0, max_col);

                    Vector2 coords = new Vector2(col, row);
                    if (mineList.Contains(coords) == false && tileDict.ContainsKey(coords) == true)
                    {
                        mineList.Add(coords);
                        Tile t = tileDict[coords];
                        t.IsMine = true;
                        break;
                    }
                }
            }
        }

        CalcAroundMineCount();
    }

    private void CalcAroundMineCount()
    {
        foreach (var tile in tileDict.Values)
            tile.AroundMineCount = 0;

        foreach (var mine in mineList)
        {
            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    if (i == 0 && j == 0)
                        continue;

                    int x = (int)mine.x + i;
                    int y = (int)mine.y + j;

                    if (x < 0 || x >= max_col) continue;
                    if (y < 0 || y >= max_row) continue;

                    Vector2 coords = new Vector2(x, y);
                    if (tileDict.ContainsKey(coords) == true)
                    {
                        Tile t = tileDict[coords];
                        if (t.IsMine == true)
                            continue;
                        t.AroundMineCount += 1;
                    }
                }
            }
        }
    }
    private void CreateMinesFromReplayData(List<Vector2> replayMineList)
    {
        if (mineList == null)
            mineList = new List<Vector2>();

        mineList.Clear();

        mine_count = rawMapData.Mines;

        foreach (var coord in replayMineList)
        {
            if (tileDict.ContainsKey(coord))
            {
                mineList.Add(coord);
                Tile t = tileDict[coord];
                t.IsMine = true;
            }
        }

        CalcAroundMineCount();
    }

    void GetColorData()
    {
        if (!string.IsNullOrEmpty(rawMapData.rawTileColorData))
        {
            string[] splitColorData = rawMapData.rawTileColorData.Split(';');
            max_col = rawMapData.cols;
            max_row = rawMapData.rows;
            int tileCount = 0;
            for (int row = max_row - 1; row >= 0; row--)
            {
                for (int col = 0; col < max_col; col++)
                {
                    Vector2 coords = new Vector2(col, row);
                    if (!string.IsNullOrEmpty(splitColorData[tileCount])&&tileDict.ContainsKey(coords))
                    {
                        Color tileColor = Color.white;
                        ColorUtility.TryParseHtmlString("#"+splitColorData[tileCount],out tileColor);
                        currentTileColor.Add(tileDict[coords], tileColor);

                    }

                    tileCount++;
                }

            }
        }
    }
    Dictionary<Tile, Color> GetColorDataEx(RawMapData rawMapData_ex)
    {
        if (!string.IsNullOrEmpty(rawMapData_ex.rawTileColorData))
        {
            
            Dictionary<Tile, Color> tileColorDict = new Dictionary<Tile, Color>();

            string[] splitColorData = rawMapData_ex.rawTileColorData.Split(';');
            max_col = rawMapData_ex.cols;
            max_row = rawMapData_ex.rows;
            int tileCount = 0;
            for (int row = max_row - 1; row >= 0; row--)
            {
                for (int col = 0; col < max_col; col++)
                {
                    Vector2 coords = new Vector2(col, row);
                    if (!string.IsNullOrEmpty(splitColorData[tileCount]) && tileDict.ContainsKey(coords))
                    {
                        Color tileColor = Color.white;
                        ColorUtility.TryParseHtmlString("#" + splitColorData[tileCount], out tileColor);
                        tileColorDict.Add(tileDict[coords], tileColor);

                    }

                    tileCount++;
                }

            }

            return tileColorDict;
        }
        return null;
    }
    void CreateMeshTile()
    {
        if(cMesh != null)
        {
            cMesh.Clear();

            cMesh.RenderQueue = 2950;
            cMesh.width = tileWidth;
            cMesh.height = tileHeight;

            cMesh.maxCols = rawMapData.cols + 2;
            cMesh.maxRows = rawMapData.rows + 2;

            cMeshNumber.Clear();

            cMeshNumber.RenderQueue = 2950;
            cMeshNumber.width = tileWidth;
            cMeshNumber.height = tileHeight;
            cMeshNumber.maxCols = rawMapData.cols + 2;
            cMeshNumber.maxRows = rawMapData.rows + 2;

            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    Vector2 coords = new Vector2(col, row);

                    if (tileDict.ContainsKey(coords))
                    {
                        Tile t = tileDict[coords];

                        //테두리는 먼저 그리고, 가운데 타일을 그려서 테두리 오픈 애니메이션에 사용하자
                        //주의! AddBackgroundMesh()는 raw_data와는 + x 만큼 이동!

                        string spriteName = t.GetTileSpriteName(tileMode);

                        Color color = Color.white;
                        if (!string.IsNullOrEmpty(rawMapData.rawTileColorData) && t.State == ETileState.Open)
                        {
                            currentTileColor.TryGetValue(t, out color);
                            float gray = 0.5f + 0.5f * color.grayscale;
                            color = new Color(gray, gray, gray, 1.0f);
                            
                            cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, "block_0", color);

                            if (t.AroundMineCount == 0)
                            {
                                color = new Color(0, 0, 0, 0);
                            }
                            else
                            {
                                spriteName = "a" + spriteName;
                                color = Color.white;
                            }
                            cMeshNumber.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1 , spriteName, color);
                        }
                        else
                        {
                            cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, color);
                        }
                    }
                    else
                    {
                        string tileNameString = GetNeighborTileIndexString(coords);
                        if (string.IsNullOrEmpty(tileNameString))
                        {
                            continue;
                        }
                        else
                        {
                            string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                            cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                        }
                    }
                }
            }

            cMesh.DrawMesh();
            cMeshNumber.DrawMesh();

            BoxCollider collider = cMesh.gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = new Vector2(tileWidth * rawMapData.cols, tileHeight * rawMapData.rows);

                UIWidget w = cMesh.gameObject.GetComponent<UIWidget>();
                if (w != null)
                {
                    w.width = (int)collider.size.x;
                    w.height = (int)collider.size.y;
                }
            }
        }
    }

    void CreateMeshTileWithColor()
    {
        if(cMesh != null)
        {
            cMeshNumber.Clear();
            cMeshNumber.DrawMesh();//넘버 초기화 강제 드로우

            cMesh.Clear();

            cMesh.RenderQueue = 2950;
            cMesh.width = tileWidth;
            cMesh.height = tileHeight;

            cMesh.maxCols = rawMapData.cols + 2;
            cMesh.maxRows = rawMapData.rows + 2;

            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    Vector2 coords = new Vector2(col, row);
                    if (tileDict.ContainsKey(coords))
                    {
                        Tile t = tileDict[coords];

                        string spriteName = "block_lock_white";

                        if (Camera.main.orthographicSize > 3)
                            spriteName += "_16";

                        Color color = Color.white;
                        currentTileColor.TryGetValue(t, out color);
                        cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, color);
                    }
                    else
                    {
                        string tileNameString = GetNeighborTileIndexString(coords);
                        if (string.IsNullOrEmpty(tileNameString))
                        {
                            continue;
                        }
                        else
                        {
                            string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                            cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                        }
                    }
                }
            }

            cMesh.DrawMesh();

            BoxCollider collider = cMesh.gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = new Vector2(tileWidth * rawMapData.cols, tileHeight * rawMapData.rows);

                UIWidget w = cMesh.gameObject.GetComponent<UIWidget>();
                if (w != null)
                {
                    w.width = (int)collider.size.x;
                    w.height = (int)collider.size.y;
                }
            }
        }
    }

    IEnumerator CreateMeshTileWithAnimation()
    {
        if(cMesh != null)
        {
            int target_col = 0;
            int target_row = 0;

            List<Vector2> candidateCoordList = new List<Vector2>();

            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    candidateCoordList.Add(new Vector2(col, row));
                }
            }

            List<Vector2> drawCoordList = new List<Vector2>();
            int animationType = UnityEngine.Random.Range(0, 4);

            while (true)
            {
                cMeshNumber.Clear();
                cMeshNumber.DrawMesh();//넘버 초기화 강제 드로우

                cMesh.Clear();

                cMesh.RenderQueue = 2950;
                cMesh.width = tileWidth;
                cMesh.height = tileHeight;

                cMesh.maxCols = rawMapData.cols + 2;
                cMesh.maxRows = rawMapData.rows + 2;

                if (animationType == 0)
                {
                    //좌하단에서 대각선으로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string spriteName = t.GetTileSpriteName(tileMode);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, Color.white);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    cMesh.DrawMesh();

                    if (target_col > max_col && target_row > max_row)
                    {
                        break;
                    }

                    target_col += 2;
                    target_row += 2;
                }
                else if (animationType == 1)
                {
                    target_row = max_row;
                    //가로 좌에서 우로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string spriteName = t.GetTileSpriteName(tileMode);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, Color.white);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    if (target_col > max_col + 1)
                    {
                        break;
                    }

                    cMesh.DrawMesh();

                    target_col += 2;
                }
                else if (animationType == 2)
                {
                    target_col = max_col;
                    //세로 아래에서 위로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string spriteName = t.GetTileSpriteName(tileMode);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, Color.white);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    if (target_row > max_row + 1)
                    {
                        break;
                    }

                    cMesh.DrawMesh();

                    target_row += 2;
                }
                else
                {
                    //랜덤 위치에서 한개씩 표시
                    int random_count = max_row * max_col / 10;
                    for (int i = 0; i < random_count; ++i)
                    {
                        int candidate_index = UnityEngine.Random.Range(0, candidateCoordList.Count);
                        drawCoordList.Add(candidateCoordList[candidate_index]);
                        candidateCoordList.Remove(candidateCoordList[candidate_index]);

                        if (candidateCoordList.Count == 0)
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < drawCoordList.Count; ++i)
                    {
                        Vector2 coords = drawCoordList[i];
                        if (tileDict.ContainsKey(coords))
                        {
                            Tile t = tileDict[coords];
                            string spriteName = t.GetTileSpriteName(tileMode);
                            cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, spriteName, Color.white);
                        }
                        else
                        {
                            string tileNameString = GetNeighborTileIndexString(coords);
                            if (string.IsNullOrEmpty(tileNameString))
                            {
                                continue;
                            }
                            else
                            {
                                string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                cMesh.AddBackgroundMesh(coords.x + 1, coords.y + 1, spriteName, Color.gray);
                            }
                        }
                    }

                    cMesh.DrawMesh();

                    if (candidateCoordList.Count == 0)
                    {
                        break;
                    }
                }

                yield return null;
            }

            BoxCollider collider = cMesh.gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = new Vector2(tileWidth * rawMapData.cols, tileHeight * rawMapData.rows);

                UIWidget w = cMesh.gameObject.GetComponent<UIWidget>();
                if (w != null)
                {
                    w.width = (int)collider.size.x;
                    w.height = (int)collider.size.y;
                }
            }
        }
    }

    IEnumerator CreateMeshTileWithAnimationAndColor()
    {
        if(cMesh != null)
        {
            int target_col = 0;
            int target_row = 0;

            List<Vector2> candidateCoordList = new List<Vector2>();

            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    candidateCoordList.Add(new Vector2(col, row));
                }
            }

            List<Vector2> drawCoordList = new List<Vector2>();
            int animationType = UnityEngine.Random.Range(0, 4);

            Dictionary<Tile, Color> currentTileColor = new Dictionary<Tile, Color>();

            string[] splitColorData = rawMapData.rawTileColorData.Split(';');
            max_col = rawMapData.cols;
            max_row = rawMapData.rows;
            int tileCount = 0;
            for (int row = max_row - 1; row >= 0; row--)
            {
                for (int col = 0; col < max_col; col++)
                {
                    Vector2 coords = new Vector2(col, row);

                    if (!string.IsNullOrEmpty(splitColorData[tileCount]) && tileDict.ContainsKey(coords))
                    {
                        Color tileColor = Color.white;
                        ColorUtility.TryParseHtmlString("#" + splitColorData[tileCount], out tileColor);
                        currentTileColor.Add(tileDict[coords], tileColor);

                    }

                    tileCount++;
                }

            }


            //Gray Color Tile 그리기
            cMeshNumber.Clear();
            cMeshNumber.DrawMesh();//넘버 초기화 강제 드로우
            cMesh.Clear();
            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    Vector2 coords = new Vector2(col, row);
                    if (tileDict.ContainsKey(coords))
                    {
                        Tile t = tileDict[coords];

                        //주의! AddBackgroundMesh()는 raw_data와는 + x 만큼 이동!
                        Color color = Color.white;
                        if (!string.IsNullOrEmpty(rawMapData.rawTileColorData))
                        {
                            currentTileColor.TryGetValue(t, out color);
                            float gray = .5f + 0.5f * color.grayscale;
                            color = new Color(gray, gray, gray, 1.0f);

                            cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, "block_0", color);   
                        }
                    }
                    else
                    {
                        string tileNameString = GetNeighborTileIndexString(coords);
                        if (string.IsNullOrEmpty(tileNameString))
                        {
                            continue;
                        }
                        else
                        {
                            string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                           cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                        }
                    }
                }
            }
            cMesh.DrawMesh();

            yield return new WaitForSeconds(1.0f);


            while (true)
            {
                cMesh.RenderQueue = 2950;
                cMesh.width = tileWidth;
                cMesh.height = tileHeight;

                cMesh.maxCols = rawMapData.cols + 2;
                cMesh.maxRows = rawMapData.rows + 2;

                if (animationType == 0)
                {
                    //좌하단에서 대각선으로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string tileSpriteName = "block_lock_white";

                                if (Camera.main.orthographicSize > 3)
                                    tileSpriteName += "_16";

                                Color color = Color.white;
                                currentTileColor.TryGetValue(t, out color);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, tileSpriteName, color);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    cMesh.DrawMesh();
                    yield return new WaitForEndOfFrame();


                    if (target_col > max_col && target_row > max_row)
                    {
                        break;
                    }

                    target_col += 2;
                    target_row += 2;
                }
                else if (animationType == 1)
                {
                    target_row = max_row;
                    //가로 좌에서 우로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string tileSpriteName = "block_lock_white";

                                if (Camera.main.orthographicSize > 3)
                                    tileSpriteName += "_16";

                                Color color = Color.white;
                                currentTileColor.TryGetValue(t, out color);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, tileSpriteName, color);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    if (target_col > max_col + 1)
                    {
                        break;
                    }


                    cMesh.DrawMesh();
                    yield return new WaitForEndOfFrame();

                    target_col += 2;
                }
                else if (animationType == 2)
                {
                    target_col = max_col;
                    //세로 아래에서 위로 표시
                    for (int col = -1; col <= target_col; ++col)
                    {
                        for (int row = -1; row <= target_row; ++row)
                        {
                            Vector2 coords = new Vector2(col, row);
                            if (tileDict.ContainsKey(coords))
                            {
                                Tile t = tileDict[coords];
                                string tileSpriteName = "block_lock_white";

                                if (Camera.main.orthographicSize > 3)
                                    tileSpriteName += "_16";

                                Color color = Color.white;
                                currentTileColor.TryGetValue(t, out color);
                                cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, tileSpriteName, color);
                            }
                            else
                            {
                                string tileNameString = GetNeighborTileIndexString(coords);
                                if (string.IsNullOrEmpty(tileNameString))
                                {
                                    continue;
                                }
                                else
                                {
                                    string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                    cMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                                }
                            }
                        }
                    }

                    if (target_row > max_row + 1)
                    {
                        break;
                    }

                    cMesh.DrawMesh();
                    yield return new WaitForEndOfFrame();

                    target_row += 2;
                }
                else
                {
                    //랜덤 위치에서 한개씩 표시
                    int random_count = max_row * max_col / 10;
                    for (int i = 0; i < random_count; ++i)
                    {
                        int candidate_index = UnityEngine.Random.Range(0, candidateCoordList.Count);
                        drawCoordList.Add(candidateCoordList[candidate_index]);
                        candidateCoordList.Remove(candidateCoordList[candidate_index]);

                        if (candidateCoordList.Count == 0)
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < drawCoordList.Count; ++i)
                    {
                        Vector2 coords = drawCoordList[i];
                        if (tileDict.ContainsKey(coords))
                        {
                            Tile t = tileDict[coords];
                            string tileSpriteName = "block_lock_white";

                            if (Camera.main.orthographicSize > 3)
                                tileSpriteName += "_16";

                            Color color = Color.white;
                            currentTileColor.TryGetValue(t, out color);
                            cMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, tileSpriteName, color);
                        }
                        else
                        {
                            string tileNameString = GetNeighborTileIndexString(coords);
                            if (string.IsNullOrEmpty(tileNameString))
                            {
                                continue;
                            }
                            else
                            {
                                string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                                cMesh.AddBackgroundMesh(coords.x + 1, coords.y + 1, spriteName, Color.gray);
                            }
                        }
                    }

                    cMesh.DrawMesh();
                    yield return new WaitForEndOfFrame();

                    if (candidateCoordList.Count == 0)
                    {
                        break;
                    }
                }
                yield return null;
            }

            BoxCollider collider = cMesh.gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = new Vector2(tileWidth * rawMapData.cols, tileHeight * rawMapData.rows);

                UIWidget w = cMesh.gameObject.GetComponent<UIWidget>();
                if (w != null)
                {
                    w.width = (int)collider.size.x;
                    w.height = (int)collider.size.y;
                }
            }
        }

        SceneSingleton<GameManager>.Instance.OnOffGameUI(false);
        yield return new WaitForEndOfFrame();
        ProcessScreenshot();
        yield return new WaitForEndOfFrame();


        GameSceneSound.Instance.PlaySound(EGameSceneSound.CameraShutter);
        TransformBehaviour tb_white = TransformBehaviour.GetTransformBehaviour(whiteSprite.gameObject);
        tb_white.ignoreTimeScale = true;
        if (tb_white != null)
            tb_white.PlayAnimation<float>(tb_white.alphaFunc, new TransformData<float>(1.0f, 0, 0.5f));

        StartCoroutine(DelayOnSuccessPopup());
        isPlayingAni = false;
    }

    void InitMinimap()
    {
        //게임오버시 맵사이즈를 고려해 카메라 줌인 amount를 가져온다
        int width = tileWidth * rawMapData.cols + contents_offset_width;
        int height = tileHeight * rawMapData.rows + contents_offset_height;
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        int screenWidth = (int)cameraEffectController.width - rightUIWidth;
        int screenHeight = (int)cameraEffectController.height - topUIHeight;
        float minOrthographicSizeWidth = (float)width / screenWidth;
        minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
        float minOrthographicSizeHeight = (float)height / screenHeight;
        minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
        minimapCameraOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);
        
        minimapTileWidth = cMesh.width / minimapCameraOrthographicSize / 4.0f;
        minimapTileHeight = cMesh.height / minimapCameraOrthographicSize / 4.0f;

        int spriteWidth = 190;
        int spriteHeight = spriteWidth * screenHeight / screenWidth;

        minimapBgSprite.width = spriteWidth;
        minimapBgSprite.height = spriteHeight;
        minimapRangeSprite.width = spriteWidth;
        minimapRangeSprite.height = spriteHeight;

        //맨 처음 미니맵과 레인지 스프라이트는 세팅을 강제로 만들어준다
        minimapPanel.transform.localPosition= new Vector3(135, -1 * (110 + spriteHeight / 2), 0);

        CreateMinimapMeshTile();
    }

    void CreateMinimapMeshTile()
    {
        if (cMeshMinimap != null)
        {
            cMeshMinimap.Clear();

            cMeshMinimap.RenderQueue = 2950;
            cMeshMinimap.width = minimapTileWidth;
            cMeshMinimap.height = minimapTileHeight;

            cMeshMinimap.maxCols = rawMapData.cols;
            cMeshMinimap.maxRows = rawMapData.rows;


            Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            foreach (Tile t in tileDict.Values)
            {
                string spriteName = t.GetTileSpriteName(tileMode, true);
                if (!string.IsNullOrEmpty(rawMapData.rawTileColorData) && t.State == ETileState.Open)
                {
                    currentTileColor.TryGetValue(t, out color);
                    float gray = 0.25f + 0.5f * color.grayscale;
                    color = new Color(gray, gray, gray, 1.0f);
                }
                else
                {
                    color = Color.white;
                }
                cMeshMinimap.AddBackgroundMesh(t.Coords.x, t.Coords.y, spriteName, color);
            }
            cMeshMinimap.DrawMesh();
        }
    }

    void UpdateMinimapRange()
    {
        float minimapRangeSpriteWidth = minimapBgSprite.width * Camera.main.orthographicSize / minimapCameraOrthographicSize;
        float minimapRangeSpriteHeight = minimapBgSprite.height * Camera.main.orthographicSize / minimapCameraOrthographicSize;

        minimapRangeSprite.width = (int)minimapRangeSpriteWidth;
        minimapRangeSprite.height = (int)minimapRangeSpriteHeight;

        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }

        //GameBoard Position + 카메라 중심까지의 보정
        Vector3 boardToCenterPos = new Vector3(rightUIWidth, topUIHeight);
        Vector3 boardPosition = scrollviewPanel.transform.localPosition;
        boardPosition += boardToCenterPos * Camera.main.orthographicSize / 2.0f;

        minimapRangeSprite.transform.localPosition = boardPosition / minimapCameraOrthographicSize / 4.0f * -1.0f;

        if (Camera.main.orthographicSize >= minimapCameraOrthographicSize)
        {
            if (minimapPanel.gameObject.activeSelf == true)
                minimapPanel.gameObject.SetActive(false);
        }
        else if (minimapPanel.gameObject.activeSelf == false)
            minimapPanel.gameObject.SetActive(true);
    }

    string GetNeighborTileIndexString(Vector2 originCoords)
    {
        Vector2 leftUpCoords = new Vector2(originCoords.x, originCoords.y + 1);
        Vector2 rightUpCoords = new Vector2(originCoords.x + 1, originCoords.y);
        Vector2 rightDownCoords = new Vector2(originCoords.x, originCoords.y - 1);
        Vector2 leftDownCoords = new Vector2(originCoords.x - 1, originCoords.y);

        Vector2 upLeftCoords = new Vector2(originCoords.x - 1, originCoords.y + 1);
        Vector2 upRightCoords = new Vector2(originCoords.x + 1, originCoords.y + 1);
        Vector2 downRightCoords = new Vector2(originCoords.x + 1, originCoords.y - 1);
        Vector2 downLeftCoords = new Vector2(originCoords.x - 1, originCoords.y - 1);

        //왼쪽 위 0, 오른쪽 위 1, 오른쪽 아래 2, 왼쪽 아래 3 /순으로 인데스를 리턴
        int gridIndex1 = 0;
        int gridIndex2 = 0;

        if (tileDict.ContainsKey(leftUpCoords))
        {
            gridIndex1 += 1;
        }
        if (tileDict.ContainsKey(rightUpCoords))
        {
            gridIndex1 += 2;
        }
        if (tileDict.ContainsKey(rightDownCoords))
        {
            gridIndex1 += 4;
        }
        if (tileDict.ContainsKey(leftDownCoords))
        {
            gridIndex1 += 8;
        }

        if (tileDict.ContainsKey(upLeftCoords))
        {
            gridIndex2 += 1;
        }
        if (tileDict.ContainsKey(upRightCoords))
        {
            gridIndex2 += 2;
        }
        if (tileDict.ContainsKey(downRightCoords))
        {
            gridIndex2 += 4;
        }
        if (tileDict.ContainsKey(downLeftCoords))
        {
            gridIndex2 += 8;
        }

        if(gridIndex1 == 0 && gridIndex2 == 0)
        {
            return null;
        }

        return gridIndex1.ToString() + "_" + gridIndex2.ToString();
    }

    void CheckClickedTile(Vector2 coord)
    {
        checkedCoordList.Clear();

        if (tileDict.ContainsKey(coord) == false)
            return;

        GameSceneSound.Instance.PlaySound(EGameSceneSound.BlockClick);

        Tile tile = tileDict[coord];
        if (tile.State == ETileState.Open)
        {
            OpenAroundTile(coord);
        }
        else
        {
            if (tileMode == ETileMode.Flag)
            {
                SetFlagTile(tile.Coords);
                return;
            }

            if (tile.State != ETileState.Lock)
                return;

            if (tile.IsMine == true)
            {
                if (firstTouch == false)
                {
                    //설치땐 무조건 빈타일에 나오게 한다
                    tile.IsMine = false;
                    tile.State = ETileState.Lock;

                    List<Tile> list = tileDict.Values.ToList();

                    while (true)
                    {
                        int random_index = UnityEngine.Random.Range(0, list.Count);
                        Tile newMineTile = list[random_index];

                        if (mineList.Contains(newMineTile.Coords) == false)
                        {
                            newMineTile.IsMine = true;
                            mineList.Add(newMineTile.Coords);
                            break;
                        }
                    }

                    mineList.Remove(coord);
                    CalcAroundMineCount();
                }
                else
                {
                    StopCoroutine("ShakeCoroutine");
                    StartCoroutine("ShakeCoroutine", 50.0f);

                    GameOver(coord);
                    return;
                }
            }

            tile.State = ETileState.Open;
            checkedCoordList.Add(tile.Coords);

            CheckArroundTiles(coord, false);
        }
    }

    void OpenAroundTile(Vector2 coord)
    {
        Tile tile = tileDict[coord];
        int flagCount = 0;

        for (int i = -1; i <= 1; ++i)
        {
            for (int j = -1; j <= 1; ++j)
            {
                if (i == 0 && j == 0)
                    continue;

                int x = (int)coord.x + i;
                int y = (int)coord.y + j;

                if (x < 0 || x >= max_col) continue;
                if (y < 0 || y >= max_row) continue;

                Vector2 around_cooord = new Vector2(x, y);
                if (tileDict.ContainsKey(around_cooord) == true)
                {
                    Tile around_t = tileDict[around_cooord];
                    if (around_t.State == ETileState.Flag)
                        flagCount += 1;
                }
            }
        }

        if (flagCount == tile.AroundMineCount)
        {
            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    if (i == 0 && j == 0)
                        continue;

                    int x = (int)coord.x + i;
                    int y = (int)coord.y + j;

                    if (x < 0 || x >= max_col) continue;
                    if (y < 0 || y >= max_row) continue;

                    Vector2 around_cooord = new Vector2(x, y);
                    if (tileDict.ContainsKey(around_cooord) == true)
                    {
                        Tile around_t = tileDict[around_cooord];
                        if (around_t.IsMine == true && around_t.State != ETileState.Flag)
                        {
                            StopCoroutine("ShakeCoroutine");
                            StartCoroutine("ShakeCoroutine", 50.0f);

                            GameOver(around_cooord);
                            return;
                        }
                        else if (around_t.State != ETileState.Flag)
                        {
                            around_t.State = ETileState.Open;

                            if (checkedCoordList.Contains(around_t.Coords) == false)
                                checkedCoordList.Add(around_t.Coords);

                            if (around_t.AroundMineCount == 0)
                                CheckArroundTiles(around_cooord, false);
                        }
                    }
                }
            }
        }
    }

    void CheckArroundTiles(Vector2 coord, bool checkOrigin)
    {
        if (tileDict.ContainsKey(coord) == false)
            return;

        Tile tile = tileDict[coord];
        if (checkOrigin)
        {
            if (checkedCoordList.Contains(coord) == false)
                checkedCoordList.Add(coord);

            if (tile.State != ETileState.Lock)
                return;

            if (tile.IsMine == true)
                return;

            tile.State = ETileState.Open;
        }

        if (tile.AroundMineCount > 0)
            return;

        for (int i = -1; i <= 1; ++i)
        {
            for (int j = -1; j <= 1; ++j)
            {
                if (i == 0 && j == 0)
                    continue;

                int x = (int)coord.x + i;
                int y = (int)coord.y + j;

                if (x < 0 || x >= max_col) continue;
                if (y < 0 || y >= max_row) continue;

                Vector2 around_cooord = new Vector2(x, y);

                if (checkedCoordList.Contains(around_cooord))
                {
                    continue;
                }

                CheckArroundTiles(around_cooord, true);
            }
        }
    }

    void SetFlagTile(Vector2 coord)
    {
        if (tileDict.ContainsKey(coord) == false)
            return;

        Tile tile = tileDict[coord];
        if (tile.State == ETileState.Lock)
        {
            tile.State = ETileState.Flag;
            CreateFlagEffect(coord);
        }
        else if (tile.State == ETileState.Flag)
        {
            tile.State = ETileState.Question;
            GameSceneSound.Instance.PlaySound(EGameSceneSound.BlockClick);
        }
        else if (tile.State == ETileState.Question)
        {
            tile.State = ETileState.Lock;
            GameSceneSound.Instance.PlaySound(EGameSceneSound.BlockClick);
        }

        UpdateMineCountUI();
    }

    //undo chance 가 리워드 광고로 처리될 때 이 함수의 지뢰 체크를 진행한 뒤 gameOverClickedCoord에 지뢰 코드값을 넣게함
    void GameOver(Vector2 clickedCoord)
    {
        Tile clickedTile = tileDict[clickedCoord];
        clickedTile.State = ETileState.GameOverMine;

        if (tileMode != ETileMode.UndoChance)
        {
            gameOverClickedCoord = clickedCoord;

            GameSceneSound.Instance.PlaySound(EGameSceneSound.Explosion);

            foreach (var tilePair in tileDict)
            {
                Tile t = tilePair.Value;

                if (t == clickedTile) continue;//터진 지뢰는 스킵
                if (t.State == ETileState.Flag && t.IsMine == false)
                {
                    //오픈지뢰가 아닌 곳에 flag가 설치되어 있으면, 지뢰가 아니었다는 아이콘으로 변경
                    t.State = ETileState.NotMine;
                }
            }

            tileMode = ETileMode.UndoChance;
            
            TweenScale flagModeIconSpriteTweener = flagModeIconSprite.GetComponent<TweenScale>();
            flagModeIconSpriteTweener.enabled = false;
            flagModeIconSprite.transform.localScale = Vector3.one;
        }
        else
        {
            float animationDelay = 0.0f;

            tileMode = ETileMode.GameOver;

            //게임 오버시 터진 지뢰와 다른 모든 지뢰들을 조건에 맞게 모두 연다
            foreach (var tilePair in tileDict)
            {
                Tile t = tilePair.Value;

                if (t == clickedTile) continue;//터진 지뢰는 스킵

                if (t.IsMine == true && t.State != ETileState.Flag)
                {
                    //오픈지뢰가 아닌 곳에 지뢰가 있으면 오픈지뢰로 변경
                    t.State = ETileState.Mine;
                }
                else if (t.State == ETileState.Flag && t.IsMine == false)
                {
                    //오픈지뢰가 아닌 곳에 flag가 설치되어 있으면, 지뢰가 아니었다는 아이콘으로 변경
                    t.State = ETileState.NotMine;
                }
            }

            CreateMeshTile();
            CreateMinimapMeshTile();

            animationDelay = 0;

            StopCoroutine("MoveScrollNZoomOutCoroutine");
            StartCoroutine("MoveScrollNZoomOutCoroutine", animationDelay);
        }
    }

    void CheckGameSuccess()
    {
        int openCount = 0;
        int count = tileDict.Count;
        int flagCount = 0;

        foreach (var t in tileDict)
        {
            if (t.Value.State == ETileState.Open)
            {
                openCount += 1;
            }
            else if (t.Value.State == ETileState.Flag)
            {
                flagCount++;
            }
        }
        if (openCount == count - mine_count)
        {
            GameSuccess();
        }
    }

    void GameSuccess()
    {
        tileMode = ETileMode.GameOver;
        isSuccess = true;

        ClearNationData clearData = SceneSingleton<UserDataManager>.Instance.GetClearNationData(nationInfoData.Name);
        if (clearData == null || clearData.time > timer)
        {
            if (SceneSingleton<UserDataManager>.Instance.GetClearNationData(nationInfoData.Name) == null)
                SceneSingleton<UserDataManager>.Instance.EventStage++;

            int grade = rawMapData.CalcWinGrade((int)timer);
            SceneSingleton<UserDataManager>.Instance.SetClearNationData(nationInfoData, timer, grade);

        }

        foreach (var t in tileDict)
        {
            if (t.Value.IsMine == true)
                t.Value.State = ETileState.Flag;
        }

        if (nationInfoData.MapType != 0)//월드맵이 아닌 맵은 바로 넘어가게함.
        {
            TimeSpan t = new TimeSpan(DateTime.Now.Ticks);
            double ms = t.TotalMilliseconds;

            SceneSingleton<UserDataManager>.Instance.LastEventTime = ms / 1000.0;
            int tempEventState = SceneSingleton<UserDataManager>.Instance.EventStage;
            tempEventState++;

            if (nationInfoData == null)
            {
                SceneSingleton<UserDataManager>.Instance.LastEventTime = -1;
            }

            SceneSingleton<EventTrackingManager>.Instance.Event_Game_Success(nationInfoData.Name);

            flagButtonObject.SetActive(false);

            StopCoroutine("MoveScrollNZoomOutWithNoCreateMeshTileCoroutine");
            StartCoroutine("MoveScrollNZoomOutWithNoCreateMeshTileCoroutine", 0.0f);
        }
        else
        {
            ShowSuccessPopup();

            bool isFirstClear = false;
            
            ClearNationData savedClearData = SceneSingleton<UserDataManager>.Instance.GetClearNationData(nationInfoData);
            if(savedClearData == null || savedClearData.time > timer)
            {
                int grade = rawMapData.CalcWinGrade((int)timer);
                SceneSingleton<UserDataManager>.Instance.SetClearNationData(nationInfoData, timer, grade);
                if (savedClearData == null)
                {
                    SceneSingleton<GameManager>.Instance.AddClearNation(nationInfoData.Name);
                }
                isFirstClear = true;
            }

            SceneSingleton<EventTrackingManager>.Instance.Event_Game_Success(nationInfoData.Name);
        }
    }

    void UpdateMineCountUI()
    {
        int remainMineCount = mine_count;
        int flagCount = 0;
        foreach (var t in tileDict)
        {
            if (t.Value.State == ETileState.Flag)
            {
                flagCount++;
            }
        }
        remainMineCount -= flagCount;

        mineCountLabel.text = remainMineCount.ToString();
    }

    void CreateFlagEffect(Vector2 coords)
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.Flag);

        GameObject effectObject = GameObjectPool.Instantiate(flagEffectPrefabSample.gameObject);
        effectObject.transform.parent = effectPanel.transform;
        effectObject.transform.localScale = Vector3.one;
        effectObject.transform.localPosition = ConvertCoordsToPoint(coords);
        effectObject.SetActive(true);
    }

    void CreateUndoPositionEffect(Vector2 coords)
    {
        GameObject effectObject = GameObjectPool.Instantiate(undoPositionEffectPrefabSample.gameObject);
        effectObject.transform.parent = effectPanel.transform;
        effectObject.transform.localScale = Vector3.one;
        effectObject.transform.localPosition = ConvertCoordsToPoint(coords);
        effectObject.SetActive(true);

        if (undoPositionEffectList.Contains(effectObject) == false)
            undoPositionEffectList.Add(effectObject);
    }

    void ClearUndoPositionEffect()
    {
        foreach (var obj in undoPositionEffectList)
        {
            GameObjectPool.Destroy(obj);
        }

        undoPositionEffectList.Clear();
    }

    IEnumerator SetFlagTileCoroutine()
    {
        float accumTime = 0;

        Tile selectedTile = null;
        while (true)
        {
            if (dStatus != EDragStatus.Touched)
                yield break;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                Vector2 coords = ConvertPointToCoords(hit.point);
                if (tileDict.ContainsKey(coords))
                {
                    Tile t = tileDict[coords];
                    if (t != null)
                    {
                        if (selectedTile == null)
                            selectedTile = t;
                        else if (t != selectedTile)
                            yield break;

                        if (Input.GetMouseButton(0))
                        {
                            accumTime += Time.deltaTime;

                            if (accumTime > 0.25f)
                            {
                                dStatus = EDragStatus.LongTouched;
                                break;
                            }

                            yield return null;
                            continue;
                        }
                        else
                        {
                            yield break;
                        }
                    }
                }
            }

            yield return null;
        }

        if (selectedTile != null)
        {
            SetFlagTile(selectedTile.Coords);
            RecordPrevTileState();
            ClearUndoPositionEffect();
            CreateMeshTile();
            CreateMinimapMeshTile();
            CheckGameSuccess();
        }

        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
            else
            {
                dStatus = EDragStatus.TouchEnded;
                break;
            }
        }
    }

    IEnumerator TimerCoroutine()
    {
        timer = 0.0f;
        timerLabel.text = "00:00:000";
        int ms = 0;
        int s = 0;
        int m = 0;

        while (tileMode != ETileMode.GameOver)
        {
            if (game_paused == true || tileMode == ETileMode.UndoChance)
            {
                yield return null;
            }
            else
            {
                timer += Time.deltaTime;

                ms = (int)(timer % 1.0 * 1000.0);
                s = (int)timer % 60;
                m = (int)timer / 60;

                timerLabel.text = string.Format("{0:D2}:{1:D2}:{2:D3}", m, s, ms);
                yield return null;
            }
        }

        ms = (int)(timer % 1.0 * 1000.0);
        s = (int)timer % 60;
        m = (int)timer / 60;

        timerLabel.text = string.Format("{0:D2}:{1:D2}:{2:D3}", m, s, ms);
    }

    IEnumerator MoveScrollNZoomInCoroutine(object obj)
    {
        Vector3 targetPosition = (Vector3)obj;

        float accumTime = 0.0f;
        float animationTime = 0.5f;

        cameraEffectController.ZoomOutTarget(1.0f, animationTime);

        Vector3 moveTotalAmount = Vector3.zero - targetPosition;
        float content_width = tileWidth * rawMapData.cols;
        float content_height = tileHeight * rawMapData.rows;

        //상단과 우측의 UI 오프셋
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)//landscape
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }

        //가상의 게임 보드 바운더리(왼쪽 + 하단 -/ 오른쪽 + 상단 +)
        Vector3 leftBottom = new Vector3(-content_width / 2.0f, -content_height / 2.0f, 0);
        Vector3 rightTop = new Vector3(content_width / 2.0f, content_height / 2.0f, 0);
        //스크롤바 바운더리(왼쪽 + 하단 -/ 오른쪽 + 상단 +)
        Vector3 boundaryLeftBottom = new Vector3(-cameraEffectController.width / 2, -cameraEffectController.height / 2, 0);
        Vector3 boundaryRightTop = new Vector3(cameraEffectController.width / 2 - rightUIWidth, cameraEffectController.height / 2 - topUIHeight, 0);

        //구현상 moveTotalAmount가 마이너스 오프셋으로 움직이는게 명확하지않고 플러스 오프셋으로 결과적으로 움직여서 그에 맞게 계산해야함.

        leftBottom += moveTotalAmount;
        rightTop += moveTotalAmount;

        Vector3 offsetLB = leftBottom - boundaryLeftBottom;//-가 나옴(x,y)
        Vector3 offsetRT = rightTop - boundaryRightTop;//+가 나옴(x,y)

        if (leftBottom.x > boundaryLeftBottom.x)
        {
            moveTotalAmount.x -= offsetLB.x;
        }
        if (leftBottom.y > boundaryLeftBottom.y)
        {
            moveTotalAmount.y -= offsetLB.y;
        }
        if (rightTop.x < boundaryRightTop.x)
        {
            moveTotalAmount.x -= offsetRT.x;
        }
        if (rightTop.y < boundaryRightTop.y)
        {
            moveTotalAmount.y -= offsetRT.y;
        }

        while (accumTime < animationTime)
        {
            accumTime += Time.deltaTime;

            Vector3 moveAmount = Vector3.LerpUnclamped(scrollviewPanel.transform.localPosition, moveTotalAmount,
                                                                   TransformData.linearCurve.Evaluate(accumTime / animationTime));

            scrollviewPanel.transform.localPosition = moveAmount;

            yield return null;
        }

        CreateMeshTile();
        yield return null;
    }
    IEnumerator MoveScrollNZoomOutCoroutine(object obj)
    {
        float animationDelay = (float)obj;

        yield return new WaitForSeconds(animationDelay);


        float accumTime = 0.0f;
        float animationTime = 0.5f;

        int width = tileWidth * rawMapData.cols + contents_offset_width;
        int height = tileHeight * rawMapData.rows + contents_offset_height;
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        int screenWidth = (int)cameraEffectController.width - rightUIWidth;
        int screenHeight = (int)cameraEffectController.height - topUIHeight;
        float minOrthographicSizeWidth = (float)width / screenWidth;
        minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
        float minOrthographicSizeHeight = (float)height / screenHeight;
        minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
        float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

        cameraEffectController.ZoomOutTarget(minOrthographicSize, animationTime);

        Vector3 moveTotalAmount = new Vector3(-(rightUIWidth / 2) * minOrthographicSize, -(topUIHeight / 2) * minOrthographicSize, 0);

        while (accumTime < animationTime)
        {
            accumTime += Time.deltaTime;

            Vector3 moveAmount = Vector3.LerpUnclamped(scrollviewPanel.transform.localPosition, moveTotalAmount,
                                                                   TransformData.linearCurve.Evaluate(accumTime / animationTime));

            scrollviewPanel.transform.localPosition = moveAmount;

            yield return null;
        }

        CreateMeshTile();
        yield return null;
    }

    IEnumerator MoveScrollNZoomOutWithNoCreateMeshTileCoroutine(object obj)
    {
        float animationDelay = (float)obj;
        isPlayingAni = true;

        yield return new WaitForSeconds(animationDelay);

        float accumTime = 0.0f;
        float animationTime = 0.5f;

        int width = tileWidth * rawMapData.cols + contents_offset_width;
        int height = tileHeight * rawMapData.rows + contents_offset_height;
        int topUIHeight = 0;
        int rightUIWidth = 0;
        if (Screen.width > Screen.height)
        {
            rightUIWidth = 0;
            topUIHeight = 50;
        }
        else
        {
            topUIHeight = 150;
        }
        int screenWidth = (int)cameraEffectController.width - rightUIWidth;
        int screenHeight = (int)cameraEffectController.height - topUIHeight;
        float minOrthographicSizeWidth = (float)width / screenWidth;
        minOrthographicSizeWidth = Mathf.Max(minOrthographicSizeWidth, 1.0f);
        float minOrthographicSizeHeight = (float)height / screenHeight;
        minOrthographicSizeHeight = Mathf.Max(minOrthographicSizeHeight, 1.0f);
        float minOrthographicSize = Mathf.Max(minOrthographicSizeWidth, minOrthographicSizeHeight);

        cameraEffectController.ZoomOutTarget(minOrthographicSize, animationTime);

        Vector3 moveTotalAmount = new Vector3(-(rightUIWidth / 2) * minOrthographicSize, -(topUIHeight / 2) * minOrthographicSize, 0);

        while (accumTime < animationTime)
        {
            accumTime += Time.deltaTime;

            Vector3 moveAmount = Vector3.LerpUnclamped(scrollviewPanel.transform.localPosition, moveTotalAmount,
                                                                   TransformData.linearCurve.Evaluate(accumTime / animationTime));

            scrollviewPanel.transform.localPosition = moveAmount;

            yield return null;
        }
        GameSceneSound.Instance.PlaySound(EGameSceneSound.TaDa);
        StartCoroutine("CreateMeshTileWithAnimationAndColor");
        yield return null;
    }

    IEnumerator ShakeCoroutine(object obj)
    {
        TransformBehaviour tb = TransformBehaviour.GetTransformBehaviour(scrollviewPanel.gameObject);

        Vector3 orgPosition = scrollviewPanel.gameObject.transform.localPosition;

        float distance = (float)obj;
        while (distance > 0)
        {
            Vector3 dir = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0);

            dir.Normalize();
            dir *= distance;

            tb.PlayAnimation<Vector3>(tb.moveLocalFunc, new TransformData<Vector3>(orgPosition, orgPosition + dir, 0.1f, TransformMethod.Bounce));

            distance -= 10f;

            if (OptionManager.Instance.Vibrate == true)
            {
                UnityEngine.Handheld.Vibrate();
            }

            yield return new WaitForSeconds(0.1f);
        }

        scrollviewPanel.gameObject.transform.localPosition = orgPosition;

        yield return null;
    }

    public void OnDragStarted()
    {
        Debug.Log("OnDragStarted");
        dStatus = EDragStatus.Scroll;
    }

    public void OnDragFinished()
    {
        dStatus = EDragStatus.Stopped;
    }

    public RawMapData LoadRawMapData(string fileName)
    {
        TextAsset textasset = Resources.Load<TextAsset>("Json/" + fileName);
        return Newtonsoft.Json.JsonConvert.DeserializeObject<RawMapData>(textasset.text);
    }

    public void UpdateGameMode()
    {
        ClearUndoPositionEffect();

        if (SceneSingleton<GameManager>.Instance.isGameMode)
        {
            gameBgPanel.alpha = 1;
        }
        else
        {
            gameBgPanel.alpha = 0;
        }
    }

    public void ShowNoAdsAlertPopup(string position)
    {
        GameObject popupObject = NGUITools.AddChild(popupParent, noAdPopupPrefabSample.gameObject);
        if (popupObject != null)
        {
            NoAdPopup popup = popupObject.GetComponent<NoAdPopup>();
            if (popup != null)
            {
            }
        }
    }

    public void ShowFailPopup()
    {
        GameObject popupObject = NGUITools.AddChild(popupParent, failPopupPrefabSample.gameObject);
        if (popupObject != null)
        {
            FailPopup popup = popupObject.GetComponent<FailPopup>();
            if (popup != null)
            {
                popup.f_nationInfoData = nationInfoData;
            }
        }
    }

    public void ShowSuccessPopup()
    {
        GameObject popupObject = NGUITools.AddChild(popupParent, successPopupPrefabSample.gameObject);
        if (popupObject != null)
        {
            SuccessPopup popup = popupObject.GetComponent<SuccessPopup>();
            if (popup != null)
            {
                popup.SetData(nationInfoData, rawMapData, timer);
            }
        }
    }

    IEnumerator DelayOnSuccessPopup()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        ShowSuccessPopup();
    }

    //공유 버튼 클릭
    public void OnShareButtonClicked(GameObject callerPopupObject)
    {
        if(flagButtonObject.activeInHierarchy == true)
        {
            flagButtonObject.SetActive(false);
        }

        if(callerPopupObject != null)
        {
            callerPopupObject.SetActive(false);
            this.callerPopupObject = callerPopupObject;
        }

        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        GameObject popupObject = NGUITools.AddChild(popupParent, sharePopupPrefabSample.gameObject);
        
        if (popupObject != null)
        {
            InGameSharePopup popup = popupObject.GetComponent<InGameSharePopup>();
            if(popup != null)
            {

            }
        }
       
        
        tileMode = ETileMode.ScreenShotMode;
        optionButtonObject.SetActive(false);
        flagButtonObject.SetActive(false);
    }
    
    public void OnMakeScreenShotCompleteButtonClicked()
    {
        tileMode = ETileMode.ShareMode;
    }

    public void OnShareCompleteButtonClicked()
    {
        tileMode = ETileMode.GameOver;
        optionButtonObject.SetActive(true);
        if(callerPopupObject != null)
        {
            callerPopupObject.SetActive(true);
        }
    }

    private void On_AdsManager_Ads_WatchFinished(Notification notification)
    {
        EAdsResult result = (EAdsResult)notification.userInfo["result"];
        string zoneId = (string)notification.userInfo["zoneId"];
        Dictionary<string, int> watchCountDict = (Dictionary<string, int>)notification.userInfo["watchCountDict"];

        if (result == EAdsResult.Finished && zoneId.Equals("RewardVideo"))
        {
            showRewardAdCount += 1;
            OnExcuteUndo();  
        }
        else if (zoneId.Equals("RetryVideo"))
        {
            AdsManager.Instance.interstialAdShowCount = 0;
        }
    }

    private void On_AdsManager_Ads_RequestFinished(Notification notification)
    {
        EAdsReadyState state = (EAdsReadyState)notification.userInfo["state"];
        string zoneId = (string)notification.userInfo["zoneId"];

        SceneSingleton<LoadingUIPannel>.Instance.Hide();

        if (zoneId.Equals("RewardVideo"))
        {
            if (state == EAdsReadyState.NotReady)
            {
                ShowNoAdsAlertPopup("RewardVideo");
            }
            else if (state == EAdsReadyState.Ready)
            {
                if (AdsManager.Instance.IsReady("RewardVideo"))
                {
                    AdsManager.Instance.ShowAds("RewardVideo");
                }
                else
                {
                    ShowNoAdsAlertPopup("RewardVideo");
                }
            }
        }

        SceneSingleton<NotificationCenter>.Instance.RemoveObserver(On_AdsManager_Ads_RequestFinished);
    }

    private void On_AdsManager_Ads_Watch_BuyMap_Finished(Notification notification)
    {
        EAdsResult result = (EAdsResult)notification.userInfo["result"];
        string zoneId = (string)notification.userInfo["zoneId"];
        Dictionary<string, int> watchCountDict = (Dictionary<string, int>)notification.userInfo["watchCountDict"];

        if (result == EAdsResult.Finished)
        {
            if (zoneId.Equals("BuyMap"))
            {
                showBuyMapAdCount += 1;
                OnBuyMap();
            }
        }
        else
        {
            if (zoneId.Equals("BuyMap"))
            {
                AdsManager.Instance.interstialAdShowCount = 0;
            }
        }
    }

    private void On_AdsManager_Ads_BuyMap_RequestFinished(Notification notification)
    {
        EAdsReadyState state = (EAdsReadyState)notification.userInfo["state"];
        string zoneId = (string)notification.userInfo["zoneId"];

        SceneSingleton<LoadingUIPannel>.Instance.Hide();

        if (zoneId.Equals("BuyMap"))
        {
            if (state == EAdsReadyState.NotReady)
            {
                ShowNoAdsAlertPopup("BuyMap");
            }
            else if (state == EAdsReadyState.Ready)
            {
                if (AdsManager.Instance.IsReady("BuyMap"))
                {
                    AdsManager.Instance.ShowAds("BuyMap");
                }
                else
                {
                    ShowNoAdsAlertPopup("BuyMap");
                }
            }
        }

        SceneSingleton<NotificationCenter>.Instance.RemoveObserver(On_AdsManager_Ads_BuyMap_RequestFinished);
    }

    public void CreateMeshTileExternal(CustomMeshTile exMesh, NationInfoData nationinfo, int index = -1, bool doubleSize = false, bool isColor = false)
    {
        //메인 씬의 지구본 모형을 그리기 위한 타일들을 CreateMeshTile 로직을 기반으로 그림
        if (exMesh != null)
        {
            cMeshEvent = exMesh;
            RawMapData exRawMapData;

            exRawMapData = LoadRawMapData(nationinfo.Name);

            exMesh.Clear();

            exMesh.RenderQueue = 4000;

            exMesh.width = 15;
            exMesh.height = 15;
            exMesh.maxCols = exRawMapData.cols + 2;
            exMesh.maxRows = exRawMapData.rows + 2;
            int max_col_row = exRawMapData.cols;
            if (max_col_row < exRawMapData.rows)
                max_col_row = exRawMapData.rows;
            if (max_col_row > 27)
            {
                exMesh.width = 7;
                exMesh.height = 7;
            }
            else if (max_col_row > 18)
            {
                exMesh.width = 10;
                exMesh.height = 10;
            }

            if (doubleSize == true)
            {
                exMesh.width = exMesh.width *2f;
                exMesh.height = exMesh.height * 2f;
            }

            if (tileDict == null)
                tileDict = new Dictionary<Vector2, Tile>();

            tileDict.Clear();

            max_col = exRawMapData.cols;
            max_row = exRawMapData.rows;

            float x = max_col / 2 * tileWidth * -1;
            float y = max_row / 2 * tileHeight * -1;

            string tileData = exRawMapData.rawTileData;

            int count = 0;
            for (int row = max_row - 1; row >= 0; row--)
            {
                for (int col = 0; col < max_col; col++)
                {
                    Vector2 coords = new Vector2(col, row);

                    if (tileDict.ContainsKey(coords))
                    {
                        count++;
                        continue;
                    }

                    if (count < tileData.Length)
                    {
                        if (tileData[count].Equals('x'))
                        {
                            count++;
                            continue;
                        }

                        if (tileData[count].Equals('o') || tileData[count].Equals('m'))
                        {
                            Tile t = new Tile();
                            t.Coords = coords;
                            tileDict.Add(coords, t);
                        }

                        count++;
                    }
                }
            }

            Dictionary<Tile, Color> currentTileColor_ex = new Dictionary<Tile, Color>();
            
            currentTileColor_ex = GetColorDataEx(exRawMapData);
            
            
            //Gray Color Tile 그리기
            for (int col = -1; col <= max_col; ++col)
            {
                for (int row = -1; row <= max_row; ++row)
                {
                    Vector2 coords = new Vector2(col, row);
                    if (tileDict.ContainsKey(coords))
                    {
                        Tile t = tileDict[coords];

                        //주의! AddBackgroundMesh()는 raw_data와는 + x 만큼 이동!

                        string tileSpriteName = "block_lock_white_16";
                        Color color = Color.white;

                        if(SceneSingleton<UserDataManager>.Instance.GetClearNationData(nationinfo) == null)
                        {
                            currentTileColor_ex.TryGetValue(t, out color);
                            float gray = color.grayscale;
                            color = new Color(gray, gray, gray, 1.0f);
                            if (nationinfo.MapType == 2 && false == SceneSingleton<UserDataManager>.Instance.IsLoginDate(nationinfo.DateStr))
                            {
                                color = Color.grey * 1.5f;
                            }
                            if (isColor == true)
                            {
                                currentTileColor_ex.TryGetValue(t, out color);
                            }
                        }
                        else
                        {
                            currentTileColor_ex.TryGetValue(t, out color);
                        }
                        exMesh.AddBackgroundMesh(t.Coords.x + 1, t.Coords.y + 1, tileSpriteName, color);
                    }
                    else
                    {
                        string tileNameString = GetNeighborTileIndexString(coords);
                        if (string.IsNullOrEmpty(tileNameString))
                        {
                            continue;
                        }
                        else
                        {
                            string spriteName = string.Format("grid_{0}", combineDict[tileNameString]);
                            exMesh.AddBackgroundMesh(col + 1, row + 1, spriteName, Color.gray);
                        }
                    }

                }
            }
            exMesh.DrawMesh();
        }
    }

    void ProcessScreenshot()
    {
        lastScreenShotFileName = SceneSingleton<NativeShareManager>.Instance.MakeScreenshot();
    }

    public void OnSoicalShareButtonClicked()
    {
        Debug.Log("OnSoicalShareButtonClicked->" + lastScreenShotFileName);
        string tagString = Localization.Get("share_tag", true);
        if (string.IsNullOrEmpty(tagString))
        {
            tagString = "#PixelMines";
        }

        string shareMessage = string.Format("{0}", tagString);
        SceneSingleton<NativeShareManager>.Instance.ShareScreenshotShare(lastScreenShotFileName, shareMessage);

        string eventName = SceneSingleton<GameManager>.Instance.GetEventNationName(SceneSingleton<UserDataManager>.Instance.EventStage - 1);
    }
}
