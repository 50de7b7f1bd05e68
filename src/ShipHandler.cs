/*
 * Loads a track text asset into a grid of spawned scene objects and then moves the player ship
 * every frame against what was spawned. buildTrack reads header keys and the rows between the "N{"
 * and "}" lines, places each character at column*3, -row*3, and sorts what it creates into the
 * list fields, then turns off collisions between some groups. Step, SetForce, Docking, StopThrusts
 * and GetDockDirection all read those lists and the thruster, damage and landing components that
 * shipSetPos caches. init must run first to find the Ship object, and an 'S' cell must have been
 * read (calling shipSetPos) before any thruster or damage effect is used; ResetArrays empties the
 * lists between tracks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShipHandler
{
	public GameObject ship;
	private GameObject tempObject;
	private GameObject background;
	private GameObject shipPilot;
	private GameObject shipShield;
	private GameObject shipTapTutorial;

	/// <summary>
	/// Eight thruster particle systems taken from p_thrust_01 to p_thrust_08 of the active ship
	/// model, so index i maps to p_thrust_0(i+1); SetForce chooses indices by touch quadrant, and
	/// only fuvokakAudio[0] is used for sound.
	/// </summary>
	private ParticleSystem[] fuvokak = new ParticleSystem[8];
	private AudioSource[] fuvokakAudio = new AudioSource[8];
	private ParticleSystem damage;
	private ParticleSystem explosion;
	private AudioSource damageAudio;
	private AudioSource landingAudio;
	private AudioSource sunAudio;

	/// <summary>
	/// Offset of the last touch from screen centre with y flipped, written by SetForce; Step turns
	/// the pilot to face away from it.
	/// </summary>
	private Vector3 TouchVector = Vector3.zero;

	/// <summary>
	/// An x of -1000 marks a track without a sun: ResetArrays writes it, an 'O' cell in buildTrack
	/// overwrites it, and Step runs the sun check only when x is greater than -1000.
	/// </summary>
	private Vector2 SunPos = new Vector2(-1000, 0);
	/// <summary>
	/// These ArrayLists hold different element types: GameObjects for docks, stardust and powerups,
	/// Trash for both 'T' and 'X' cells, Astronaut, Asteroid, and Vector3 positions for black
	/// holes; Step's foreach loops cast to those types.
	/// </summary>
	private ArrayList dockArray = new ArrayList();
	private ArrayList trashArray = new ArrayList();
	private ArrayList astronautArray = new ArrayList();
	private ArrayList asteroidArray = new ArrayList();
	private ArrayList blackHoleArray = new ArrayList();
	private ArrayList stardustArray = new ArrayList();
	private ArrayList powerupArray = new ArrayList();
	/// <summary>
	/// Rotators and shooting towers, whose own and child colliders buildTrack sets to ignore
	/// astronauts, trash and powerups.
	/// </summary>
	private List<GameObject> AstronautNoCollisionArray = new List<GameObject>();
	/// <summary>
	/// Position of the first dock placed, read by GetDockDirection; ResetArrays does not change it.
	/// </summary>
	public Vector2 defDockPosition = new Vector2(0, 0);

	private const string EXPLOSION_SFX = "explosion_01";

    /// <summary>
    /// Scans the children of "Ship" and activates the one named "ship_0" + shipType, for example
    /// ship_03 for type 3; other children are left in whatever state they were. The pilot is then
    /// looked up at the path ship_01/rotate, while the shield and tap-tutorial children are
    /// optional and stay null when absent, which the toggle methods check for.
    /// </summary>
    public void init(int shipType){

		this.ship = GameObject.Find("Ship");

		for(int i = 0; i < this.ship.transform.childCount; i++) {
			Debug.Log("currShip '" + this.ship.transform.GetChild(i).gameObject.name + "' , length=" + this.ship.transform.GetChild(i).gameObject.name.Length);
			if(this.ship.transform.GetChild(i).gameObject.name.Equals("ship_0" + shipType)) {
				Debug.Log ("TALÁLAT '" + shipType + "'");
				this.ship.transform.GetChild(i).gameObject.SetActive(true);
			}                              
		}

		if (this.ship != null) {
			shipPilot = ship.transform.FindChild("ship_01/rotate").gameObject;
			shipShield = (ship.transform.FindChild("p_shield") == null) ? null : ship.transform.FindChild("p_shield").gameObject;
			shipTapTutorial = (ship.transform.FindChild("p_tap here") == null) ? null : ship.transform.FindChild("p_tap here").gameObject;

		}
	}
	/// <summary>
	/// Empties every track list and restores the no-sun marker; the spawned GameObjects themselves
	/// are not destroyed here, and defDockPosition, background and sunAudio keep their values.
	/// </summary>
	public void ResetArrays(){
		this. AstronautNoCollisionArray.Clear ();
		this.powerupArray.Clear();
		this.dockArray.Clear();
		this.trashArray.Clear();
		this.astronautArray.Clear();
		this.asteroidArray.Clear();
		this.blackHoleArray.Clear();
		this.stardustArray.Clear();
		this.SunPos.x = -1000;
		this.SunPos.y = 0;
	}
	public Vector3 shipGetPos() {
		return this.ship.transform.position;
	}
	/// <summary>
	/// Magnitude of the rigidbody velocity, in world units per second.
	/// </summary>
	public float getShipSpeed() {
		return this.ship.rigidbody.velocity.magnitude;
	}

	/// <summary>
	/// Moves the ship while keeping its z, then caches the eight thrusters, damage and explosion
	/// effects and landing audio of the model named by main.shipType. Each looked-up path must
	/// exist, since the results are used without a null check.
	/// </summary>
	public void shipSetPos(float x, float y) {
		Vector3 pos = this.ship.transform.position;
		pos.x = x;
		pos.y = y;
		this.ship.transform.position = pos;

		for(int i = 0; i < 8; i++) {
			GameObject tomb = GameObject.Find("Ship/ship_0" + main.shipType + "/p_thrust_0" + (i + 1));
			fuvokak[i] = tomb.GetComponent<ParticleSystem>();
			fuvokakAudio[i] = tomb.GetComponent<AudioSource>();
		}
		
		GameObject damageGO = GameObject.Find("Ship/p_damage");
		damage = damageGO.GetComponent<ParticleSystem>();
		damageAudio = damageGO.GetComponent<AudioSource>();
		
		damageGO = GameObject.Find("Ship/p_explosion");
		explosion = damageGO.GetComponent<ParticleSystem>();

		damageGO = GameObject.Find("Ship/ship_0" + main.shipType);
		landingAudio = damageGO.GetComponent<AudioSource>();
	}
	/// <summary>
	/// The damage particles restart on every call, but the sound starts only when asked for and not
	/// already playing, so hits in consecutive frames do not restart the clip.
	/// </summary>
	public void PlayDamage(bool soundNeeded)
    {
		Debug.Log("PlayDamage");
		damage.Play();
		if(soundNeeded && !damageAudio.isPlaying)
        {
            damageAudio.Play();
        }
	}
	/// <summary>
	/// GameObject.Find only finds active objects, so once the model has been deactivated here a
	/// later call plays no explosion; shipCleared is false only while this method runs.
	/// </summary>
	public void PlayExplosion() {
		MenuManager.Instance.shipCleared = false;

        GameObject damageGO = GameObject.Find("Ship/ship_0" + main.shipType);
		if(damageGO != null){
			explosion.Play();
            SoundManager.PlaySFX(EXPLOSION_SFX, false);
            damageGO.SetActive(false);
		}
		MenuManager.Instance.shipCleared = true;
	}

	/// <summary>
	/// Returns the track's fuel, References.fuelmenniseg unless a Fuel= line overrides it. Only
	/// dockArray is cleared here, so the other lists keep growing across calls unless ResetArrays
	/// runs in between; the ship's scale is set back to 1 because Docking shrinks it.
	/// </summary>
	public float buildTrack(int trackNo) {
		this.ship.transform.localScale = new Vector3 (1, 1, 1);
		dockArray.Clear();

		TextAsset asset = Resources.Load("Game/track" + trackNo, typeof(TextAsset)) as TextAsset;
		string fileContent = asset.text;

		int rowCount = 0;
		// Splitting on '\n' and trimming '\r' lets the asset use either LF or CRLF line endings.
		string[] lines = fileContent.Split('\n');
		bool beMode=false;

		float fuel = References.fuelmenniseg;

		for (int i = 0, len = lines.Length; i < len; i++) {
            var line = lines[i];

            string lineTrimmed = line.TrimEnd('\r', '\n');
			// Activates the child of BackGrounds whose name matches and deactivates all others;
			// with no match, background keeps whatever it held before. A "BackgroundDim=" line
			// does not match here, as its tenth character is 'D', not '='.
			if (lineTrimmed.Length >= "Background=".Length&&lineTrimmed.Substring(0,"Background=".Length).Equals("Background=")) {
				String backgroundName=lineTrimmed.Substring("Background=".Length);
				Debug.Log("background='" + backgroundName + "' , length=" + backgroundName.Length);
				for(int i2 = 0; i2 < GameObject.Find("BackGrounds").transform.childCount; i2++) {
				    GameObject currBG = GameObject.Find("BackGrounds").transform.GetChild(i2).gameObject;
				    if(currBG.name.Equals(backgroundName)) {
				        background = currBG;
                        background.SetActive(true);
					}else{
                        currBG.SetActive(false);
					}
				}
	        }

            // Needs nine space-separated invariant-culture numbers: position xyz, scale xyz, then
            // a rotation applied with Rotate, so it adds to the current rotation. For example "0 0
            // 10 2 2 1 0 0 90" places the background at z 10, doubles x and y scale and turns it
            // 90 degrees on z; fewer than nine values throws in the Debug.Log lines.
            if (lineTrimmed.Length >= "BackgroundDim=".Length&&lineTrimmed.Substring(0,"BackgroundDim=".Length).Equals("BackgroundDim=")) {
				String currBackgroundDim=lineTrimmed.Substring("BackgroundDim=".Length);
				String[] values=currBackgroundDim.Split(' ');
		   	    Debug.Log("values:"+values[0]+","+values[1]+","+values[2]);
				Debug.Log ("values:" + values[3]+","+values[4]+","+values[5]);
				Debug.Log ("values:"+ values[6]+"," +values[7]+"," +values[8]);
                if (background != null)
                {
                    background.transform.position = new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture));
                    background.transform.localScale = new Vector3(float.Parse(values[3], CultureInfo.InvariantCulture), float.Parse(values[4], CultureInfo.InvariantCulture), float.Parse(values[5], CultureInfo.InvariantCulture));
                    background.transform.Rotate(new Vector3(float.Parse(values[6], CultureInfo.InvariantCulture), float.Parse(values[7], CultureInfo.InvariantCulture), float.Parse(values[8], CultureInfo.InvariantCulture)));
                }
			}
			// Parsed with the invariant culture, so "Fuel=12.5" yields 12.5 whatever the device
			// locale; a later Fuel= line overrides an earlier one.
			if (lineTrimmed.Length >= "Fuel=".Length&&lineTrimmed.Substring(0, "Fuel=".Length).Equals("Fuel=")) {
				String mStr = lineTrimmed.Substring("Fuel=".Length);
				fuel=float.Parse(mStr, CultureInfo.InvariantCulture);
				Debug.Log ("Fuel='" + mStr + "', converted=" + fuel);
			}
			// The grid starts at a line beginning with the track number and '{', for example "4{"
			// for track 4; that line is not a row itself, and rowCount restarts at 0. Any line
			// starting with '}' ends the grid.
			if(lineTrimmed.Length >= (trackNo.ToString() + "{").Length && lineTrimmed.Substring(0, (trackNo.ToString() + "{").Length).Equals( trackNo.ToString() + "{" )) {
				beMode = true;
				rowCount=0;
			}
			else if(lineTrimmed.Length >= "}".Length && lineTrimmed.Substring(0, "}".Length).Equals("}")) {
				beMode = false;
			}
			else if(beMode) {
				// colCount goes up before the switch, so the first character is column 1 at x = 3,
				// and row 0 lies at y = 0; an 'S' as the third character of the second row calls
				// shipSetPos(9, -3).
				int colCount = 0;
				
				foreach(char c in lineTrimmed) {
					colCount++;
					// Cases that create a prefab set tempObject and break to the placement block
					// below; ship, trash, astronaut, asteroid, shield cells and whitespace use
					// continue to skip it, the object types receiving their coordinates as
					// constructor arguments instead.
					switch(c) {
						// Walls Horizontal
						case '-': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H")) as GameObject; break;
						} case '_': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H_02")) as GameObject; break;
						} case '~': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H_03")) as GameObject; break;
						} case 'V': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H_05")) as GameObject; break;
						} case 'P': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H_06")) as GameObject; break;
						} case 'C': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_H_07")) as GameObject; break;
						
						// WAll Verticals
						} case 'I': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V")) as GameObject; break;
						} case '|': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V_02")) as GameObject; break;
						} case '!': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V_03")) as GameObject; break;
						} case 'W': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V_05")) as GameObject; break;
						} case 'p': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V_06")) as GameObject; break;
						} case 'c': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_V_07")) as GameObject; break;

						// Walls Corners
						} case '\\': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_C_00")) as GameObject; break;
						} case '/': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_C_270")) as GameObject; break;
						} case '(': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_C_90")) as GameObject; break;
						} case ')': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_C_180")) as GameObject; break;
						} case '>': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_T_00")) as GameObject; break;
						} case '#': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_T_90")) as GameObject; break;
						} case '<': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_T_180")) as GameObject; break;
						} case '&': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Wall_T_270")) as GameObject; break;
						} case '5': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Dir_Arrow_00")) as GameObject; break;
						} case '6': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Dir_Arrow_90")) as GameObject; break;
						} case '7': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Dir_Arrow_180")) as GameObject; break;
						} case '8': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Dir_Arrow_270")) as GameObject; break;

						// Single Rot
						} case 'K': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rotator_01")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;
						} case 'L': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rotator_02")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;

						// Shooting Tower
						} case 'U': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Shoot_tower_H_00")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;
						} case 'Y': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Shoot_tower_H_90")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;
						} case 'y': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Shoot_tower_H_270")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;
						} case 'u': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Shoot_tower_H_180")) as GameObject; AstronautNoCollisionArray.Add(tempObject); break;

						// Dock
						} case 'D': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Dock")) as GameObject; tempObject.name = "Dock"; dockArray.Add(tempObject); break;

						// Ship
						} case 'S': {shipSetPos(colCount * 3, -rowCount * 3); continue;
							
						// Trash
						} case 'T': {trashArray.Add(new Trash(colCount * 3, -rowCount * 3, UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), "Trash", 6)); continue;
							
						// Astronaut
						} case 'A': {astronautArray.Add(new Astronaut(colCount * 3, -rowCount * 3, UnityEngine.Random.Range(-10, 10) / 50.0f, UnityEngine.Random.Range(-10, 10) / 50.0f, UnityEngine.Random.Range(-10, 10) / 50.0f)); continue;
							
						// Stardust
						} case 'h': {tempObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/StarDust")); tempObject.transform.Rotate(new Vector3(0, 0, 0)); tempObject.name = "StarDustRight"; stardustArray.Add(tempObject); break;
						} case 'j': {tempObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/StarDust")); tempObject.transform.Rotate(new Vector3(180, 0, 0)); tempObject.name = "StarDustLeft"; stardustArray.Add(tempObject); break;
						} case 'k': {tempObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/StarDust")); tempObject.transform.Rotate(new Vector3(90, 0, 0)); tempObject.name = "StarDustDown"; stardustArray.Add(tempObject); break;
						} case 'l': {tempObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/StarDust")); tempObject.transform.Rotate(new Vector3(270, 0, 0)); tempObject.name = "StarDustUp"; stardustArray.Add(tempObject); break;
							
						// Asteroid
						} case '1': {asteroidArray.Add(new Asteroid(colCount * 3, -rowCount * 3, 1, 0, 0)); continue;
						} case '2': {asteroidArray.Add(new Asteroid(colCount * 3, -rowCount * 3, -1, 0, 0)); continue;
						} case '3': {asteroidArray.Add(new Asteroid(colCount * 3, -rowCount * 3, 0, 1, 0)); continue;
						} case '4': {asteroidArray.Add(new Asteroid(colCount * 3, -rowCount * 3, 0, -1, 0)); continue;
							
						// Sun
						} case 'O': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Sun")) as GameObject; tempObject.name = "Sun"; sunAudio = tempObject.GetComponent<AudioSource>(); break;
							
						// BlackHole
						} case 'B': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BlackHole")) as GameObject; tempObject.name = "BlackHole"; break;

						// Fuel
						} case 'F': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Fuel")) as GameObject; tempObject.name = "Fuel"; powerupArray.Add(tempObject); break;
							
						// Repair
						} case 'R': {tempObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Repair")) as GameObject; tempObject.name = "Repair"; powerupArray.Add(tempObject); break;
							
						// Shield
						} case 'X': {trashArray.Add(new Trash(colCount * 3, -rowCount * 3, UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), "Shield", 4)); continue;
						} case ' ': continue;
						case '\n': continue;
						case '\r':continue;
						case '\v':  //vertical tab
						case '\f':
							break;
					}
					// Keeps the prefab's z and sets x and y from the cell, then parents the object
					// under objectsRoot. Name checks record the sun position, store each black
					// hole's position as a Vector3 for Step, and capture the first dock's
					// position.
					if (tempObject != null) {
						Vector3 pos = tempObject.transform.position;
						pos.x = colCount * 3;
						pos.y = -rowCount * 3;
						tempObject.transform.position = pos;
						tempObject.transform.parent = MenuManager.Instance.mainManager.objectsRoot.transform;
						if(tempObject.name.Equals("Sun")) {
							SunPos.x = pos.x;
							SunPos.y = pos.y;
						}
						if(tempObject.name.Equals("BlackHole")) {
							blackHoleArray.Add(tempObject.transform.position);

						}
						// dockArray.Count is 1 only right after the first dock is added, so later
						// docks never move defDockPosition.
						if(tempObject.name.Equals("Dock") && dockArray.Count == 1) {
							defDockPosition.x = tempObject.transform.position.x;
							defDockPosition.y = tempObject.transform.position.y;
							Debug.Log ("dockPos:" + defDockPosition);
						}

					}
				}
                // new row
				rowCount++;
			}
		}
		// Asteroids pass through astronauts, trash and powerups; an asteroid with no collider is
		// skipped.
		foreach(Asteroid a in asteroidArray) {
			Collider aCol = a.gameObject.collider;
			if (aCol == null) continue;
			foreach(Astronaut  as1 in astronautArray) {
				Collider c1 = as1.GetCollider();
				if(c1 != null) {
					Physics.IgnoreCollision(aCol, c1);
				}
			}
			foreach(Trash t in trashArray) {
				Collider c1 = t.GetCollider();
				if(c1 != null) {
					Physics.IgnoreCollision(aCol, c1);
				}
			}
			foreach(GameObject pu in powerupArray) {
				Collider c1 = pu.collider;
				if(c1 != null) {
					Physics.IgnoreCollision(aCol, c1);
				}
			}
		}
		// Gathers every astronaut, trash and powerup collider once, so each rotator and tower can
		// be told to ignore all of them.
		List<Collider> ignoredColliders = new List<Collider>();
		foreach(Astronaut  as1 in astronautArray) {
			Collider c1 = as1.GetCollider();
			if(c1 != null) {
				ignoredColliders.Add(c1);
			}
		}
		foreach(Trash t in trashArray) {
			Collider c1 = t.GetCollider();
			if(c1 != null) {
				ignoredColliders.Add(c1);
			}
		}
		foreach(GameObject pu in powerupArray) {
			Collider c1 = pu.collider;
			if(c1 != null) {
				ignoredColliders.Add(c1);
			}
		}

		foreach (GameObject noColliderArrayItem in AstronautNoCollisionArray) {
			Collider noCollider = noColliderArrayItem.collider;		

			if (noCollider != null) {
				ignoredColliders.ForEach (o => {
					Physics.IgnoreCollision(noCollider, o);
				});
			}
			
			// GetComponentsInChildren also returns a collider on the root object itself, so the
			// root's collider goes through this pass as well as the one above.
			List<Collider> noOtherColliderArray = noColliderArrayItem.GetComponentsInChildren<Collider>().ToList ();
			if (noOtherColliderArray.Count > 0) {
				noOtherColliderArray.ForEach (o => {
					
					ignoredColliders.ForEach (o1 => {
						Physics.IgnoreCollision(o, o1);
					});
				});
			}
		}

        // The grid's objects stay in the scene; only this fuel value is handed back to the caller.
        return fuel;
	}
	/// <summary>
	/// Does nothing when the ship has no p_shield child; LoweringShipShield below behaves the same
	/// way.
	/// </summary>
	public void RaiseShipShield ()
	{
		if (shipShield != null) {
						shipShield.SetActive (true);
				}
	}
	public void LoweringShipShield ()
	{
		if (shipShield != null) {
						shipShield.SetActive (false);
				}
	}
	/// <summary>
	/// Shows or hides the p_tap here child when it exists.
	/// </summary>
	public void SwitchTapTutorial (bool enable)
	{
		if (shipTapTutorial != null) {
						shipTapTutorial.SetActive (enable);
				}
	}

	
	// Lépteti a hajót
	public void Step(float delta) {
		// A zero delta returns before anything moves; delta is not read otherwise, as the pilot
		// turn uses Time.deltaTime.
		if (delta == 0) {
			return;
		}
		// Kiszámított pozíció beállítása a hajóra
		Vector3 pos = this.ship.transform.position;
		// The z is forced to 0 each frame to keep the ship on the play plane; pos also serves as
		// the ship position for every distance test below.
		pos.z = 0;
		ship.transform.position = pos;
		if (shipPilot != null) {
		// Angle of the reversed touch vector plus 90, wrapped into 0 to 360. A touch straight
		// right of centre, TouchVector (100, 0), gives Atan2(0, -100) = 180, then 270; a touch
		// above centre, (0, 100), gives -90, then 0.
		float LookAngle = Mathf.Atan2 (-TouchVector.y, -TouchVector.x) * Mathf.Rad2Deg + 90;
		if (LookAngle < 0f) {
			LookAngle += 360f;
				}
		// DeltaAngle gives the shortest signed difference in -180 to 180, which is capped at
		// PilotRotateSpeed * Time.deltaTime, so the pilot turns at most PilotRotateSpeed degrees
		// per second; at 180 and a 0.02 s frame that is 3.6 degrees.
		float angleDiff = Mathf.DeltaAngle (LookAngle, -shipPilot.transform.eulerAngles.z);
		if (angleDiff != 0) {
						if (Mathf.Abs (angleDiff) > References.PilotRotateSpeed * Time.deltaTime) {
								angleDiff = References.PilotRotateSpeed * Time.deltaTime * Mathf.Sign (angleDiff);
						}
						shipPilot.transform.RotateAround (shipPilot.transform.position, shipPilot.transform.forward, angleDiff);
				}
		}

		// Inside sunDistance the hull damage value is raised to at least sunStrength, and a flying
		// ship is switched to the Collision state.
		if (this.SunPos.x > -1000) {
			if(Vector2.Distance(this.SunPos, new Vector2(pos.x, pos.y)) < References.sunDistance) {
				if(main.collisionHull < References.sunStrength) {
					main.collisionHull = References.sunStrength;
				}
				if(main.shipState == main.shipStates.Fly) {
					main.shipState = main.shipStates.Collision;
				}
			}
		}

		// The pull is the offset divided by 8.5, so it grows with distance inside
		// blackHoleDistance: a hole 17 units to the right adds a force of 2 on x every Step.
		foreach(Vector3 blp in this.blackHoleArray) {
			if(Vector2.Distance(new Vector2(blp.x, blp.y), new Vector2(pos.x, pos.y)) < References.blackHoleDistance) {
				this.ship.rigidbody.AddForce(new Vector3(((blp.x - pos.x) / 8.5f), ((blp.y - pos.y) / 8.5f), 0));
			}
		}
		// Within 0.1 units of a dock the track is won, saving the astronaut count and opening the
		// end menu; the InstantWin button wins regardless of distance. Within 3 units the ship is
		// stopped every frame, and under Human control it switches to Docking and plays the
		// landing clip once.
		foreach (GameObject s in this.dockArray)
        {
            if ((Vector3.Distance(s.transform.position, this.ship.transform.position) < 0.1f && (main.controlState != main.controlStates.Docked)) || Input.GetButtonDown("InstantWin"))
            {
                main.controlState = main.controlStates.Docked;
                PlayerPrefs.SetInt("AstronautCount", main.astronautCount);
                MenuPageGameOverHandler.victory = true;
                MenuManager.Instance.EndMenu();
                Debug.Log("win");
            }
			if(Vector3.Distance(s.transform.position, this.ship.transform.position) < 3f && (main.controlState != main.controlStates.Docked)) {
				this.ship.rigidbody.velocity = new Vector3(0,0,0);
				this.ship.rigidbody.angularVelocity = new Vector3(0, 0, 0);
				if(main.controlState == main.controlStates.Human) {
					main.controlState = main.controlStates.Docking;					
					SoundManager.PlaySFX(landingAudio.clip, false);
				}
			}
		}
		// Trash, including shields, and astronauts advance once per Step.
		foreach(Trash t in trashArray) {
			t.Step();
		}
		foreach(Astronaut s in astronautArray) {
			s.Step();
		}

		// Stardust pushes only under Human control: within 3 units it adds 0.25 force in the
		// direction that buildTrack encoded in the object's name.
		if(main.controlState == main.controlStates.Human) {
			foreach(GameObject s in stardustArray) {
				if(Vector3.Distance(s.transform.position, this.ship.transform.position) < 3f) {
					Vector2 dir = new Vector2(0,0);
					switch(s.name) {
						case "StarDustUp": { dir = new Vector2(0, 1); break; }
						case "StarDustDown": { dir = new Vector2(0, -1); break; }
						case "StarDustLeft": { dir = new Vector2(-1, 0); break; }
						case "StarDustRight": { dir = new Vector2(1, 0); break; }
					}
					this.ship.rigidbody.AddForce(new Vector3((dir.x / 4.0f), (dir.y  / 4.0f), 0));
				}
			}
		}
		// Each asteroid steps, then an edge alert and camera shake are worked out from its
		// direction. For a left-moving asteroid, one 8 to 50 units to the right of the ship and
		// within 5 of the camera's y shows an alert at camera x + 7.2; otherwise the alert is
		// parked at (100, 100, 100). Shake is (50 - |dx|) / 200, so dx 10 gives 0.2 and dx 50
		// gives 0.
		foreach(Asteroid a in asteroidArray) {
			a.Step();
			Vector3 asPos = a.gameObject.transform.position;
			Vector3 showPos;
			if(a.moveX <= -1) {
				if(asPos.x - pos.x < 50 && asPos.x - pos.x >= 8
					   && (asPos.y > Camera.main.transform.position.y - 5)
					   && (asPos.y < Camera.main.transform.position.y + 5)) {
					showPos = new Vector3(Camera.main.transform.position.x + 7.2f, asPos.y, -1);
				} else {
					showPos = new Vector3(100, 100, 100);
				}
				if(asPos.x - pos.x < 50 && asPos.x - pos.x >= -8
					   && (asPos.y > Camera.main.transform.position.y - 5)
					   && (asPos.y < Camera.main.transform.position.y + 5)) {
					main.Shake(((50 - Mathf.Abs(asPos.x - pos.x)) / 200));				
				}
			} else if(a.moveX >= 1) {
				if(asPos.x - pos.x < -8 && asPos.x - pos.x >= -50
					   && (asPos.y > Camera.main.transform.position.y - 5)
					   && (asPos.y < Camera.main.transform.position.y + 5)) {
					showPos = new Vector3(Camera.main.transform.position.x - 7.2f, asPos.y, -1);
				} else {
					showPos = new Vector3(100, 100, 100);
				}
				if(asPos.x - pos.x < 8 && asPos.x - pos.x >= -50
					   && (asPos.y > Camera.main.transform.position.y - 5)
					   && (asPos.y < Camera.main.transform.position.y + 5)) {
					main.Shake(((50 - Mathf.Abs(asPos.x - pos.x)) / 200));				
				}
			} else if(a.moveY <= -1) {
				if(asPos.y - pos.y < 50 && asPos.y - pos.y >= 8
					   && (asPos.x > Camera.main.transform.position.x - 10)
					   && (asPos.x < Camera.main.transform.position.x + 10)) {
					showPos = new Vector3(asPos.x, Camera.main.transform.position.y + 4.2f, -1);
				} else {
					showPos = new Vector3(100, 100, 100);
				}
				if(asPos.y - pos.y < 50 && asPos.y - pos.y >= -8
					   && (asPos.x > Camera.main.transform.position.x - 10)
					   && (asPos.x < Camera.main.transform.position.x + 10)) {
					main.Shake(((50 - Mathf.Abs(asPos.y - pos.y)) / 200));				
				}
			} else {
				if(asPos.y - pos.y < -8 && asPos.y - pos.y >= -50
					   && (asPos.x > Camera.main.transform.position.x - 10)
					   && (asPos.x < Camera.main.transform.position.x + 10)) {
					showPos = new Vector3(asPos.x, Camera.main.transform.position.y - 4.2f, -1);	
				} else {
					showPos = new Vector3(100, 100, 100);
				}
				if(asPos.y - pos.y < 8 && asPos.y - pos.y >= -50
					   && (asPos.x > Camera.main.transform.position.x - 10)
					   && (asPos.x < Camera.main.transform.position.x + 10)) {
					main.Shake(((50 - Mathf.Abs(asPos.y - pos.y)) / 200));				
				}					
			}
			a.showAlert(showPos);
		}
	}

	/// <summary>
	/// posX and posY are screen coordinates. The force is the offset from centre divided by
	/// References.gyorsulas with x negated, turned from ship-local to world axes. On an 800x600
	/// screen a touch at (600, 100) gives local force (-200/g, -200/g), while TouchVector becomes
	/// (200, 200) because its y is flipped.
	/// </summary>
	public void SetForce (float posX, float posY)
	{
		Vector3 irany = ship.transform.TransformDirection ((posX - Screen.width / 2) / References.gyorsulas * -1, (posY - Screen.height / 2) / References.gyorsulas, 0);
		this.TouchVector = new Vector3(posX - Screen.width / 2, Screen.height - posY - Screen.height/2, 0);
		ship.rigidbody.AddForce (irany);		
		// Any touch sets the thrust sound to full volume, undoing the fade in StopThrusts.
		fuvokakAudio[0].volume=1;
		if (!fuvokakAudio[0].isPlaying) {fuvokakAudio[0].Play();}
		// Particles light by half-screen: 2 for right, 6 for left, 4 for the upper y half, 0 for
		// the lower, and 3, 1, 5, 7 for the diagonals. Rate is 30 times the fraction of the
		// half-width or half-height, so posX 600 on an 800-wide screen gives 30 * 200 / 400 = 15.
		// Setting time to 0 keeps StopThrusts from cutting an emitter that is still being driven,
		// and a touch exactly at centre lights none.
		if (posX > Screen.width / 2) {
			if (!fuvokak[2].isPlaying) {fuvokak[2].Play();}
			fuvokak[2].time=0;
			fuvokak[2].emissionRate = 30 * ((posX - Screen.width / 2) / (Screen.width / 2));
		}
		if (posX < Screen.width / 2) {
			if (!fuvokak[6].isPlaying) {fuvokak[6].Play();}
			fuvokak[6].time=0;
			fuvokak[6].emissionRate = 30 * ((Screen.width / 2 - posX) / (Screen.width / 2));
		}
		if (posY > Screen.height / 2) {
			if (!fuvokak[4].isPlaying) {fuvokak[4].Play();}
			fuvokak[4].time=0;
			fuvokak[4].emissionRate = 30 * ((posY - Screen.height / 2) / (Screen.height / 2));
		}
		if (posY < Screen.height / 2) {
			if (!fuvokak[0].isPlaying) {fuvokak[0].Play();}
			fuvokak[0].time=0;
			fuvokak[0].emissionRate = 30 * ((Screen.height / 2 - posY) / (Screen.height / 2));
		}
		if (posX > Screen.width / 2 && posY > Screen.height / 2) {
			if (!fuvokak[3].isPlaying) {fuvokak[3].Play();}
			fuvokak[3].time=0;
			fuvokak[3].emissionRate = 30 * ((posX - Screen.width / 2) / (Screen.width / 2));
		}
		if (posX > Screen.width / 2 && posY < Screen.height / 2) {
			if (!fuvokak[1].isPlaying) {fuvokak[1].Play();}
			fuvokak[1].time=0;
			fuvokak[1].emissionRate = 30 * ((posX - Screen.width / 2) / (Screen.width / 2));
		}
		if (posX < Screen.width / 2 && posY > Screen.height / 2) {
			if (!fuvokak[5].isPlaying) {fuvokak[5].Play();}
			fuvokak[5].time=0;
			fuvokak[5].emissionRate = 30 * ((Screen.width / 2 - posX) / (Screen.width / 2));
		}
		if (posX < Screen.width / 2 && posY < Screen.height / 2) {
			if (!fuvokak[7].isPlaying) {fuvokak[7].Play();}
			fuvokak[7].time=0;
			fuvokak[7].emissionRate = 30 * ((Screen.width / 2 - posX) / (Screen.width / 2));
		}
		
	}

	/// <summary>
	/// Moves the ship one fiftieth of the way to the first dock per call, so 10 units becomes 9.8,
	/// and shrinks it by 0.01 a call until scale x is no more than 0.1, about 90 calls from 1.
	/// Needs at least one dock in dockArray.
	/// </summary>
	public void Docking() {
		Vector3 pos = this.ship.transform.position;
		GameObject dock = (GameObject)this.dockArray[0];
		pos.x -= (pos.x - dock.transform.position.x) / 50;
		pos.y -= (pos.y - dock.transform.position.y) / 50;
		pos.z = 0;
		this.ship.transform.position = pos;
		Vector3 scale = this.ship.transform.localScale;
		if(scale.x > 0.1) {
			scale.x -= 0.01f;
			scale.y -= 0.01f;
			this.ship.transform.localScale = scale;
		}
	}
	/// <summary>
	/// Stops only emitters that have run more than 0.2 s since SetForce last reset their time. With
	/// burst 0 the thrust sound fades by 0.1 per call while volume is above 0, but the clip keeps
	/// playing.
	/// </summary>
	public void StopThrusts(int burst) {
		for(int i = 0; i < 8; i++) {
			if(fuvokak[i].isPlaying) {
				if(fuvokak[i].time > 0.2f){
					fuvokak[i].Stop();
				}
            }
		}
		if(burst == 0 && fuvokakAudio[0].volume > 0) {
			fuvokakAudio[0].volume -= 0.1f;
		}
	}
	/// <summary>
	/// Angle from the first dock to the ship, plus 90 and negated: a ship directly above the dock
	/// gives -180, to its right -90, below it 0.
	/// </summary>
	public float GetDockDirection() {
		Vector2 v = new Vector2(this.ship.transform.position.x, this.ship.transform.position.y) - this.defDockPosition;
		float degree = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		return (((degree + 90) * -1));
	}
	
}
