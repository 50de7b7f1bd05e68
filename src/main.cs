/*
 * Runs one play session. Awake creates the root object that spawned objects hang under. StartGame
 * clears that root and rebuilds the track from the saved track and ship choices, then sets ended
 * to false so that Update starts working. Each frame, Update turns mouse or touch input into
 * thrust and fuel use, steps the ship, moves the camera, and resolves the one-shot ship state held
 * in the static shipState. StopGame sets ended again, which makes Update return at once.
 */
using UnityEngine;

public class main : MonoBehaviour
{
	public enum controlStates {
        Human,
        Docking,
        Docked,
        Explosion
    }

    public enum shipStates
    {
        Fly,
        Collision,
        Refuel,
        Repair,
        Shield
    }

    /// <summary>
    /// These defaults are overwritten from PlayerPrefs in BuildTRack, and both are then used as
    /// 1-based indices.
    /// </summary>
    public static int shipType = 1;
    public static int currTrack = 1;

    ShipHandler shipHandler = new ShipHandler();
    float controllerX;
    float controllerY;
    int controllerButtonStatus;
    public static int astronautCount = 0;
    Texture2D arrow;
    Texture2D atlas;

    /// <summary>
    /// Holds the damage of the pending collision. The Collision case spends it and then sets it
    /// back to zero.
    /// </summary>
    public static float collisionHull = 0.0f;
    static float shakeStrength = 0.0f;

    public float CameraZoomTime = 2.0f;
    public float CameraZoomDistance = 2.0F;

	/// <summary>
	/// Starts true, so Update does nothing until BuildTRack finishes and sets it to false.
	/// </summary>
	public bool ended = true;

    public float max_fuel = 0.0f;
    float max_hull = 0.0f;

	public static shipStates shipState;
	public static controlStates controlState;
    public float fuel = References.fuelmenniseg;
    public float hull = References.hull;
    public float shield = References.shield;
    public static float ElapsedTime {
        get {
            return elapsedTime;
        }
        set {
            // Because Update adds to ElapsedTime through this setter, the menu gets the rounded
            // seconds on every frame.
            elapsedTime = value; MenuManager.Instance.SetElapsedTime(Mathf.RoundToInt(elapsedTime));
        }
    }


    float OriginalCameraDistance;

    [HideInInspector]
    public GameObject objectsRoot;

    public static float elapsedTime;

    void Awake()
    {
        objectsRoot = new GameObject();
        objectsRoot.name = "Objects";
        if (PlayerPrefs.HasKey("User_Progress"))
        {
            DebugConsole.Log("User Progress FOUND!!");
        }
        else
        {
            DebugConsole.Log("User Progress NOT FOUND!!");
            PlayerPrefs.SetInt("User_Progress", 1);
        }
    }

    void Start()
    {
        ended = true;
        // The camera's starting z is captured once. It is the base distance for both the zoom and
        // the follow camera.
        OriginalCameraDistance = Camera.main.transform.position.z;
    }

    public void StartGame()
    {
        MenuPageGameOverHandler.victory = false;
        astronautCount = 0;
        ClearTrack();
        BuildTRack();
        // Setting this to zero also restarts the opening camera zoom in Update.
        ElapsedTime = 0.0F;
    }

    public void StopGame(bool clearTrack = true)
    {
        if (clearTrack)
            ClearTrack();

        ended = true;
    }

    public void BuildTRack()
    {
        currTrack = PlayerPrefs.GetInt("CurrTrack");
        shipType = PlayerPrefs.GetInt("CurrShip");

        arrow = (Texture2D)Resources.Load("Textures/arrow", typeof(Texture2D));
        atlas = (Texture2D)Resources.Load("Textures/atlas", typeof(Texture2D));

        controlState = controlStates.Human;
        hull = References.hull * References.shipHullModifiers[shipType - 1];
        fuel = References.fuelmenniseg;
        shield = 0;

        shipHandler.init(shipType);

        // buildTrack's return value replaces the base fuel set above. It is then scaled by the
        // ship's modifier, and max_fuel is taken after that scaling, so Refuel restores the scaled
        // amount.
        fuel = shipHandler.buildTrack(currTrack);
        if (currTrack == 1)
            shipHandler.SwitchTapTutorial(true);


        // Zeroing the velocities makes each new run start at rest.
        shipHandler.ship.rigidbody.velocity = Vector3.zero;
        shipHandler.ship.rigidbody.angularVelocity = Vector3.zero;

        fuel = fuel * References.shipFuelModifiers[shipType - 1];
        max_fuel = fuel;
        max_hull = hull;
        ended = false;

    }

    public void ClearTrack()
    {
        // Destroying the root removes every object parented under it, such as Trash instances. A
        // fresh root is made at once, so new spawns have a parent.
        Destroy(objectsRoot);
        objectsRoot = new GameObject();
        objectsRoot.name = "Objects";

        shipHandler.ResetArrays();

        collisionHull = 0;
    }

    public static void Shake(float strength)
    {
        shakeStrength = strength;
    }

    void Update()
    {
        if (ended)
            return;

        ElapsedTime += Time.deltaTime;

        float dt = Time.deltaTime;

        shakeStrength = 0.0F;

        // The button status codes are 0 for idle, 1 for held and 2 for just released.
        controllerButtonStatus = 0;
        controllerX = Input.mousePosition.x;
        // Mouse y is flipped to a top-left origin. Touch y further down is not flipped.
        controllerY = Screen.height -Input.mousePosition.y;

        if (Input.GetMouseButton(0) ||
            Input.GetMouseButtonUp(0))
        {
            if (Input.GetMouseButton(0))
                controllerButtonStatus = 1;
            if (Input.GetMouseButtonUp(0))
                controllerButtonStatus = 2;
        }
        else if (Input.touchCount > 0)
        {
                controllerX = Input.touches[0].position.x;
                controllerY = Input.touches[0].position.y;

            // A touch counts only inside the left or bottom 10% strip. On a 1000x800 screen, a
            // touch at (50, 400) is kept, while one at (500, 400) is cleared to idle.
            if (controllerX > Screen.width * 0.1 && controllerY > Screen.height * 0.1)
            {
                controllerX = 0.0F;
                controllerY = 0.0F;
                controllerButtonStatus = 0;
            }
            else
            {
                controllerButtonStatus = 1;
            }
        }
        else
        {
            if (controllerButtonStatus == 1)
                controllerButtonStatus = 2;
            else
                controllerButtonStatus = 0;
        }

        if (controlState == controlStates.Docking) // If the in-docking process
        {
            shipHandler.Docking();
        }

        if (controlState == controlStates.Explosion)
        {
            shipHandler.ship.rigidbody.velocity = Vector3.zero;
            shipHandler.ship.rigidbody.angularVelocity = Vector3.zero;
        }

            // Left mouse button + under the manual mode
            if (controllerButtonStatus == 1)
            {
                if (controlState == controlStates.Human)
                {
                    // No thrust is applied while pressing the top-right corner, which is the right
                    // 13% and top 20% in flipped coordinates. On a 1000x800 screen, (900, 100) is
                    // skipped and (900, 300) thrusts.
                    if (controllerX < Screen.width * 0.87 || controllerY > Screen.height * 0.2)
                    {
                        if (dt > 0.0F && ended == false)
                        {
                            shipHandler.SetForce(controllerX, controllerY);
                        }
                    }
                }
                // Fuel falls by a fixed amount per held frame, not scaled by dt, and in any
                // control state. A paused frame with dt of 0 costs nothing.
                fuel -= References.fogyasztas * (dt == 0.0F ? 0.0F : 1.0F); // If not staying at one place AND fuel consumption

                if (fuel < 0)
                {
                    Debug.Log("lose");
                    MenuPageGameOverHandler.victory = false;
                    MenuManager.Instance.LateEndMenu(2.0F);
                }

            if(currTrack == 1)
                    shipHandler.SwitchTapTutorial(false);

            }
        shipHandler.StopThrusts(controllerButtonStatus);
        shipHandler.Step(dt);

        if (shield > 0) shipHandler.RaiseShipShield();
        else
            shipHandler.LoweringShipShield();


        // For the first CameraZoomTime seconds, the camera moves between the original distance and
        // that distance plus CameraZoomDistance. With the default 2 seconds, t is 0.5 at 1 second.
        // After that, it follows the ship's x and y with a random offset of radius shakeStrength,
        // and z stays fixed.
        if (ElapsedTime >= CameraZoomTime)
        {
            Vector3 shipPos = shipHandler.shipGetPos();
            Vector3 v = UnityEngine.Random.insideUnitSphere * shakeStrength;
            Vector3 cp = new Vector3(shipPos.x + v.x, shipPos.y + v.y, OriginalCameraDistance);
            Camera.main.transform.position = cp;
        }
        else
        {
            float dTime_onCameraZoom = ElapsedTime / CameraZoomTime;
            Vector3 shipPos = shipHandler.shipGetPos();
            Vector3 from = new Vector3(shipPos.x, shipPos.y, OriginalCameraDistance);
            Vector3 to = new Vector3(shipPos.x, shipPos.y, OriginalCameraDistance + CameraZoomDistance);
            Camera.main.transform.position = Interpolator.Cosine_Interpolate(to, from, dTime_onCameraZoom);
        }

        // State machine
        switch (shipState)
        {
            case shipStates.Refuel:
                {
                    fuel = max_fuel;
                    shipState = shipStates.Fly;
                    break;
                }
            case shipStates.Repair:
                {
                    hull = max_hull;
                    shipState = shipStates.Fly;
                    break;
                }
            case shipStates.Shield:
                {
                    shield = References.shield;
                    shipState = shipStates.Fly;
                    MenuManager.Instance.ShieldActivated();
                    break;
                }
            case shipStates.Collision:
                {
                    // Sun will burn us everytime
                    if (collisionHull == References.sunStrength)
                        shipHandler.PlayDamage(false);
                    else
                        shipHandler.PlayDamage(true); // Play random damage sound
                    // The shield absorbs damage first. With shield 30 and damage 50, the shield
                    // ends at 0 and the hull loses 20. With shield 80 and damage 50, the shield
                    // ends at 30 and the hull is untouched.
                    if (shield > 0.0F)
                    {
                        shield -= collisionHull;
                        if (shield < 0.0F)
                        {
                            collisionHull = -shield;
                            shield = 0.0F;
                        }
                        else
                            collisionHull = 0.0F;
                    }
                    if (collisionHull != 0.0F)
                        hull -= collisionHull; // Hull serves as a HP

                    // The test is strictly less than zero, so a hull of exactly 0 still survives.
                    if (hull < 0.0F)
                    {
                        controlState = controlStates.Explosion;
                        shipHandler.PlayExplosion(); // Play explosion AND NOT OBJECT REMOVING
                        MenuPageGameOverHandler.victory = false;
                        MenuManager.Instance.LateEndMenu(2.0F);
                    }
                    shipState = shipStates.Fly;
                    collisionHull = 0;
                    break;
                }
        }
    }

    void DrawAtlasText(Rect pos, Texture2D text, Rect textCoord)
    {
        // Converts a pixel rectangle measured from the atlas's top-left into normalized UVs
        // measured from the bottom-left. For a 512-tall atlas with y 0 and height 64, v is 1 - 0 -
        // 0.125 = 0.875, and the UV height is 0.125.
        GUI.DrawTextureWithTexCoords(pos, text, new Rect(textCoord.x / text.width, 1 - textCoord.y / text.height - textCoord.height / text.height, textCoord.width / text.width, textCoord.height / text.height));
    }

    void OnGUI()
    {
        // GUI.skin.label is the shared skin style, so these changes affect every label. The font
        // size uses integer division, so a 1120-pixel-wide screen gives 40.
        GUIStyle fontStyle = GUI.skin.label;
        fontStyle.fontSize = (Screen.width / 28);
        fontStyle.normal.textColor = new Color(1.0F, 0.4F, 0.0F);
    }
}
