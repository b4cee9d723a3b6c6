/*
 * Tracks the soil held by a digging head and pours it out when the head tips. Each Update casts a
 * 20-unit ray straight down and adopts the terrainData of any Terrain-layer hit as the soil store.
 * It pushes SoilValue and DigSoilWidth into that store and copies its soilAmount into
 * soilQuantity. With ToothTrigger.isTrigger off and a z tilt above 35, dumpingSoil drains soil in
 * proportion to the extra tilt, hands the drained amount to the soil heap, terrain or AI truck
 * below, and writes the new total back to the store. SetSoilModeVisible then shows the fill mesh
 * that matches the amount.
 */
using UnityEngine;
public class DirectionDetection : MonoBehaviour {

	/// <summary>
	/// Replaced in Awake by the SiltParticle on the child named "silt", so that child must exist.
	/// </summary>
	public SiltParticle siltParticle;
	public bool isFill = true;
	//土壤进出的宽度，一般和铲土头的齿轮宽度相同
	public int DigSoilWidth = 12;
	
	/// <summary>
	/// Capacity threshold: it is copied into every terrainData the ray adopts, and once
	/// soilQuantity reaches it the ignoreCollider set is switched off.
	/// </summary>
	public int SoilValue = 125;
	
	public Transform soilModeLow;
	public Transform soilModeMiddle;
	public Transform soilModeHigh;
	
	/// <summary>
	/// Mirror of the store's soilAmount, refreshed every Update; dumpingSoil lowers it and writes
	/// it back.
	/// </summary>
	public float soilQuantity;
	public terrainData _terrainData;
	public Collider TerrainCollider;
	public Collider[] ignoreCollider;
	Vector3 vectorDown = new Vector3(0,-1,0);
	/// <summary>
	/// Shared by Update and dumpingSoil: dumpingSoil aims the particle fall point at the point from
	/// Update's cast before its own cast overwrites the hit.
	/// </summary>
	RaycastHit hit;
	public LayerMask isIgnoreColliders;
	
	public Transform water_Down;
	public Transform water_Center_Left;
	public Transform water_Center_Right;
	public Transform water_Top;
	
	WaterPlane waterPlane_down;
	WaterPlane waterPlane_Center_left;
	WaterPlane waterPlane_Center_right;
	WaterPlane waterPlane_top;
	
	TerrainTrigger terrainTrigger;
	
	float dis;
	void Awake()
	{
		siltParticle = transform.Find("silt").GetComponent<SiltParticle>();
		if( GameObject.FindGameObjectWithTag("Terrain") )
		{
			_terrainData = GameObject.FindGameObjectWithTag("Terrain").GetComponent<terrainData>();
		}
	}
	// Use this for initialization
	void Start ()
	{
		// The downward casts hit only these five layers and pass through colliders on any other
		// layer; this replaces any mask set in the inspector.
		isIgnoreColliders = 1<<LayerMask.NameToLayer("Soil") | 1<<LayerMask.NameToLayer("DynamicWaterPlaneCollider")
			| 1<<LayerMask.NameToLayer("Terrain")
				| 1<<LayerMask.NameToLayer("Default") | 1<<LayerMask.NameToLayer("AICar");
		// Starts empty-handed; the Update branches set it once soil is present, and dumpingSoil
		// clears it when the soil runs out.
		isFill = false;
		
		// Shows the fill mesh for the starting amount before the first Update runs.
		SetSoilModeVisible(soilQuantity);
		if(water_Down){
			waterPlane_down = water_Down.GetComponent<WaterPlane>();
		}
		if(water_Center_Left){
			
			waterPlane_Center_left = water_Center_Left.GetComponent<WaterPlane>();
		}
		if(water_Center_Right){
			
			waterPlane_Center_right = water_Center_Right.GetComponent<WaterPlane>();
		}
		if(water_Top){
			waterPlane_top = water_Top.GetComponent<WaterPlane>();
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		
		
		float zz = transform.rotation.eulerAngles.z;
		zz = MathTools.ClampAngle(zz, -180, 180);
		Debug.DrawLine(transform.position,transform.position+vectorDown*20,Color.green);
		// Also seeds hit, whose point dumpingSoil uses later in the same frame.
		if(Physics.Linecast(transform.position, transform.position + vectorDown * 20, out hit, isIgnoreColliders)){
			if( hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain")){
				terrainData _Terrain_Data = hit.collider.gameObject.GetComponent<terrainData>();
				TerrainTrigger _terrainTrigger = hit.collider.GetComponent<Collider>().gameObject.GetComponent<TerrainTrigger>();;
				if( _Terrain_Data){
					
					this._terrainData = _Terrain_Data;
					this._terrainData.SoilValue = SoilValue;
				}
				if(_terrainTrigger){
					
					_terrainTrigger.DigSoilWidth = DigSoilWidth;
				}
				
			}
			
			if( hit.collider.gameObject.layer == LayerMask.NameToLayer("DynamicWaterPlaneCollider")){
				
			}
		}
		
		// With no store there is no amount to read, so the rest of Update, including dumping and
		// the mesh refresh, is skipped.
		if(_terrainData){
			soilQuantity = _terrainData.soilAmount;
			
			// With SoilValue 125, an amount of 125 or more disables every collider in
			// ignoreCollider, and anything less enables them again.
			if(soilQuantity >= SoilValue)
			{
				for(int i = 0;i < ignoreCollider.Length; i++){
					ignoreCollider[i].enabled = false;
				}
			}else {
				for(int i = 0;i < ignoreCollider.Length; i++){
					ignoreCollider[i].enabled = true;
				}
			}
		}else {
			return;
		}
		
		// While the tooth trigger is set, the head only arms isFill, and only when tilted under
		// 35; this branch never dumps.
		if( ToothTrigger.isTrigger )
		{
			//当齿轮下面有土的时候，让皮带制动轮反方向转动出土
			if( zz <35  && !isFill && soilQuantity > 0){
				isFill = true;
			}
		}else {
			//限位开关触发了以后开始出土或者装满了初始化铲土头的时候装土
			if(!isFill && soilQuantity > 0){
				isFill = true;
			}
			
			// Dumping starts above 35 degrees; at 45 the excess is 10, which gives emission 100
			// and a drain of 50 units per second.
			if( zz > 35 ){
				dumpingSoil(zz);
			}else if(!isFill && _terrainData.soilAmount > 0){
				isFill = true;
			}
		}
		
		SetSoilModeVisible(soilQuantity);
		
		if(!isFill)
		{
		}
	}
	
	/// <summary>
	/// Needs _terrainData to be set, because the last line writes through it even when nothing is
	/// poured; Update calls it only after that check.
	/// </summary>
	public void dumpingSoil(float zz)
	{
		if(isFill)
		{
			if(soilQuantity > 0)
			{
				siltParticle.SetMinEmission( (zz - 35) * 10 );
				siltParticle.SetMaxEmission( (zz - 35) * 10 );
				siltParticle.PlayParticle();
				siltParticle.SetFallPoint(hit.point);
				// The drain per frame is (zz - 35) * 5 * deltaTime, so zz 45 at 60 frames per
				// second gives about 0.83. One frame can push soilQuantity below zero; the next
				// call then takes the else branch, which sets it to 0, stops the particles and
				// clears isFill.
				float soilChangeAmount = (zz - 35) * 5 * Time.deltaTime;
				soilQuantity = soilQuantity - soilChangeAmount;
				// Set to 1 again on each frame that pours.
				SoundController.Instance.PourSoilPlayTime = 1f;
				Debug.DrawLine(transform.position,transform.position+transform.forward*20,Color.green);
				// Cast down again so the drained amount goes to whatever lies under the head now.
				if(Physics.Linecast(transform.position, transform.position+vectorDown*20, out hit, isIgnoreColliders)){
					//减掉的量要添加到遇到的土堆上面，改变土堆的尺寸
					
					
					if( hit.collider.gameObject.layer == LayerMask.NameToLayer("Soil")){
						SoilHeapUp _soilHeapUp = hit.collider.gameObject.GetComponent<SoilHeapUp>();
						siltParticle.dustStormParticle.transform.position = hit.point;
						_soilHeapUp.Dimension = _soilHeapUp.Dimension + soilChangeAmount;
					}
					// Terrain becomes the new store just as in Update, and TerrainTrigger.Pour
					// receives the amount at the hit point.
					if( hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain")){
						terrainData _Terrain_Data = hit.collider.gameObject.GetComponent<terrainData>();
						terrainTrigger = hit.collider.GetComponent<Collider>().gameObject.GetComponent<TerrainTrigger>();;
						if( _Terrain_Data){
							
							this._terrainData = _Terrain_Data;
							this._terrainData.SoilValue = SoilValue;
						}
						if(terrainTrigger){
							
							terrainTrigger.DigSoilWidth = DigSoilWidth;
							terrainTrigger.Pour(hit.point,soilChangeAmount);
						}
					}
					// AI trucks are looked up on the collider's root object, so the
					// AITrunkCarriage can sit above the collider in the hierarchy.
					if( hit.collider.gameObject.layer == LayerMask.NameToLayer("AICar")){
						AITrunkCarriage _trunk = hit.collider.transform.root.GetComponent<AITrunkCarriage>();
						if( _trunk){
							_trunk.AddSoil(soilChangeAmount);
						}
					}
					
				}
			}else {
				soilQuantity = 0;
				siltParticle.StopParticle();
				isFill = false;
			}
		}
		// Runs whether or not anything was poured, so the store always ends the call equal to
		// soilQuantity.
		_terrainData.soilAmount = soilQuantity;
	}
	
	
	/// <summary>
	/// Picks one of three meshes by amount: low for above 0 and under 40, middle for 40 up to under
	/// 90, and high for 90 and above; 0 or less hides all three. Each SetActive runs only when the
	/// state differs, so an amount of 40 shows only the middle mesh.
	/// </summary>
	public void SetSoilModeVisible(float quantity)
	{
		//铲斗三种状态，水平线为0-40/40-90/90-r
		if( quantity > 0 && quantity < 40)
		{
			if(soilModeLow.gameObject.activeSelf == false)
				soilModeLow.gameObject.SetActive(true);
			if(soilModeMiddle.gameObject.activeSelf == true)
				soilModeMiddle.gameObject.SetActive(false);
			if(soilModeHigh.gameObject.activeSelf == true)
				soilModeHigh.gameObject.SetActive(false);
		}else if( quantity >= 40 && quantity < 90)
		{
			if(soilModeLow.gameObject.activeSelf == true)
				soilModeLow.gameObject.SetActive(false);
			if(soilModeMiddle.gameObject.activeSelf == false)
				soilModeMiddle.gameObject.SetActive(true);
			if(soilModeHigh.gameObject.activeSelf == true)
				soilModeHigh.gameObject.SetActive(false);
		}else if( quantity >= 90)
		{
			if(soilModeLow.gameObject.activeSelf == true)
				soilModeLow.gameObject.SetActive(false);
			if(soilModeMiddle.gameObject.activeSelf == true)
				soilModeMiddle.gameObject.SetActive(false);
			if(soilModeHigh.gameObject.activeSelf == false)
				soilModeHigh.gameObject.SetActive(true);
		}else 
		{
			if(soilModeLow.gameObject.activeSelf == true)
				soilModeLow.gameObject.SetActive(false);
			if(soilModeMiddle.gameObject.activeSelf == true)
				soilModeMiddle.gameObject.SetActive(false);
			if(soilModeHigh.gameObject.activeSelf == true)
				soilModeHigh.gameObject.SetActive(false);
		}
	}
}
