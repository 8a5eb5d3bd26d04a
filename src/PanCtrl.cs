/*
 * A touch-driven rotary dial. While the game is neither won nor over, a touch that begins on this
 * object's collider grabs the dial and makes it opaque. The same finger ending or cancelling
 * releases it and restores 60% alpha. While the dial is held, each frame adds the signed angle
 * between the previous and current finger positions, measured around the dial's screen centre, to
 * angle. That total is clamped to ±360 and applied as a Z rotation. When the dial is not held,
 * angle drifts back toward zero at backSpeed degrees per second.
 */
using UnityEngine;

public class PanCtrl : MonoBehaviour
{
	public float backSpeed = 50f;
	public float angle = 0;//pan带指针的旋转后的角度
	private float nowAngle = 0;//现在的角度
	private Vector2 panCenter;//pan的中心
	private int touchIndex = -1;
	private Vector2 cPoint;
	private Vector2 sPoint;
	public Camera UIcamera;
	private bool isTouch = false;
	private int fId;
	private Touch nowTouch;
	private tk2dSprite sprite;
	
	void Start () {
		// The screen-space centre is computed once here, so moving the dial or camera later leaves
		// it stale.
		Vector3 centerScreenPoint = UIcamera.WorldToScreenPoint (transform.position);
		panCenter.Set (centerScreenPoint.x, centerScreenPoint.y);
		sprite = GetComponent<tk2dSprite>();
		sprite.color = new Color(1,1,1,0.6f);

	}
	void Update()
	{	if (!GameData.isWin  && !GameData.isGameOver) {
				RaycastHit hit;
				Ray ray;
				bool isCollider = false;//射线碰到了此物体范围内
				Touch touch;
				if (!isTouch) {
						for (int i = 0; i < Input.touchCount; i++) {

								touch = Input.GetTouch (i);
								ray = UIcamera.ScreenPointToRay (touch.position);//至最近的面的射线
								// The raycast is tested against this object's own collider only,
								// so touches elsewhere cannot grab the dial.
								isCollider = GetComponent<Collider>().Raycast ((ray), out hit, 100000000);
								if (isCollider && touch.phase == TouchPhase.Began) {
										isTouch = true;
										sprite.color = new Color(1,1,1,1);
										fId = touch.fingerId;
										nowTouch = touch;
										touchIndex = i;//当前触点标识
										cPoint.Set (nowTouch.position.x, nowTouch.position.y);
										// Finger positions are kept relative to the dial centre so
										// the angle between two of them is a rotation about that
										// centre.
										cPoint = cPoint - panCenter;

										sPoint = cPoint;//求出起始位置
										break;
								}
						}
				} else {
						for (int i = 0; i < Input.touchCount; i++) {
								touch = Input.GetTouch (i);
								// Only the grabbing finger's end or cancel releases the dial.
								if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == fId) {
										isTouch = false;
										sprite.color = new Color(1,1,1,0.6f);
										break;
								}
						}
				}
		}
		// The else branch also runs after a win or game over, so the dial returns to rest then
		// too.
		if (isTouch && !GameData.isWin   && !GameData.isGameOver) {
						foreach (Touch t in Input.touches) {
								if (t.fingerId == fId) {
										cPoint = t.position;
								}
						}
						cPoint = cPoint - panCenter;
						int direction = 0;//1为顺时针    -1为逆时针    顺时针为正    逆时针为负
						// The sign comes from the cross product of the start and new points (positive
						// when turning anticlockwise) and the size from Vector2.Angle.
						// For example, start (10,0) and now (10,10) gives +45°.
						if (sPoint.x * cPoint.y - sPoint.y * cPoint.x > 0) {
								direction = 1;
						} else {
								direction = -1;
						}
		
						nowAngle = direction * Vector2.Angle (cPoint, sPoint);

		
						// Resetting sPoint to the current point makes the next frame measure only
						// new movement.
						angle += nowAngle;
						nowAngle = 0;
						sPoint = cPoint;
						if (angle > 360) {
								angle = 360;
						}
						if (angle < -360) {
								angle = -360;       
						}
						transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		
				} else {
						// Ceil decides when the dial stops. Example: angle 0.5 minus a 0.83 step
						// (50 at 60 fps) gives -0.33. Ceil(-0.33) is 0, so neither branch runs and
						// the dial stays slightly below zero.
						if (Mathf.Ceil (angle) > 0) {
								angle -= backSpeed * Time.deltaTime;
						}
						if (Mathf.Ceil (angle) < 0) {
								angle += backSpeed * Time.deltaTime;
						}
						transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
				}
		}
}
