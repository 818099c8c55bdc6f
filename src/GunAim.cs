/*
 * Turns touch drags into rotation of head and adds random recoil on each shot. Aiming stays off
 * until the first press, which copies head's current angles into horAngle and verAngle; OnDisable
 * stops aiming and zeroes the rotation. Each frame, the first touch's delta, scaled by sensitivity
 * and deltaTime, moves the angles. ShotUp adds random vertical and horizontal offsets that ease in
 * for up to 0.3 s and then ease back to zero. The final rotation adds both and clamps pitch to
 * -90..60 and yaw to -90..90.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 枪支瞄准类
/// </summary>
public class GunAim : MonoBehaviour {

	public Transform head;

    [Header("视角移动速度")]
    public float horSesitive = 10;

	public float verSesitive = 10;

	[Header("垂直偏移范围")]
	public float verOffMin;

	public float verOffMax;

	[Header("水平偏移值范围：值为正数")]
	public float horOffMin;

	public float horOffMax;

    [Header("水平偏移方向(偏移概率比重决定)：1 右 -1 左")]
    public int horOffDir = 1;

	[Header("水平偏移朝向次数")]
	public int horOffLeftTimes;

	public int horOffRightTimes;

	[Header("水平左偏 概率比重：100-x 为右偏移")]
	[Range(0,100)]
	public float horRandomLeftRate;		//水平左偏 概率比重：100-x 为右偏移

    private float mouseX;           //鼠标X轴方向上移动的距离

    private float mouseY;           //鼠标Y称方向上移动的距离

    private float horAngle;         //控制摄像机水平旋转的角度

    private float verAngle;         //控制摄像机垂直旋转的角度

	private float verTotalOff;

	private float horTotalOff;

	private float verCurrent;

	private float horCurrent;

	private float timeToPos;

	private bool fired;

	public bool isGameing;

	private void Start () 
	{
		
	}
	
	private void OnEnable () {

	
	}

	private void OnDisable () {

		isGameing = false;

		head.localEulerAngles = Vector3.zero;

	}
	
	void Update () 
	{
		//touch 单机事件

		if (Input.GetMouseButtonDown (0) && !isGameing) 
		{
			// Pitch is stored negated, to match the negation applied when the final rotation is
			// built.
			isGameing = true;

			horAngle = head.localEulerAngles.y;
			verAngle = head.localEulerAngles.x * -1;
		}

		if (!isGameing)
			return;
			
        // Only the first touch is read; with no touch the deltas are zero, so moving the mouse
        // alone does not rotate the view.
        if (Input.touchCount > 0)
        {
            mouseX = Input.GetTouch(0).deltaPosition.x;

            mouseY = Input.GetTouch(0).deltaPosition.y;
        }
        else
        {
            mouseX = 0;

            mouseY = 0;
        }

        //根据鼠标的移动值计算摄像机的偏移，绕Y轴旋转

        horAngle += mouseX * horSesitive * Time.deltaTime*10;

        horAngle = ClampAngle(horAngle, -90, 90);


        // While recoil still lifts the view, downward drags first use up that offset instead of
        // moving verAngle.
        if (verTotalOff > 0 && mouseY < 0)
        {
            //当射击后仍有上偏 且向下移动时 先抵消垂直偏移

            verTotalOff += mouseY * verSesitive * Time.deltaTime * 10;

        }
        else
        {
            //否则直接改变摄像机垂直角度
            verAngle += mouseY * verSesitive * Time.deltaTime*10;

            verAngle = ClampAngle(verAngle, -360, 360);
        }
			

		//射击后

		if (fired) 
		{
			// Recoil moves toward its target by a fraction of about deltaTime × 10 per frame until
			// timeToPos runs out.
			verCurrent = Mathf.Lerp (verCurrent, verTotalOff, Time.deltaTime * 10 );
			horCurrent = Mathf.Lerp (horCurrent, horTotalOff, Time.deltaTime * 10 );

			timeToPos -= Time.deltaTime;

			if (timeToPos < 0)
				fired = false;

		} 
		else 
		{
			

			if (Mathf.Abs (verCurrent) > 0.01f) 
			{
				// Decays from the current total toward zero; once it drops below 0.01 it snaps to
				// 0.
				verCurrent = Mathf.Lerp (verTotalOff, 0, Time.deltaTime *5);
				verTotalOff = verCurrent;
			} 
			else 
			{
				verCurrent = 0f;
				verTotalOff = 0f;
			}

			if (Mathf.Abs (horCurrent) > 0.01f) 
			{
				horCurrent = Mathf.Lerp (horTotalOff, 0, Time.deltaTime *5);
				horTotalOff = horCurrent;
			} 
			else 
			{
				horCurrent = 0f;
				horTotalOff = 0f;
			}

		}

		head.localRotation = Quaternion.Euler (ClampAngle (-(verAngle + verCurrent), -90, 60), ClampAngle (horAngle + horCurrent, -90, 90), 0);

    }

	public void ShotUp(float time)
	{
		verTotalOff += Random.Range (verOffMin, verOffMax);

        // With horRandomLeftRate 30, a roll under 30 (about 30% of shots) kicks left (-1);
        // otherwise it kicks right.
        horOffDir = Random.Range(0f, 100f) < horRandomLeftRate ? -1 : 1;

		horTotalOff += Random.Range (horOffMin, horOffMax) * horOffDir;

		if (horOffDir > 0)
            horOffRightTimes++;
        else
            horOffLeftTimes++;			

		// Easing lasts the given time but at most 0.3 s, e.g. 0.5 becomes 0.3.
		timeToPos = time < 0.3f ? time : 0.3f;

		verAngle += mouseY * verSesitive * Time.deltaTime * 10;

		verAngle = ClampAngle(verAngle, -360, 360);

		fired = true;
	}

    /// <summary>
    /// 对交互平面角度值进行限定
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    { 
        // Wraps once into -180..180 before clamping: 270 becomes -90 and 400 becomes 40; values
        // beyond ±540 are not fully wrapped.
        if (angle < -360)
            angle += 360;

        if (angle > 360)
            angle -= 360;

        if (angle < -180)
            angle += 360;

        if (angle > 180)
            angle -= 360;

        return Mathf.Clamp(angle, min, max);
    }


	//uGUI 上触摸检测

	public bool IsPointInUI()
	{
		// On iOS and Android the first touch's fingerId is used, so a touch must exist there; on
		// other platforms the mouse pointer is checked.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
		{
			if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId))
			{
				return true;
			}
			else
			{
				return  false;
			}
		} 
		else 
		{
			if (EventSystem.current.IsPointerOverGameObject ())
			{
				return true;
			} 
			else 
			{
				return false;
			}
		}

	}
}
