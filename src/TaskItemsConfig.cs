/*
 * Supplies the task text for each player type and level from two fixed 3×16 grids of ArrayLists,
 * one Chinese and one English, built once by the constructor on first access to instance.
 * getTaskConfig chooses the grid from GameConfig.m_gameLanguage and returns the stored list
 * itself. A caller that adds to or removes from that list therefore changes what every later
 * caller sees. Rows 0 and 1 hold one description per level; row 2 is left as empty lists.
 */
using UnityEngine;
using System.Collections;

public class TaskItemsConfig {
	/// <summary>
	/// Created lazily by the instance getter. The constructor is public, so other instances can
	/// still be made, each with its own grids.
	/// </summary>
	private static TaskItemsConfig _insantce;
	//配置
	private ArrayList[,] m_taskConfigCN;
	private ArrayList[,] m_taskConfigEN;
	public TaskItemsConfig()
	{
		// Three player-type rows by 16 levels, the same 16 that GameScene.LoadLevel accepts per
		// player type.
		m_taskConfigCN = new ArrayList[3,16];
		m_taskConfigEN = new ArrayList[3,16];
		// Every cell gets an empty list first, so a cell without a description returns Count 0
		// rather than null.
		for(int i=0;i<3;i++)
		{
			for(int j=0;j<16;j++)
			{
				m_taskConfigCN[i,j]=new ArrayList();
				m_taskConfigEN[i,j]=new ArrayList();
			}
		}
		// Each Add puts exactly one string in a cell, and the EN block below fills the same cells,
		// so both languages return lists of the same size.
		m_taskConfigCN[0,0].Add("移动到指定位置。");
		m_taskConfigCN[0,1].Add("任意位置挖0.5方泥土。");
		m_taskConfigCN[0,2].Add("移动到指定位置。");
		m_taskConfigCN[0,3].Add("移动到指定位置。");
		m_taskConfigCN[0,4].Add("装载0.5方泥土到静止卡车上。");
		m_taskConfigCN[0,5].Add("将0.5方泥土，装载至卡车内。");
		m_taskConfigCN[0,6].Add("移动到指定位置。");
		m_taskConfigCN[0,7].Add("移动到指定位置。");
		m_taskConfigCN[0,8].Add("将两个水池挖通。");
		m_taskConfigCN[0,9].Add("移动到指定位置。");
		m_taskConfigCN[0,10].Add("移动到指定位置。");
		m_taskConfigCN[0,11].Add("移动到指定位置。");
		m_taskConfigCN[0,12].Add("将水池内的漂浮物，全部打捞起来。");
		m_taskConfigCN[0,13].Add("找出隐藏的水源。");
		m_taskConfigCN[0,14].Add("移动到指定位置。");
		m_taskConfigCN[0,15].Add("将女孩的帽子摘落，注意别伤到她。");

		m_taskConfigCN[1,0].Add("移动到指定位置。");
		m_taskConfigCN[1,1].Add("移动到指定位置。");
		m_taskConfigCN[1,2].Add("移动到指定位置。");
		m_taskConfigCN[1,3].Add("移动到指定位置。");
		m_taskConfigCN[1,4].Add("移动到指定位置。");
		m_taskConfigCN[1,5].Add("挖0.25方泥土，并堆放在指定位置。");
		m_taskConfigCN[1,6].Add("移动到指定位置。");
		m_taskConfigCN[1,7].Add("移动到指定位置。");
		m_taskConfigCN[1,8].Add("移动到指定位置。");
		m_taskConfigCN[1,9].Add("将水池内的漂浮物，全部打捞起来。");
		m_taskConfigCN[1,10].Add("移动到指定位置。");
		m_taskConfigCN[1,11].Add("移动到指定位置。");
		m_taskConfigCN[1,12].Add("找出隐藏的水源。");
		m_taskConfigCN[1,13].Add("移动到指定位置。");
		m_taskConfigCN[1,14].Add("移动到指定位置。");
		m_taskConfigCN[1,15].Add("移动到指定位置。");


		//英文关卡配置
		m_taskConfigEN[0,0].Add("Move to the designated location.");	
		m_taskConfigEN[0,1].Add("Excavate 0.5 cubic meters of clay.");		
		m_taskConfigEN[0,2].Add("Move to the designated location.");				
		m_taskConfigEN[0,3].Add("Move to the designated location.");					
		m_taskConfigEN[0,4].Add("Load the truck with 0.5 cubic meters of clay.");					
		m_taskConfigEN[0,5].Add("Load the truck with 0.5 cubic meters of clay.");					
		m_taskConfigEN[0,6].Add("Move to the designated location.");						
		m_taskConfigEN[0,7].Add("Move to the designated location.");					
		m_taskConfigEN[0,8].Add("Excavate a channel between the two pools.");				
		m_taskConfigEN[0,9].Add("Move to the designated location.");					
		m_taskConfigEN[0,10].Add("Move to the designated location.");				
		m_taskConfigEN[0,11].Add("Move to the designated location.");					
		m_taskConfigEN[0,12].Add("Get the floaters out of water.");				
		m_taskConfigEN[0,13].Add("Locate the hidden water source.");			
		m_taskConfigEN[0,14].Add("Move to the designated location.");					
		m_taskConfigEN[0,15].Add("Pick up the girl’s hat with out hurting her.");				

		m_taskConfigEN[1,0].Add("Move to the designated location.");	
		m_taskConfigEN[1,1].Add("Move to the designated location.");				
		m_taskConfigEN[1,2].Add("Move to the designated location.");					
		m_taskConfigEN[1,3].Add("Move to the designated location.");			
		m_taskConfigEN[1,4].Add("Move to the designated location.");					
		m_taskConfigEN[1,5].Add("Excavate 0.25 cubic meters of clay,and put to the designated location.");					
		m_taskConfigEN[1,6].Add("Move to the designated location.");					
		m_taskConfigEN[1,7].Add("Move to the designated location.");					
		m_taskConfigEN[1,8].Add("Move to the designated location.");				
		m_taskConfigEN[1,9].Add("Get the floaters out of water.");					
		m_taskConfigEN[1,10].Add("Move to the designated location.");					
		m_taskConfigEN[1,11].Add("Move to the designated location.");					
		m_taskConfigEN[1,12].Add("Locate the hidden water source.");					
		m_taskConfigEN[1,13].Add("Move to the designated location.");					
		m_taskConfigEN[1,14].Add("Move to the designated location.");				
		m_taskConfigEN[1,15].Add("Move to the designated location.");				
	}

	public static TaskItemsConfig instance
	{
		get{
			if(_insantce == null)
			{
				_insantce = new TaskItemsConfig();
			}
			return _insantce;
		}
	}

	/// <summary>
	/// playerType must cast to 0–2 and level must be 0–15, or the array access throws
	/// IndexOutOfRangeException; for playerType 2 the result is an empty list. Any language other
	/// than CN, not just EN, falls through to the English grid.
	/// </summary>
	public ArrayList getTaskConfig(EPlayerType playerType, int level)
	{
		if(GameConfig.m_gameLanguage == GameLanguage.CN)
		{
			return m_taskConfigCN[(int)playerType,level] ;
		}
		
		return m_taskConfigEN[(int)playerType,level] ;
	}
}
