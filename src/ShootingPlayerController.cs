/*
 * Runs one shooter's turn as a state machine over PlayerStatus. Update polls the current status
 * each frame and calls SetStatus, which stores the new status, runs that status's side effects
 * (audio, slow motion, camera moves, coroutines) and then raises onPlayerStatusChange. A human
 * turn goes Wait → ToAim → Aim → Fire → BulletFly → ShowHitPos → LoadBullet → Wait, with the mouse
 * and the aim timer deciding each step; an AI turn starts in AIAim and fires after a random delay.
 * A human shot's FireData comes from a camera raycast bent by wind, and an AI shot's from a
 * randomly drawn ring. Start must run first because it builds the gun and red dot that every other
 * method uses, and ResetPlayer returns the time scale, cameras, gun and red dot to their starting
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShootingPlayerController : Cyvotor_ComponentSingletonObject<ShootingPlayerController> {

	public delegate void OnPlayerStatusChange(PlayerStatus changeStatus);
	public OnPlayerStatusChange onPlayerStatusChange;

	public delegate void OnFire(FireData data);
	public OnFire onFire;

	public delegate void OnResetPlayer();
	public OnResetPlayer onResetPlayer;
    
	/// <summary>
	/// Update moves Load and LoadBullet on to Wait in the next frame. Wait, ToAim and Aim are the
	/// statuses in which the view can be rotated.
	/// </summary>
	public enum PlayerStatus{
        Load,
        Wait,
        ToAim,
        Aim,
        Fire,
        BulletFly,
        ShowHitPos,
        LoadBullet,
    }
    public PlayerStatus status = PlayerStatus.Wait;

    [Header("Weapon")]
	public ShootingGun gunControllerPrefab;
	public ShootingRedDot redDotPrefab;
	public ShootingBullet bulletPrefab;

    ShootingGun m_gunController;
	public ShootingGun gunController{
		get{
            return m_gunController;
        }
	}

    ShootingRedDot m_redDot;
    public ShootingRedDot redDot{
		get{
            return m_redDot;
        }
	}

    Transform gunRoot;

	[Header("Audio")]
	public AudioSource breatheAudio;

	[Header("Camera")]
	[SerializeField]
	Camera m_mainCamera;
	public Camera mainCamera{
		get{
            return m_mainCamera;
        }
	}

	[SerializeField]
	Camera m_gunCamera;
	public Camera gunCamera{
		get{
            return m_gunCamera;
        }
	}

	[SerializeField]
	Camera m_redDotCamera;
	public Camera redDotCamera{
		get{
            return m_redDotCamera;
        }
	}

	/// <summary>
	/// standardField is the unzoomed field of view that ResetPlayer and BulletFly restore; maxZoom
	/// is the narrowest field of view that aiming can reach.
	/// </summary>
	float standardField = 45;
    float maxZoom = 14;

    float aimTime = 20.0f;
	private float aimStartTime;
	/// <summary>
	/// Fraction of the aim window still left: 1 when Aim starts, falling to 0 after aimTime; for
	/// example 5 s in gives 1 - 5/20 = 0.75. It is not clamped, so it drops below 0 once aimTime
	/// has passed.
	/// </summary>
	public float getAimValue{
        get{
            float passValue = (Time.time - aimStartTime) / aimTime;
            return 1 - passValue;
        }
    }

    /// <summary>
    /// Delay before an AI shooter fires once it is in Aim; AIAim overwrites it with a random 2–7 s
    /// for each turn.
    /// </summary>
    float aiAimTime = 5.0f;

    private bool m_isAIControl = false;
    public bool isAIControl{
        get{
            return m_isAIControl;
        }
    }

    public bool isPlayerControlStatus{
        get{
            if (status == PlayerStatus.Wait 
                || status == PlayerStatus.ToAim 
                || status == PlayerStatus.Aim)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Drag-to-rotate state: the last mouse position, the accumulated drag delta, and whether a
    /// drag that began off the UI is in progress.
    /// </summary>
    Vector3 inputMousePosition = Vector3.zero;
    Vector3 changeValue = Vector3.zero;
    bool isRotateView = false;

    /// <summary>
    /// Bullet returned by gunController.Fire; Update polls its isHit flag during BulletFly.
    /// </summary>
    ShootingBullet currentFireBullet;

    private bool m_useClearWind;
    public bool useClearWind{
        get{
            return m_useClearWind;
        }
        set{
            m_useClearWind = value;
        }
    }

    private bool m_useMaxZoom;
    /// <summary>
    /// When set, ToAim zooms straight to maxZoom and ignores the red dot's zoom property.
    /// </summary>
    public bool useMaxZoom{
        get{
            return m_useMaxZoom;
        }
        set{
            m_useMaxZoom = value;
        }
    }

    private bool m_useScoreBouns;
    public bool useScoreBouns{
        get{
            return m_useScoreBouns;
        }
        set{
            m_useScoreBouns = value;
        }
    }

	// Use this for initialization
	void Start () {
        SetInstance(this);

        // The child named "Gun" becomes the parent of the spawned gun and is hidden while the
        // bullet flies.
        gunRoot = transform.Find("Gun");

        // GameController's prefabs, when set, replace the ones assigned in the inspector.
        if(GameController.gunPrefab != null){
            gunControllerPrefab = GameController.gunPrefab;
        }
        if(GameController.redDotPrefab != null){
            redDotPrefab = GameController.redDotPrefab;
        }
        if(GameController.bulletPrefab != null){
            bulletPrefab = GameController.bulletPrefab;
        }

        GameObject newGun = GameObject.Instantiate(gunControllerPrefab.gameObject, gunRoot);
        newGun.transform.localPosition = Vector3.zero;
        newGun.transform.localEulerAngles = Vector3.zero;
        m_gunController = newGun.GetComponent<ShootingGun>();
        // The red dot is parented to the gun's redDotPosition, so the gun has to be instantiated
        // first.
        GameObject newRedDot = GameObject.Instantiate(redDotPrefab.gameObject, gunController.redDotPosition);
        newRedDot.transform.localPosition = Vector3.zero;
        newRedDot.transform.localEulerAngles = Vector3.zero;
        m_redDot = newRedDot.GetComponent<ShootingRedDot>();
        gunController.bullet = bulletPrefab;

        // Runs last because it touches the gun, red dot and cameras set up above.
        ResetPlayer();
	}

    public void SetStatus(PlayerStatus setStatus){
        // The status is stored before the switch, so ResetPlayer and the listeners see the new
        // value; the event is raised only after the side effects.
        status = setStatus;

        switch (setStatus)
        {
            case PlayerStatus.Wait:
                // ResetPlayer raises onResetPlayer before onPlayerStatusChange(Wait) is raised
                // below.
                ResetPlayer();
                break;
            case PlayerStatus.ToAim:
                if(!isAIControl){
                    breatheAudio.Play();
                }
                break;
            case PlayerStatus.Fire:
                breatheAudio.Stop();
                break;
            case PlayerStatus.BulletFly:
                // Hides the gun and starts slow motion. When no bullets are left and the mode is
                // not TimeGame (for example bulletLimit 5 and fireCount 5), it uses 0.01 with a
                // wider camera offset; otherwise it uses 0.03 with a closer offset.
                gunRoot.gameObject.SetActive(false);
                Time.timeScale = 0.01f;
                Vector3 firePos = gunController.firePosition.position;
                int bulletLeft = GameController.instance.gameLevel.bulletLimit - GameController.instance.gamingData.fireCount;
                Vector3 camPos = new Vector3(firePos.x, firePos.y, firePos.z) + Vector3.left * 0.6f + Vector3.forward * 1f + Vector3.up * 0.6f;
                if(bulletLeft > 0 || GameController.instance.gameLevel.gameMode == ShootingGameMode.TimeGame){
                    Time.timeScale = 0.03f;
                    camPos = new Vector3(firePos.x, firePos.y, firePos.z) + Vector3.left * 0.3f + Vector3.up * 0.3f - Vector3.forward * 0.4f;
                }
                mainCamera.transform.position = camPos;
                // Removes the aiming zoom so the bullet chase starts at the standard view.
                mainCamera.fieldOfView = standardField;
                StartCoroutine(BulletFly());
                break;
            case PlayerStatus.ShowHitPos:
                // The zoom target scales inversely with the distance to the last hit point: at 51
                // units ringFOV = 255/51 = 5°. The tween then takes (45 - 5)/150 ≈ 0.27 s, and
                // LoadBullet follows 1.3 s after it in scaled time.
                float distance = Vector3.Distance(mainCamera.transform.position, fireData.targetPositions[fireData.targetPositions.Count - 1]);
                float ringFOV = 255 / distance;
                float animationTime = (mainCamera.fieldOfView - ringFOV)/150f;
                mainCamera.GetComponent<Cyvotor_TweenRuntime>().animationTime = animationTime;
                mainCamera.GetComponent<Cyvotor_TweenRuntime>().SetFirstTweenValue(mainCamera.fieldOfView, ringFOV);
                mainCamera.GetComponent<Cyvotor_TweenRuntime>().Play();
                StartCoroutine(ShowHitPosition(animationTime + 1.3f));
                break;
            default:
                break;
        }

        if(onPlayerStatusChange != null){
            onPlayerStatusChange(setStatus);
        }
    }

	// Update is called once per frame
	void Update () {
        

        // Does nothing while the game is paused; the slow-motion scales of BulletFly stay above 0,
        // so they still pass.
        if(Time.timeScale == 0){
            return;
        }

        switch (status)
        {
            case PlayerStatus.Load:
                SetStatus(PlayerStatus.Wait);
                break;
            case PlayerStatus.Wait:
                // A press that does not land on UI starts aiming.
                if(UI_GamingUIManager.isAim){
                    if(Input.GetMouseButtonDown(0) && !PointerOverUI()){
                        Aim();
                    }
                }
                break;
            case PlayerStatus.ToAim:
                if(UI_GamingUIManager.isAim){
                    // Releasing the button or moving onto UI cancels back to Wait. That resets the
                    // player, and StopAllCoroutines ends the running ToAim coroutine.
                    if(Input.GetMouseButtonUp(0)){
                        SetStatus(PlayerStatus.Wait);
                    }
                    if(PointerOverUI()){
                        SetStatus(PlayerStatus.Wait);
                    }
                }
                break;
            case PlayerStatus.Aim:
                if(UI_GamingUIManager.isAim){
                    if(!isAIControl){
                        // A human fires on release within aimTime, or automatically once aimTime
                        // has run out.
                        if(Time.time - aimStartTime < aimTime){
                            if(Input.GetMouseButtonUp(0)){
                                SetStatus(PlayerStatus.Fire);
                            }
                        }else{
                            SetStatus(PlayerStatus.Fire);
                        }

                        
                    }else{
                        // The AI keeps the gun and red-dot camera pointed at the moving target
                        // until aiAimTime has passed, then fires.
                        if(Time.time - aimStartTime >= aiAimTime){
                            SetStatus(PlayerStatus.Fire);
                        }else{
                            Transform targetTran = GameController.instance.targetSetting.moveTran;
                            if(targetTran != null){
                                gunController.transform.LookAt(targetTran);
                                redDotCamera.transform.LookAt(targetTran);
                            }
                        }
                    }
                }
                break;
            case PlayerStatus.Fire:
                // Fire lasts one frame: the shot's data is built, then BulletFly starts.
                if(UI_GamingUIManager.isAim){
                    if(!isAIControl){
                        Fire();
                    }else{
                        AIFire();
                    }
                    SetStatus(PlayerStatus.BulletFly);
                }
                break;
            case PlayerStatus.BulletFly:
                if(UI_GamingUIManager.isAim){
                    // The camera chases the bullet at 25 units per scaled second. It moves along
                    // world forward while the bullet is still behind it in z, and along its own
                    // forward after that.
                    if(currentFireBullet.isHit){
                        SetStatus(PlayerStatus.ShowHitPos);
                    }else{
                        Vector3 bulletPos = currentFireBullet.transform.position;
                        mainCamera.transform.LookAt(bulletPos);
                        Vector3 speed = Vector3.forward * Time.deltaTime * 25;
                        if(bulletPos.z < mainCamera.transform.position.z){
                            mainCamera.transform.Translate(speed, Space.World);
                        }else{
                            mainCamera.transform.Translate(speed, Space.Self);
                        }
                        
                        // The time scale rises by 2.5 per scaled second, capped at 1. Because
                        // deltaTime is scaled, the rise is slow at first: at 0.03 and 60 fps each
                        // frame adds about 0.00125.
                        float targetScale = Time.timeScale + 2.5f * Time.deltaTime;
                        targetScale = targetScale > 1.0f ? 1.0f : targetScale;
                        Time.timeScale = targetScale;
                    }
                }
                break;
            case PlayerStatus.LoadBullet:
                // Returns to Wait with the player reset, then asks GameController for the next
                // round.
                SetStatus(PlayerStatus.Wait);
                ResetPlayer();
                GameController.instance.NextRound();
                break;
        }

        if(status == PlayerStatus.Wait || status == PlayerStatus.ToAim || status == PlayerStatus.Aim){
            if(UI_GamingUIManager.isAim){
                RotateView();
            }
        }


	}

    bool PointerOverUI()
    {
        // With no EventSystem in the scene, the pointer never counts as over UI.
        if(EventSystem.current == null){
            return false;
        }
        //check mouse
        if (EventSystem.current.IsPointerOverGameObject())
            return true;
        return false;
    }

    /// <summary>
    /// Data of the latest shot, written by GetFrieData or GetBattleFireData; ShowHitPos reads its
    /// last target position.
    /// </summary>
    FireData fireData;

	void AIFire(){
        fireData = GetBattleFireData();
        currentFireBullet = gunController.Fire(fireData);
        if(onFire != null){
            onFire(fireData);
        }
    }

    void Fire(){
        fireData = GetFrieData();
        currentFireBullet = gunController.Fire(fireData);
        // Stops a held button from turning the view after the shot.
        isRotateView = false;
        if(onFire != null){
            onFire(fireData);
        }
    }

    FireData GetFrieData(){
        fireData = new FireData();
        fireData.firePosition = gunController.firePosition.position;
        ShootingWind wind = GameController.instance.gameWind;
		// The aim vector is camera forward × 200. Wind is added scaled by (1 -
		// windResistance/100), so a resistance of 40 keeps 60% of the wind.
		Vector3 direction = mainCamera.transform.forward * 200;
		if(wind != null){
			Vector3 windVector = wind.direction * wind.intensity;
            windVector *= 1 - bulletPrefab.windResistance.value / 100f;
            direction += windVector;
		}
        Ray r = new Ray(mainCamera.transform.position, direction);
        RaycastHit[] hits = Physics.RaycastAll(r);
        // RaycastAll gives its hits in no order, so they are sorted nearest first.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        if(hits.Length > 0){
            bool isHitTarget = false;
            // Walks the hits from nearest to farthest and skips colliders that are not targets.
            // Each target hit adds its point and its ring to the sum. The loop stops at the first
            // target that is not puncturable, so puncturable targets let the shot reach targets
            // behind them.
            for(int i = 0;i<hits.Length;i++){
                RaycastHit hit = hits[i];
                ShootingTarget target = hit.collider.GetComponent<ShootingTarget>();
                if(target != null){
                    isHitTarget = true;
                    fireData.targets.Add(target);
                    fireData.targetPositions.Add(hit.point);
                    fireData.ring += target.GetRing(hit.point);
                    if(!target.isPuncture){
                        break;
                    }
                }
            }
            if(isHitTarget){
                return fireData;
            }
        }
        
        // On a miss, the end point is the camera position plus the aim vector, minus 100 along
        // forward; with no wind this is 100 units straight ahead.
        Vector3 otherPosition = mainCamera.transform.position + direction - mainCamera.transform.forward * 100;
        fireData.targetPositions.Add(otherPosition);

        return fireData;
    }

    FireData GetBattleFireData(){
        fireData = new FireData();
        fireData.firePosition = gunController.firePosition.position;
        // Draws one ring, then uses the first child target whose GetRingPosition is not
        // Vector3.zero. If no target qualifies, the data has no targets and its ring stays 0.
        ShootingTarget[] targets = GameController.instance.targetSetting.GetComponentsInChildren<ShootingTarget>();
        int AIFireRing = GetAIFireRing();
        if(targets.Length > 0){
            for(int i = 0;i<targets.Length;i++){
                ShootingTarget target = targets[i];
                Vector3 firePosition = target.GetRingPosition(AIFireRing);
                Debug.Log("AIFireRing:" + AIFireRing);
                if(firePosition != Vector3.zero){
                    fireData.targets.Add(target);
                    fireData.targetPositions.Add(firePosition);
                    fireData.ring = AIFireRing;
                    break;
                }
            }
        }
        return fireData;
    }

    int GetAIFireRing(){
        
        // The weights depend on levelID L. The first three shrink with L² and valueCenter grows
        // with L, so higher levels make 12 more likely. For example, at L=1 the weights are
        // value10 ≈ 0.889, value9 = 1.125, value8 ≈ 1.429 and valueCenter ≈ 0.833, for a total ≈
        // 4.276.
        float levelID = GameController.instance.gameLevel.levelID;
        float value10 = 8f / (levelID * levelID + 8);
        float value9 = 9f / (levelID * levelID + 7);
        float value8 = 10f / (levelID * levelID + 6);
        float valueCenter = (levelID * 2f + 8) / 12f;
        
        float valueTotal = value10 + value9 + value8 + valueCenter;
        float randomValue = Random.Range(0f, valueTotal);
        Debug.Log("Total:" + valueTotal + "  Pro:" + randomValue);

        // The total is cut into bands from the top down: valueCenter gives 12, value8 gives 10,
        // value9 gives 9 and value10 gives 8. At L=1 a draw above 3.443 gives 12, above 2.014
        // gives 10, above 0.889 gives 9, and above 0 gives 8; 7 is returned only when the draw is
        // exactly 0.
        if(randomValue > valueTotal - valueCenter){
            return 12;
        }else if(randomValue > valueTotal - valueCenter - value8){
            return 10;
        }else if(randomValue > valueTotal - valueCenter - value8 - value9){
            return 9;
        }else if(randomValue > valueTotal - valueCenter - value8 - value9 - value10){
            return 8;
        }else{
            return 7;
        }
    }

    void RotateView(){
        if(isAIControl){
            return;
        }
        if(Input.GetMouseButtonDown(0) && !PointerOverUI()){
            inputMousePosition = Input.mousePosition;
            changeValue = Vector3.zero;
            isRotateView = true;
        }

        if(Input.GetMouseButton(0) && isRotateView){
            // Scales the drag by 512/Screen.width so turning speed does not depend on resolution;
            // a width of 1024 gives 0.5. changeValue is not cleared each frame, so holding a drag
            // keeps the view turning even when the mouse stops.
            float rate = 512 / (Screen.width * 1.0f);
            changeValue += (Input.mousePosition - inputMousePosition) * rate * 0.2f;
            inputMousePosition = Input.mousePosition;

            rotateViewX += changeValue.x * Time.deltaTime * 0.3f;
            rotateViewY -= changeValue.y * Time.deltaTime * 0.3f;

            // Yaw is clamped to ±40°, and pitch to -50°..25°; rotateViewY drives the x (pitch)
            // angle.
            rotateViewX = rotateViewX > 40 ? 40 : rotateViewX;
            rotateViewX = rotateViewX < -40 ? -40 : rotateViewX;

            rotateViewY = rotateViewY > 25 ? 25 : rotateViewY;
            rotateViewY = rotateViewY < -50 ? -50 : rotateViewY;

            Vector3 targetEulerAngles = new Vector3(rotateViewY, rotateViewX, 0);
            transform.localEulerAngles = targetEulerAngles;
        }

        if(Input.GetMouseButtonUp(0)){
            changeValue = Vector3.zero;
            inputMousePosition = Vector3.zero;
            isRotateView = false;
        }
    }

    /// <summary>
    /// Kept across turns, because ResetPlayer does not clear them.
    /// </summary>
    float rotateViewX;
    float rotateViewY;

    public void AIAim(){
        // Entry point of an AI turn. It does not set ToAim; the status stays as it is until the
        // coroutine sets Aim.
        aiAimTime = Random.Range(2f, 7f);
        StartCoroutine(ToAim(true));
        isRotateView = false;
    }

	public void Aim(){
        // Ignored while an AI turn owns the controller.
        if(isAIControl){
            return;
        }
        SetStatus(PlayerStatus.ToAim);
        StartCoroutine(ToAim(false));
    }

	IEnumerator ToAim(bool isAI){
        // The AI flag is set here and cleared only by ResetPlayer.
        m_isAIControl = isAI;
        redDotCamera.GetComponent<Cyvotor_TweenRuntime>().Play();
        if(!isAI){
            gunController.GetComponent<GunToAimTween>().Play(0.7f, gunCamera, redDot.lens.transform, false);
            redDot.lensMast.GetComponent<Cyvotor_TweenRuntime>().Play();
        }else{
            // The AI waits 0.4 s, then plays the gun tween with the AI flag and without the
            // lens-mask tween.
            yield return new WaitForSeconds(0.4f);
            gunController.GetComponent<GunToAimTween>().Play(0.7f, gunCamera, redDot.lens.transform, true);
        }
        Cyvotor_AudioManager.inter.Play(gunController.loadBulletAudio);
        yield return new WaitForSeconds(0.7f);
        if(!isAI){
            // Zoom is interpolated between standardField and maxZoom by the red dot's zoom
            // percent: 50 gives 31 × 0.5 + 14 = 29.5, and 100 gives 14.
            float zoomValue = (standardField - maxZoom) * (1 - redDot.zoom.value / 100f) + maxZoom;
            if(useMaxZoom){
                zoomValue = maxZoom;
            }
            mainCamera.GetComponent<Cyvotor_TweenRuntime>().animationTime = 0.7f;
            mainCamera.GetComponent<Cyvotor_TweenRuntime>().SetFirstTweenValue(standardField, zoomValue);
            mainCamera.GetComponent<Cyvotor_TweenRuntime>().Play();
            gunCamera.GetComponent<Cyvotor_TweenRuntime>().Play();
            yield return new WaitForSeconds(0.7f);
        }
        
        SetStatus(PlayerStatus.Aim);
        // The aim window is timed from here. Update reads aimStartTime only in Aim, which was set
        // on the line before in the same call.
        aimStartTime = Time.time;
    }

	IEnumerator BulletFly(){
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator ShowHitPosition(float waitTime){
        mainCamera.GetComponent<CameraShake>().ToShake();
        // WaitForSeconds uses scaled time, so any slow motion still left stretches this wait.
        yield return new WaitForSeconds(waitTime);
        SetStatus(PlayerStatus.LoadBullet);
    }

    public void ResetPlayer(){
        // Stopped first so that a pending ToAim or ShowHitPosition cannot change the status after
        // the reset.
        StopAllCoroutines();
        Time.timeScale = 1;
        // Each tween is disabled before its camera's values are set, so it cannot overwrite them.
        mainCamera.GetComponent<Cyvotor_TweenRuntime>().enabled = false;
        mainCamera.fieldOfView = standardField;
        mainCamera.transform.localPosition = Vector3.zero;
        mainCamera.transform.localEulerAngles = Vector3.zero;
        gunRoot.gameObject.SetActive(true);
        gunCamera.GetComponent<Cyvotor_TweenRuntime>().enabled = false;
        gunCamera.fieldOfView = standardField;
        redDotCamera.GetComponent<Cyvotor_TweenRuntime>().enabled = false;
        redDotCamera.transform.localEulerAngles = redDotCamera.GetComponent<Cyvotor_TweenRuntime>().firstTween.fromVector;
        // Puts the gun back under gunRoot and restores its poses, undoing the aim tween.
        gunController.transform.parent = gunRoot;
        gunController.GetComponent<GunToAimTween>().ResetPoses();
        redDot.lensMast.GetComponent<Cyvotor_TweenRuntime>().enabled = false;
        redDot.lensMast.GetComponent<Cyvotor_TweenRuntime>().PlayAtTime(0);
        breatheAudio.Stop();

        m_isAIControl = false;
        isRotateView = false;

        if(status != PlayerStatus.Wait){
            // Written directly, because SetStatus(Wait) would call ResetPlayer again.
            status = PlayerStatus.Wait;
        }

        if(onResetPlayer != null){
            onResetPlayer();
        }
    }
}
