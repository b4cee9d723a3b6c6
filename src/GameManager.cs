/// <summary>
/// __________________
/// [GameManager]-manage many tasks and other variables in this scene;
/// __________________
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the scene's task list, sets up each task from its category at Start, and then polls or
/// receives progress for each one, reporting to GameTask and GameUI_TaskBoard.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager _gameManager;

	/// <summary>
	/// Returns the instance set by the latest Awake, or null before any GameManager has woken.
	/// </summary>
	public static GameManager Instance()
	{
		return _gameManager;
	}
	
	/// <summary>
	/// Every entry must be a TaskData, since both TaskInit and TaskProcessing cast each entry to
	/// that type.
	/// </summary>
	System.Collections.ArrayList taskList = null; // a List of the task datas;
	
	public System.Collections.ArrayList TaskList
	{
		get{ return taskList; }
		set{ taskList = value; }
	}
	
	private PrestigeData _levelPrestigeData;
	
	public PrestigeData LevelPrestigeData// a prestige data;
	{
		get{ return _levelPrestigeData; }
		set{ _levelPrestigeData = value; }
	}

	private float moveDistance = 0f;

	public float MoveDistance
	{
		get{ return moveDistance; }
		set{ moveDistance = value; }
	}
	
	private float amountDigging = 0f;
	
	public float AmountDigging
	{
		get{ return amountDigging; }
		set{ amountDigging = value; }
	}
	
	void Awake()
	{
		_gameManager = this;
		
		MoveDistance = 0f;
		AmountDigging = 0f;
		// The list is fetched in Awake so it is ready for TaskInit in Start.
		TaskList = MonoSingleton<GameTask>.instance.GetTask();
		
		// A single PrestigeData is reused and changed in place for every prestige update. Fields
		// that one call does not set keep the value from an earlier call.
		LevelPrestigeData = new PrestigeData();
	}
	
	// 不定方向行驶距离 和 总距离 ===============================================
	float allDistance = 0f;
	public void ChangeDistance( float distance )
	{
		// allDistance keeps the running total, but the prestige record only gets this call's
		// distance.
		allDistance += distance;
		LevelPrestigeData.m_distance = distance;
		LevelPrestigeData.m_category = PrestigeCategory.MoveDistance;
		MonoSingleton<GamePrestige>.instance.UpdateData( LevelPrestigeData );
	}
	
	// 挖挖挖 -- 挖多少土 =====================================================
	public void ChangeWatuHowMuch( float howMuch )
	{
		// Gets the per-call amount, already divided by 1000 in DigSoil, and not the running total.
		LevelPrestigeData.m_amount = howMuch;
		LevelPrestigeData.m_category = PrestigeCategory.WaTuHowMuch;
		MonoSingleton<GamePrestige>.instance.UpdateData( LevelPrestigeData );
	}

	// 今天的重点 ！ 移动到指定点 ==== 挖挖挖 ==== 填填填 --------------------------
	public bool IsMoveToPoint = true;

	/// <summary>
	/// True unless a move-to-point task has been armed and not yet reached.
	/// </summary>
	public bool GetIsMoveToPoint
	{
		get
		{
			return IsMoveToPoint;		
		}
	}

	// Use this for initialization
	void Start () {
		// Each task is set up once. When two tasks share a category, the later one overwrites the
		// earlier one's fields, except WaKeng, which is keyed by task number.
		TaskInit( TaskList );
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs in LateUpdate, so polling sees the counters that the detectors changed in this
		// frame's Update.
		TaskProcessing();
	}
	
	// 总控师 ===============================
	void TaskProcessing()
	{
		for( int i=0; i<TaskList.Count; ++i )
		{
			TaskProcessingSample( (TaskData)TaskList[i] );
		}
	}
	
	void TaskInit( System.Collections.ArrayList taskDatas )
	{
		foreach( TaskData sample in taskDatas )
		{
			InitSampleTask( sample );
		}
	}
	
	void InitSampleTask( TaskData taskData )
	{
		// None, WaSuiDao, FillCar and FillCarWithBox set nothing up here. FillCar and
		// FillCarWithBox get their task number passed in on each progress call.
		switch( taskData.m_category )
		{
		case TaskCategory.None:


			break;
		case TaskCategory.MoveToSpecifyPoint:


			InitMoveToSpecifyPoint( taskData.m_num );
			break;
		case TaskCategory.SpecifyPointWaTu:

			InitSpecifyPointWaTu( taskData.m_num );
			break;
		case TaskCategory.WaTuHowMuch:


			InitWatuHowMuch( taskData.m_num, taskData.m_amount );

			break;
		case TaskCategory.PutTuToPoint:

			InitPutTuToPoint( taskData.m_num, taskData.m_amount );

			break;
		case TaskCategory.WaTuAndFangTu:

			InitWaTuAddFangTu( taskData.m_num, taskData.m_amount );
			break;
		case TaskCategory.WaKeng:
			InitWaKengTask(taskData.m_num, taskData.m_depth);
			break;
		case TaskCategory.PutBall:

			InitPutBallTask(taskData.m_num);			
			break;
		case TaskCategory.WaShuiGouHowDepth:

			InitSpecifyRouteWaShuiGou(taskData.m_num);			
			break;
		case TaskCategory.PutTwoCarsToShuiGou:

			InitPutTwoCarsToShuiGou(taskData.m_num);			
			break;
		case TaskCategory.WaPingTuqiu:

			InitWaPingTuqiu(taskData.m_num);
			break;
		case TaskCategory.WaSuiDao:


			break;
		case TaskCategory.ChaiFangZi:

			InitChaiFangZi(taskData.m_num);			
			break;
		case TaskCategory.FillCar:


			break;
		case TaskCategory.GetALLObjectsInPool:

			InitGetAllObjectInPool(taskData.m_num);
			break;
		case TaskCategory.FillCarWithBox:


			break;
		default:
			break;
		}
	}
	
	void TaskProcessingSample( TaskData taskData )
	{
		// Six categories are polled each frame. The rest advance only when other objects call
		// their public Update methods or the trigger callbacks.
		switch( taskData.m_category )
		{
		case TaskCategory.None:


			break;
		case TaskCategory.MoveToSpecifyPoint:


			break;
		case TaskCategory.SpecifyPointWaTu:


			break;
		case TaskCategory.WaTuHowMuch:

			UpdateWatuHowMuch();

			break;
		case TaskCategory.PutTuToPoint:

			break;
		case TaskCategory.WaTuAndFangTu:

			break;
		case TaskCategory.WaKeng:


			break;
		case TaskCategory.PutBall:


			break;
		case TaskCategory.WaShuiGouHowDepth:

			UpdateSpecifyRouteWaShuiGou();

			break;
		case TaskCategory.PutTwoCarsToShuiGou:

			UpdatePutTwoCarsToShuiGou();

			break;
		case TaskCategory.WaPingTuqiu:

			UpdateWaPingTuqiu();
			break;
		case TaskCategory.WaSuiDao:


			break;
		case TaskCategory.ChaiFangZi:

			UpdateChaiFangZi();

			break;
		case TaskCategory.FillCar:


			break;
		case TaskCategory.GetALLObjectsInPool:

			updateGetAllObjectInPool();
			break;
		case TaskCategory.FillCarWithBox:


			break;
		default:
			break;
		}
	}
	
	// ------------------------------------------------移动到指定目标点任务初始化
	int moveToSpecifyPointNum;
	void InitMoveToSpecifyPoint( int num )
	{
		// Clearing the flag arms the task; the next call to UpdateMoveToSpecifyPoint completes it
		// once.
		IsMoveToPoint = false;
		moveToSpecifyPointNum = num;
	}
	
	// 位置任务进度更新
	void UpdateMoveToSpecifyPoint()
	{
		// With no move task armed, the flag starts true, so entering the target does nothing here.
		if( !IsMoveToPoint )
		{
			IsMoveToPoint = true;
			MonoSingleton<GameTask>.instance.CompleteTask( moveToSpecifyPointNum );
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( moveToSpecifyPointNum, 1 );
		}
	}

	int SpecifyPointWaTuNum;
	/// <summary>
	/// Set by DigSoil and read by UpdateSpecifyPointWaTu.
	/// </summary>
	public bool isDigSoiled = false;
	bool SpecifyPointWaTuFinish;

	// ------------------------------------------------移动到指定点挖土
	void InitSpecifyPointWaTu( int num )
	{
		SpecifyPointWaTuNum = num;
		isDigSoiled = false;
		SpecifyPointWaTuFinish = false;
	}

	/// <summary>
	/// Completes once, on the first call after soil has been dug.
	/// </summary>
	public void UpdateSpecifyPointWaTu()
	{
		if( isDigSoiled && !SpecifyPointWaTuFinish )
		{
			MonoSingleton<GameTask>.instance.CompleteTask( SpecifyPointWaTuNum );
			SpecifyPointWaTuFinish = true;
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( SpecifyPointWaTuNum, 1 );
		}
	}

	// ------------------------------------------------挖土土 多少
	int watuHowMuchIndex;
	float watuHowMuchValue;
	bool watuHowMuchFinish;

	void InitWatuHowMuch( int index, float v )
	{
		watuHowMuchIndex = index;
		watuHowMuchValue = v;
		watuHowMuchFinish = false;

		// allWatu restarts at zero, so soil dug before this task is set up does not count toward
		// it.
		allWatu = 0f;
	}

	/// <summary>
	/// Sends progress on every frame until the target is reached.
	/// </summary>
	void UpdateWatuHowMuch()
	{
		if( !watuHowMuchFinish )
		{
			if( allWatu >= watuHowMuchValue )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( watuHowMuchIndex );
				watuHowMuchFinish = true;
			}

			// Progress ratio, for example 0.6 dug of a 2.0 target gives 0.3, held at 1 on the
			// finishing call; a zero target divides by zero.
			float amount = allWatu / watuHowMuchValue;
			if( amount > 1f ) amount = 1f;
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( watuHowMuchIndex, amount );
		}
	}

	// ------------------------------------------------挖土和方土
	int WaTuAddFangTuTaskIndex;
	float WaTuAddFangTuValue;
	bool WaTuAddFangTuFinish;

	void InitWaTuAddFangTu( int taskIndex, float v )
	{
		WaTuAddFangTuTaskIndex = taskIndex;
		WaTuAddFangTuValue = v;
		WaTuAddFangTuFinish = false;
	}

	public void UpdateWaTuAddFangTu( float value )
	{
		if( !WaTuAddFangTuFinish )
		{
			// The incoming value is in thousandths. For example, 1500 against a target of 1.2
			// gives 1.5, which completes the task with progress clamped to 1.
			if( (value/1000f) >= WaTuAddFangTuValue )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( WaTuAddFangTuTaskIndex );
				WaTuAddFangTuFinish = true;
			}

			float amount = (value/1000f) / WaTuAddFangTuValue;
			if( amount > 1f ) amount = 1f;
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( WaTuAddFangTuTaskIndex, amount );
		}
	}
	
	// ------------------------------------------------放土到指定点
	int putTuToPointIndex;
	float putTuToPointValue;
	bool putTuHowMuchFinish;
	
	void InitPutTuToPoint( int index, float v )
	{
		putTuToPointIndex = index;
		putTuToPointValue = v;
		putTuHowMuchFinish = false;
	}
	
	public void UpdatePutTuToPoint( float value )
	{
		if( !putTuHowMuchFinish )
		{
			// Same thousandths scale as UpdateWaTuAddFangTu. For example, 800 against a target of
			// 2.0 sends a progress of 0.4.
			if( (value/1000f) >= putTuToPointValue )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( putTuToPointIndex );
				putTuHowMuchFinish = true;
				MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( putTuToPointIndex, 1f );
			}
			
			float amount = (value/1000f) / putTuToPointValue;
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( putTuToPointIndex, amount );
		}
	}

	// ------------------------------------------------挖坑
	Dictionary<int, float> waKengDepths = new Dictionary<int, float>();

	void InitWaKengTask( int taskIndex, float depth )
	{
		// Kept in a dictionary so several pits can be tracked at once. Add throws if two WaKeng
		// tasks share a task number.
		waKengDepths.Add(taskIndex, depth);
	}
	
	public void UpdateWaKengTask( int taskIndex, float currentValue)
	{
		// Each pit completes once: its depth is dropped when reached, and a number without a
		// depth is passed over.
		if( waKengDepths.ContainsKey(taskIndex) )
		{
			if( currentValue >= waKengDepths[taskIndex] )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( taskIndex );
				waKengDepths.Remove(taskIndex);
				MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem(taskIndex, 1f);
			}
		}
	}
	
	// ------------------------------------------------放球
	int PutBallTaskIndex;
	bool PutBallIsFinish;

	void InitPutBallTask(int taskIndex)
	{
		PutBallTaskIndex = taskIndex;
		PutBallIsFinish = false;
	}

	/// <summary>
	/// Completes on the first call, whatever triggered it; later calls do nothing.
	/// </summary>
	public void UpdatePutBallTask()
	{
		if( !PutBallIsFinish )
		{
			MonoSingleton<GameTask>.instance.CompleteTask( PutBallTaskIndex );
			PutBallIsFinish = true;			
			MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem(PutBallTaskIndex, 1f);
		}
	}
	
	// ------------------------------------------------你指定的路线挖土
	int SpecifyRouteWaShuiGouTaskIndex;
	/// <summary>
	/// The route is checked once every chackTime seconds; the pool task keeps a timer of its own.
	/// </summary>
	float tempTime = 0f;
	/// <summary>
	/// Shared by the route task and the pool task, so both check every 2 seconds.
	/// </summary>
	float chackTime = 2f;
	bool isWaShuiGouFinished = false;

	void InitSpecifyRouteWaShuiGou( int taskIndex )
	{
		SpecifyRouteWaShuiGouTaskIndex = taskIndex;
		isWaShuiGouFinished = false;
	}
	
	public void UpdateSpecifyRouteWaShuiGou()
	{
		if( !isWaShuiGouFinished )
		{
			// The timer only runs while this task is unfinished.
			tempTime += Time.deltaTime;
			if( tempTime >= chackTime )
			{
				bool isTriggerTerrain = TerrainDetection.Instance().IsTriggedTerrain();
				
				Debug.Log("isTriggerTerrain = " + isTriggerTerrain );
				
				// Completes when the terrain detector no longer reports contact, meaning its
				// counter has passed 1.
				if( !isTriggerTerrain )
				{
					MonoSingleton<GameTask>.instance.CompleteTask( SpecifyRouteWaShuiGouTaskIndex );
					isWaShuiGouFinished = true;
					MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( SpecifyRouteWaShuiGouTaskIndex, 1f );
				}
				
				// Reset after every check, whether or not the task completed.
				tempTime = 0f;
			}
		}
	}

	// ------------------------------------------------把小车放在水沟里
	int PutTwoCarsToShuiGouTaskIndex;
	bool PutTwoCarsToShuiGouFinish;

	void InitPutTwoCarsToShuiGou( int taskIndex )
	{
		PutTwoCarsToShuiGouTaskIndex = taskIndex;
		PutTwoCarsToShuiGouFinish = false;
	}

	public void UpdatePutTwoCarsToShuiGou()
	{
		if( !PutTwoCarsToShuiGouFinish )
		{
			// Waits while no DetectionCars has woken yet.
			if( DetectionCars.Instance() )
			{
				if( DetectionCars.Instance().IsFinish() )
				{
					MonoSingleton<GameTask>.instance.CompleteTask( PutTwoCarsToShuiGouTaskIndex );
					PutTwoCarsToShuiGouFinish = true;	
					MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( PutTwoCarsToShuiGouTaskIndex, 1f );
				}
			}
		}
	}
	
	// ------------------------------------------------挖平土墙
	int WaPingTuqiuTaskIndex;
	bool IsWaPingTuqiuTask;
	
	public void InitWaPingTuqiu( int taskIndex )
	{
		WaPingTuqiuTaskIndex = taskIndex;
		IsWaPingTuqiuTask = false;
	}
	
	public void UpdateWaPingTuqiu()
	{
		if( !IsWaPingTuqiuTask )
		{
			// Unlike the route task, this check runs every frame, with no timer.
			bool isTriggerTerrain = TerrainDetection.Instance().IsTriggedTerrain();		
			if( !isTriggerTerrain )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( WaPingTuqiuTaskIndex );
				IsWaPingTuqiuTask = true;
				MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( WaPingTuqiuTaskIndex, 1f );
			}
		}
	}

	// ------------------------------------------------拆房子
	int chaiFangZiTaskIndex;
	bool chaiFangZiFinish;
	
	void InitChaiFangZi( int taskIndex )
	{
		chaiFangZiTaskIndex = taskIndex;
		chaiFangZiFinish = false;
	}

	void UpdateChaiFangZi()
	{
		if( !chaiFangZiFinish )
		{
			// Completes once the props detector reports no TaskProps contact.
			bool isTriggerProps =  PropsDetection.Instance().IsTriggedProps();
			if( !isTriggerProps )
			{
				MonoSingleton<GameTask>.instance.CompleteTask( chaiFangZiTaskIndex );
				chaiFangZiFinish = true;
				MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( chaiFangZiTaskIndex, 1f );
			}
		}
	}
	
	// ------------------------------------------------往车上搬土
	void InitFillCar( int taskIndex )
	{
	}

	public void updateFillCar( int taskIndex, float percent )
	{
		// Clamped to 0..1; for example, 1.3 becomes 1 and -0.2 becomes 0.
		if( percent > 1f ) percent = 1f;
		if( percent < 0f ) percent = 0f;

		MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( taskIndex, percent );
		// There is no finish flag, so every call at 1 calls CompleteTask again.
		if( percent >= 1f )
		{
			MonoSingleton<GameTask>.instance.CompleteTask( taskIndex );
		}
	}	

	// ------------------------------------------------提示你拿走所有东西
	int getAllObjectInpoolTaskIndex;
	bool isGetAllObjectInPoolFinish;
	float getAllObjectInPoolTempTime = 0f;

	void InitGetAllObjectInPool(int taskIndex)
	{
		getAllObjectInpoolTaskIndex = taskIndex;
		isGetAllObjectInPoolFinish = false;
	}

	public void updateGetAllObjectInPool()
	{
		if( !isGetAllObjectInPoolFinish )
		{
			getAllObjectInPoolTempTime += Time.deltaTime;
			if( getAllObjectInPoolTempTime >= chackTime )
			{
				// Checked every 2 seconds; completes when no water contact has kept the floating
				// counter up.
				bool isHaveFloatings = FloatingObjects.Instance.IsHaveFloatings();
				if( !isHaveFloatings )
				{
					MonoSingleton<GameTask>.instance.CompleteTask( getAllObjectInpoolTaskIndex );
					isGetAllObjectInPoolFinish = true;
					MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( getAllObjectInpoolTaskIndex, 1f );
				}
				
				getAllObjectInPoolTempTime = 0f;
			}
		}
	}
	
	// ------------------------------------------------往车上搬石子
	public void updateFillBoxInCar( int taskIndex,  float percent  )
	{
		// Same clamp and repeat rule as updateFillCar.
		if( percent > 1f ) percent = 1f;
		if( percent < 0f ) percent = 0f;
		
		MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem( taskIndex, percent );
		if( percent >= 1f )
		{
			MonoSingleton<GameTask>.instance.CompleteTask( taskIndex );
		}
	}	

	// --------------------========================================================================================
	//
	//                         目标点触发回调
	//
	//  -------------------------------------------------------------------------------------------
	public void TargetPositionOnTirggerEnter()
	{
		// Called by TargetPosition on entry, before it reads GetIsMoveToPoint.
		UpdateMoveToSpecifyPoint();
	}

	public void TargetPositionOnTirggerStay()
	{
	}

	public void TargetPositionOnTirggerExit()
	{
	}

	// 总挖土量
	float allWatu = 0f;
	
	public void DigSoil( float value )
	{
		// Marks soil as dug, so the next UpdateSpecifyPointWaTu call can complete that task.
		isDigSoiled = true;

		// Turned into thousandths, so 250 adds 0.25 to allWatu and to the prestige amount.
		value = value / 1000f;
		allWatu += value;
		ChangeWatuHowMuch( value );
	}
}
