/*
 * Drives the first-person view camera. It aims the camera at lookAtMe, eases the field of view
 * back to a default, adds a decaying random screen shake, and runs several timed screen-filter
 * effects. The look and shake step is not run from Update. It runs through
 * IK_BipedHelper.LaterUpdate, which Initialize hooks up, so it happens after the biped IK pass.
 * Update only advances the filter fades. Damage, Transition, SetBlink and SetTvNoise start those
 * effects, and UpdateShaders fades them out frame by frame. Shake requests from weapons and
 * explosions all feed one shared screenShakeLeft value.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using zl;

public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;
    Camera camera;
    public Transform lookAtMe;
    CameraFilterPack_TV_LED tvLED;
    CameraFilterPack_TV_Distorted tdDistorted;
    CameraFilterPack_Gradients_Ansi ansi;
    CameraFilterPack_Noise_TV_2 tvNoise;
    Quaternion defaultForward;
    PostProcessLayer postProcessLayer;

    public MonoBehaviour[] otherScreenFilters;
    /// <summary>
    /// Turns the extra filter components and the post-process layer on or off together; Start
    /// applies the saved setting this way.
    /// </summary>
    public void EnableFilters(bool enable)
    {
        foreach (MonoBehaviour o in otherScreenFilters)
        {
            o.enabled = enable;
        }

        postProcessLayer.enabled = enable;
    }
    private void Awake()
    {
        instance = this;
        camera = GetComponent<Camera>();
        // The filter and post-process components are read from weaponCamera, not from this camera,
        // so weaponCamera must be assigned before Awake runs.
        tvLED = weaponCamera.GetComponent<CameraFilterPack_TV_LED>();
        tdDistorted = weaponCamera.GetComponent<CameraFilterPack_TV_Distorted>();        
        ansi = weaponCamera.GetComponent<CameraFilterPack_Gradients_Ansi>();        
        tvNoise = weaponCamera.GetComponent<CameraFilterPack_Noise_TV_2>();        
        postProcessLayer = weaponCamera.GetComponent<PostProcessLayer>();
    }
    public void SetFOV(float f)
    {
        // Convert f from horizontal FOV to vertical
        f = 2 * Mathf.Atan(Mathf.Tan(f * Mathf.Deg2Rad * 0.5f) / camera.aspect) * Mathf.Rad2Deg;
        // Example: a horizontal 90° at a 16:9 aspect gives tan 45° = 1, then 1 / 1.778 = 0.5625,
        // atan = 29.36°, doubled to about 58.7° vertical.
        camera.fieldOfView = f;        
        // Storing the same value in both fields stops the easing in UpdateCameraLook, so the new
        // FOV takes effect at once.
        defaultFOV = camera.fieldOfView;
        currentFOV = camera.fieldOfView;
    }
    public Actor_Walker actor;
    public Camera weaponCamera;
    
    // Start is called before the first frame update
    void Start()
    {
        EnableFilters(MainCore.instance.GetFiltersEnabled());

        float origFov = MainCore.GetCurrentFOV();
        SetFOV(origFov);               
    }
    
    bool fuk = true;
    // Update is called once per frame
    void Update()
    {
        UpdateShaders();                        
    }

    void UpdateShaking()
    {
        // Skips shaking while the game is paused, so the remaining shake is kept for when time
        // resumes.
        if (Time.timeScale == 0) return;

        if (screenShakeLeft > 0)
        {
            // The jitter range is half the remaining shake, scaled by the global setting. Each
            // axis gets an offset in ±ratio, added to a point 32 units ahead, so larger values
            // tilt the view further.
            float ratio = screenShakeLeft * 0.5f * MainCore.instance.screenshakeRatio;
            Vector3 forward = new Vector3(Utils.Random(-ratio, ratio), Utils.Random(-ratio, ratio), Utils.Random(-ratio, ratio));
            transform.LookAt(transform.position + transform.forward * 32 + forward);
            // The shake decays at 3.5 per second. A shake of 0.75 lasts about 0.21 s.
            screenShakeLeft -= Time.deltaTime * 3.5f;
        }
    }

    float screenShakeLeft;
    public void ResetScreenShake()
    {
        screenShakeLeft = 0;
    }

    internal void Initialize(Transform transformToFollow)
    {
        // Hooking into LaterUpdate makes UpdateCameraLook run after the IK helper's own update, so
        // the camera follows the final head pose. ikBipedHelper must be assigned before this call.
        defaultForward = transform.localRotation;
        ikBipedHelper.LaterUpdate += new IK_BipedHelper.UpdateEnd(UpdateCameraLook);
        this.transformToFollow = transformToFollow;
    }

    public IK_BipedHelper ikBipedHelper;
    Transform transformToFollow;
    internal Vector3 lastCenterPos;

    private void FixedUpdate()
    {
    }

    void UpdateCameraRot()
    {
        actor.UpdateRotation();
    }

    public void UpdateCameraLook()
    {
        // LookAt runs first and the shake runs last. The shake builds its offset from the freshly
        // set forward, so jitter never builds up across frames.
        transform.LookAt(lookAtMe.position, lookAtMe.up);

        if (currentFOV != defaultFOV)
        {
            // Each call closes 25 × deltaTime of the remaining gap to defaultFOV. At 60 fps that
            // is about 42% per frame.
            currentFOV = Mathf.Lerp(currentFOV, defaultFOV, Time.deltaTime * 25);
            camera.fieldOfView = currentFOV;
        }

        UpdateShaking();
    }

    bool blinkIsOn;
    public void SetBlink()
    {
        blinkIsOn = true;

        ansi.enabled = true;
        ansi.Fade = 0.125f;
    }

    bool tvnoiseISOn;
    bool shadersOn;
    void UpdateShaders()
    {
        if (blinkIsOn)
        {
            // SetBlink starts the fade at 0.125, and at 1 per second it ends after 0.125 s.
            ansi.Fade -= Time.deltaTime * 1;
            if (ansi.Fade <= 0)
            {
                blinkIsOn = false;
                ansi.enabled = false;
            }
        }

        if (shadersOn)
        {
            tdDistorted.Distortion -= Time.deltaTime * 20;
            // The LED cell size follows the falling distortion plus 5. Distortion drops 20 per
            // second, so a full Transition(0) at distortion 10 clears in 0.5 s.
            tvLED.Size = Mathf.RoundToInt(tdDistorted.Distortion) + 5;

            if (tdDistorted.Distortion <= 0)
            {
                tvLED.enabled = false;
                tdDistorted.enabled = false;
                shadersOn = false;
            }
        }

        if (tvnoiseISOn)
        {
            // This catches noise whose Fade is already at or below zero while the flag is still
            // set, and just hides the filter.
            if (tvNoise.Fade <= 0)
            {
                tvNoise.enabled = false;
                return;
            }

            tvNoise.Fade -= Time.deltaTime * 5;
            // Passing the decayed Fade through SetTvNoise means that once it crosses zero, the
            // else branch clears the flag and resets Fade.
            SetTvNoise(tvNoise.Fade);
        }
    }

    float defaultFOV = 60f;
    float currentFOV;
    /// <summary>
    /// ratio 0 gives the strongest effect (LED size 15, distortion 10), and ratio 1 gives none.
    /// UpdateShaders then fades it out.
    /// </summary>
    public void Transition(float ratio)
    {
        shadersOn = true;

        tvLED.enabled = true;
        tvLED.Size = Mathf.RoundToInt(15 * (1 - ratio));
        tdDistorted.enabled = true;
        tdDistorted.Distortion = 10 * (1 - ratio);
    }

    public void Damage()
    {
        shadersOn = true;

        tvLED.enabled = true;
        tvLED.Size = 2;
        tdDistorted.enabled = true;
        tdDistorted.Distortion = 3;
    }

    public void SetTvNoise(float ratio)
    {
        if (ratio > 0)
        {
            tvnoiseISOn = true;
            tvNoise.enabled = true;
            tvNoise.Fade = ratio;
        }
        else
        {
            if (tvnoiseISOn)
            {
                tvnoiseISOn = false;
                tvNoise.enabled = false;
                tvNoise.Fade = 0;
            }
        }
    }

    internal void ShakeByFiringWeapon(float bulletDamage, float shakeRatio = 1f)
    {
        // Example: bulletDamage 50 at shakeRatio 1 gives 0.4, and 0.8 is requested.
        float shk = bulletDamage * 0.008f * shakeRatio;        
        InitScreenShake(shk * 2);
    }
    internal void TempShootShake()
    {
        InitScreenShake(0.25f);
    }

    internal static Vector3 GetTargetPos()
    {
        // Returns the point 64 units straight ahead of the camera.
        return instance.transform.position + instance.transform.forward * 64;
    }

    internal void TempShootShake2()
    {
        InitScreenShake(0.75f);
    }

    internal static void ExplosionHappenedAt(Vector3 position, float maxDamage)
    {
        float distFromMe = Vector3.Distance(instance.transform.position, position);
        // Scaling distance by 0.4 makes the cutoff of 20 equal 50 real units. Example: 25 units
        // becomes 10, giving (10/20) × maxDamage × 0.025, which is 1.25 for maxDamage 100.
        distFromMe *= 0.4f;
        if (distFromMe < 20)
            instance.InitScreenShake((20 - distFromMe)/20 * maxDamage * 0.025f);
    }
    public void InitScreenShake(float amount)
    {
        // Keeps the larger value, so a weak shake never shortens a stronger one still running.
        if (amount > screenShakeLeft)
            screenShakeLeft = amount;
    }    

    internal static void ShowDamageDirection(float dmg, Vector3 contactPoint, ActorPlayerStub actorPlayerStub, Actor attacker)
    {
    }

    internal float GetScreenPos(Vector3 position)
    {
        Vector3 screenPoint = camera.WorldToScreenPoint(position);
        Vector2 screenPos;
        screenPos = new Vector2();
        screenPos.x = screenPoint.x / camera.pixelWidth;
        screenPos.y = screenPoint.y / camera.pixelHeight;        

        // After normalising to 0..1 per axis, subtracting 0.5 centres the result. The magnitude is
        // 0 at screen centre and about 0.707 at a corner.
        screenPos.x -= 0.5f;
        screenPos.y -= 0.5f;
        return screenPos.magnitude;
    }
}
