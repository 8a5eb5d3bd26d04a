/*
 * Parking target zone that decides when the object reported by its triggers sits in line and in
 * place. Start gives its three StopCube triggers this stage and a target layer; cube1 and cube2
 * time how long they have been occupied, and once both pass 1 with cube2's hit object within the
 * yaw tolerance and the local offset box, winOver is set and the stage is handed to the car or its
 * connected item. From then on each frame rechecks the fit and calls SetExit on drift, which the
 * cubes also call when emptied. cube3 switches a parking camera on and off.
 */
using UnityEngine;

public enum ParkingTargetType{
	TowTruck,
	SportCar,
	Suv,
	PickUp,
}
public class StopStage : MonoBehaviour {
	public Camera parkingCamere;
	public StopStage towParkingStopStage;
	public bool setParkingCamera;
	public StopCube cube1;
	public StopCube cube2;
	public Vector2 maxXOffset = new Vector2(-0.3f,0.3f);
	public Vector2 maxYOffset = new Vector2(-0.3f,0.3f);
	public Vector2 maxZOffset = new Vector2(-0.3f,0.3f);
	public float maxAngleOffset = 20;
	public Vector3 inverseDistance;
	public bool allowInverseDiretion;
	
	public StopCube cube3;
	public bool hasSetParkingCamera;
	
	public Car carTarget;
	
	public ParkingTargetType parkingStopStageType;
	public GameObject[] parkingTypeTip;
		
	/// <summary>
	/// Each timer is clamped to 0..1, summed and clamped again; e.g. times 0.4 and 0.5 give 0.9,
	/// 0.8 and 0.7 give 1, and an empty cube's -1 counts as 0.
	/// </summary>
	public float Percent{
		get{
			if(cube1.triggerInColliderList.Count>0 && cube2.triggerInColliderList.Count>0){
				percentValue = Mathf.Clamp01(Mathf.Clamp01(cube1.time) + Mathf.Clamp01(cube2.time) );
			}else{
				percentValue = 0;
			}
			return percentValue;
		}
	}
	
	[SerializeField]
	private bool _iSComplete;
	public bool ISComplete{
		get{
			return _iSComplete;
		}
	}
	
	/// <summary>
	/// Disabling the component stops Update, so no further fit checks or camera switching happen
	/// for this stage.
	/// </summary>
	public void SetComplete(){
		stageArrow.localScale = Vector3.zero;
		_iSComplete = true;
		enabled = false;
	}
	
	public float mangle;
	public bool isShowCube;
	public bool winOver;

	public float percentValue;
	public float targetHeight;
	public bool setHeight = true;
	public Transform stageArrow;
	public Transform lightFrameTransform;
	private string notice;
	public Vector3 winOverScaleVector;
	public Vector3 normalScaleVector;
	
	void Start(){
		if(parkingCamere!=null){
			parkingCamere.enabled = false;
		}
		if(!isShowCube){
			cube2.GetComponent<Renderer>().enabled = false;
			cube1.GetComponent<Renderer>().enabled = false;
			cube3.GetComponent<Renderer>().enabled = false;
		}
		if(setHeight){
			transform.position = new Vector3(transform.position.x,targetHeight,transform.position.z);
		}
		if(parkingStopStageType == ParkingTargetType.TowTruck){
			//取走tow truck的layer为TowTruck
			SetTargetLayer(LayerMask.NameToLayer("TowTruck"));
		}else{
			//取走 带trailer的car的layer为TowTruckConnect
			SetTargetLayer(LayerMask.NameToLayer("TowTruckConnect"));
		}
		
		carTarget = Car.GetInstance();
		
		// parkingTypeTip is indexed by the enum's ordinal (TowTruck 0, SportCar 1, Suv 2, PickUp
		// 3); only the matching entry stays active.
		for(int i=0;i<parkingTypeTip.Length;i++){
			if(i == (int)parkingStopStageType){
				parkingTypeTip[i].SetActive(true);
			}else{
				parkingTypeTip[i].SetActive(false);
			}
		}
		
		// The cubes read parentStopState in their trigger checks, so these links must exist before
		// any trigger fires.
		cube1.parentStopState = this;
		cube2.parentStopState = this;
		cube3.parentStopState = this;
	}
	
	public void SetTargetLayer(int targetlayer){
		cube1.targetLayer = targetlayer;
		cube2.targetLayer = targetlayer;
		cube3.targetLayer = targetlayer;
	}
	
	// Update is called once per frame
	void Update () {
		
		// cube1.time and cube2.time only exceed 1 after both cubes have stayed occupied past one
		// second; GameData.isGameOver blocks new parking once the game has ended.
		if(!winOver && !GameData.isGameOver && cube1.time>1 && cube2.time>1 && cube1.hitObject!=null && cube2.hitObject!=null){
			mangle = Mathf.Abs(transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
			
			
			if(CheckInAngle(mangle)){
				inverseDistance = transform.InverseTransformPoint(cube2.hitObject.transform.position);
				
				if(CheckInPosition(inverseDistance)){
					winOver = true;

					lightFrameTransform.localScale = winOverScaleVector;
					
					if(parkingStopStageType == ParkingTargetType.TowTruck){
						carTarget.currentStopStage = this;
					}else{//非塔吊车停靠的路障要有信息显示
						//这里主要是解决 一拖二的功能。
						if(carTarget.towBehavior.currentConnectedItem != null){
							carTarget.towBehavior.currentConnectedItem.currentStopSage = this;
						}
					}
						
				}
			}
		}

		// Once parked, the fit is checked every frame so drifting out of line or position, or a
		// target that is gone, drops the parked state.
		if(winOver && cube2.hitObject == null){
			SetExit();
		}
		if(winOver){
			// The null check just above clears winOver first, so this block never dereferences a
			// missing hitObject.
			inverseDistance = transform.InverseTransformPoint(cube2.hitObject.transform.position);
			mangle = Mathf.Abs(transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);

			if(!CheckInPosition(inverseDistance) || !CheckInAngle(mangle)){
				SetExit();
			}
		}
		
		// hasSetParkingCamera makes the switch edge-triggered: SetParkingView is called once when
		// cube3 gains a hit object and once when it loses it, not every frame.
		if(setParkingCamera){
			if(parkingCamere != null){
				if(cube3.hitObject != null){
					if(!hasSetParkingCamera){
						parkingCamere.enabled = true;
						carTarget.SetParkingView(parkingCamere);
						hasSetParkingCamera = true;
					}
				}else{
					if(hasSetParkingCamera){
						parkingCamere.enabled = false;
						carTarget.SetParkingView(null);
						hasSetParkingCamera = false;
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// The yaw difference is wrapped into 0..360 and accepted near 0 from either side, or near 180
	/// when allowInverseDiretion is set; e.g. with maxAngleOffset 20, 15 and 345 pass, 190 passes
	/// only with reverse allowed, and 90 fails.
	/// </summary>
	public bool CheckInAngle(float offsetAngle){
		offsetAngle = Mathf.Repeat(offsetAngle,360);
		if((offsetAngle <= maxAngleOffset) ||
			(offsetAngle>(360-maxAngleOffset)) ||
			(allowInverseDiretion && 
				offsetAngle>=(180-maxAngleOffset) && 
				offsetAngle<=(180+maxAngleOffset)
			) 
		   ){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tests the stage-local offset held in the inverseDistance field, which each caller assigns
	/// just before calling; each Vector2 is (min, max), so with the defaults an offset of (0.1, 0,
	/// -0.4) fails on z.
	/// </summary>
	public bool CheckInPosition(Vector3 offsetVector){
		bool result = true;
		if(inverseDistance.x<maxXOffset.x || inverseDistance.x>maxXOffset.y){
			result = false;
		}else if(inverseDistance.y<maxYOffset.x || inverseDistance.y>maxYOffset.y){
			result = false;
		}else if(inverseDistance.z<maxZOffset.x || inverseDistance.z>maxZOffset.y){
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// For a TowTruck stage leaving also clears completion; other stage types keep a completed
	/// state and then leave the light frame at its winning scale.
	/// </summary>
	public void SetExit(){
		winOver = false;
		if(parkingStopStageType == ParkingTargetType.TowTruck){
			carTarget.currentStopStage = null;
		}else if(carTarget.towBehavior.currentConnectedItem != null){
			carTarget.towBehavior.currentConnectedItem.currentStopSage = null;
		}
		if(parkingStopStageType == ParkingTargetType.TowTruck){
			_iSComplete = false;
		}
		if(!ISComplete){
			lightFrameTransform.localScale = normalScaleVector;
		}
	}
	
	/// <summary>
	/// These four editor menu commands copy the light frame's current scale into the normal or
	/// winning field, or apply a stored one.
	/// </summary>
	[ContextMenu("Set Normal")]
	public void SetNormalScale(){
		lightFrameTransform.localScale = normalScaleVector;
	}
	
	[ContextMenu("Get Normal")]
	public void GetNormalScale(){
		normalScaleVector = lightFrameTransform.localScale;
	}
	
	[ContextMenu("Set Winover")]
	public void SetWinoverScale(){
		lightFrameTransform.localScale = winOverScaleVector;
	}
	
	[ContextMenu("Get Winover")]
	public void GetWinoverScale(){
		winOverScaleVector = lightFrameTransform.localScale;
	}

}
