/*
 * Turns mouse input into a world-selection carousel. While a press that began inside mouseRect is
 * held, a float smoothValue follows the pointer. On release, a long drag snaps currentValue to the
 * projected index, and a short one raycasts for a tapped object or steps by an edge click. When no
 * drag is active, Update eases smoothValue toward currentValue with SmoothDamp. A tap on an object
 * named "0" to "9" first focuses that world; a second tap compares its StarRequirement from
 * StagesParser with currentStarsNEW and either plays a locked animation or plays an open animation
 * and then loads a scene through a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

// a class for 3d object swiping
public class SwipeControl : MonoBehaviour {

	private GameObject clickedOnObj;
	private GameObject[] arrayOfWorlds;
	public GameObject worldPrefab;
	private int worldCounter = 0;
    private TextMesh txtTotalStatistics;

    private int indexOfWorldFocused = -1;

    // used to mark skipping setup if needed, use Setup() to manually call
	public bool skipAutoSetup = false;

	// varialble which defines each step
	public float partWidth = 1;

	// key values, used to read where main body is
	public int startValue = 0;
	/// <summary>
	/// This is the index the carousel settles on. The release and edge-click code keeps it within 0
	/// to maxValue.
	/// </summary>
	public int currentValue = 0;
	// a maximum value, increments the read
	public int maxValue = 10;

	// the area where control is detected
	public Rect mouseRect = new Rect (0, 0, 0, 0);

	// rectangles used to detect clicks on left/right
	public Rect leftEdgeRectForClickSwitch = new Rect (0, 0, 0, 0);
	public Rect rightEdgeRectForClickSwitch = new Rect (0, 0, 0, 0);

	// really basic tolerance for step skips
	public float SWIPE_TOLERANCE = 450;

	public bool controlEnabled = true;

	// enable/disable click control
	public bool allowInput = true;

	public bool clickEdgeToSwitch = true;

	// automatically calculated
	public float partFactor = 1;

	// change if gui/world/scene is skewed
	public Matrix4x4 matrix = Matrix4x4.identity;

	private bool touched = false;


	private int[] fingerStartArea = new int[5];     // mouse, 1,2,3,4,5
	/// <summary>
	/// Records where the current press began: 1 inside mouseRect (a drag is active), -5 on the back
	/// button, and 0 after a drag is released.
	/// </summary>
	private int mouseStartArea = 0;

	/// <summary>
	/// This is the continuous carousel position in index units, and it may be fractional between
	/// worlds.
	/// </summary>
	public float smoothValue = 0;
	/// <summary>
	/// A swipe changes the selection only if the projected release position differs from
	/// currentValue by more than this amount.
	/// </summary>
	public float smoothDragOffset = 0.2f;

	private float smoothStartPos = 0.0f;

	private float lastSmoothValue = 0;
	/// <summary>
	/// Holds the last five smoothValue samples, newest first. Their average gives the drag velocity
	/// used on release.
	/// </summary>
	private float[] prevSmoothValue = new float[5];

	/// <summary>
	/// This stamp uses realtimeSinceStartup, so the SmoothDamp step does not depend on
	/// Time.timeScale.
	/// </summary>
	private float realtimeStamp = 0f;

	public float xVelocity = 0f;
	public float maxSpeed = 20f;

	/// <summary>
	/// Both this and SWIPE_TOLERANCE are compared with the squared drag distance. Under 200 (about
	/// 14 units) the release is also raycast as a tap, under 450 (about 21 units) edge clicks
	/// apply, and at 450 or more the swipe snap runs instead.
	/// </summary>
	public float MAGNITUDE_FACTOR = 200f;

	private Vector2 mStartPos;

	private Vector3 pos;
	private Vector2 tPos;

	public bool debug = false;
	
	/// <summary>
	/// When set, a tap on the focused world "0" does not open it.
	/// </summary>
	public static bool lockControls = false;

    /// <summary>
    /// Unparents LifeManager, then waits two frames per check until the animation stops, and loads
    /// the given scene index if asked. Because the loop is do-while, the load is delayed by at
    /// least two frames even if the animation has already ended.
    /// </summary>
    private IEnumerator PlayAndWaitForAnimation(Animation animation, bool loadAnotherScene, int indexOfSceneToLoad) {
		if(GameObject.Find("LifeManager").transform.parent != null)
			GameObject.Find("LifeManager").transform.parent = null;
		do {
			yield return null;
			yield return null;
		} while(animation.isPlaying);

		if (loadAnotherScene) {
			Application.LoadLevel(indexOfSceneToLoad);
		}

    }

	/// <summary>
	/// When skipAutoSetup is true, Setup is left for a caller to invoke.
	/// </summary>
	void Start () {
		if(clickEdgeToSwitch && !allowInput) {
			Debug.LogWarning("You have enabled clickEdgeToSwitch, but it will not work because allowInput is disabled!", this);
		}
		if(!skipAutoSetup)
			Setup() ;
	}

	/// <summary>
	/// partFactor turns pointer x into index units: with partWidth 300, a 150-unit drag moves
	/// smoothValue by 0.5. smoothValue takes the old currentValue before currentValue is reset to
	/// startValue, so the carousel eases from the old index to the start index.
	/// </summary>
	public void Setup () {
		// calculate size factor, used in main update
		partFactor = (1.0f / partWidth);
		smoothValue = currentValue;
		currentValue = startValue;

		if(mouseRect != new Rect(0,0,0,0)) {
			SetMouseRect(mouseRect);
		}
		// A zero rect counts as unset, and the edge rects then default to the two halves of
		// mouseRect.
		if(leftEdgeRectForClickSwitch == new Rect(0,0,0,0)) {
			CalculateEdgeRectsFromMouseRect();
		}


		// Pointer positions are mapped through this matrix's inverse, so a zero matrix is replaced
		// by identity.
		if(matrix == Matrix4x4.zero) {
			matrix = Matrix4x4.identity.inverse;
		}
	}

	public void SetMouseRect (Rect myRect) {
		mouseRect = myRect;
	}

	public void CalculateEdgeRectsFromMouseRect () {
		CalculateEdgeRectsFromMouseRect(mouseRect);
	}
	/// <summary>
	/// Splits the rect into halves. For example, a rect 600 wide at x 0 gives a left part from 0 to
	/// 300 and a right part from 300 to 600.
	/// </summary>
	public void CalculateEdgeRectsFromMouseRect (Rect myRect) {
		leftEdgeRectForClickSwitch.x = myRect.x;
		leftEdgeRectForClickSwitch.y = myRect.y;
		leftEdgeRectForClickSwitch.width = (myRect.width * 0.5f);
		leftEdgeRectForClickSwitch.height = myRect.height;

		rightEdgeRectForClickSwitch.x = myRect.x + (myRect.width * 0.5f);
		rightEdgeRectForClickSwitch.y = myRect.y;
		rightEdgeRectForClickSwitch.width = (myRect.width * 0.5f);
		rightEdgeRectForClickSwitch.height = myRect.height;
	}

	public void SetEdgeRects (Rect leftRect, Rect rightRect) {
		leftEdgeRectForClickSwitch = leftRect;
		rightEdgeRectForClickSwitch = rightRect;
	}

	/// <summary>
	/// Returns the arithmetic mean. Applied to the five-slot history, it gives the recent average
	/// position used to estimate velocity.
	/// </summary>
	private float GetAvgValue (float[] arr) {
		float sum = 0;
		for(int i = 0; i < arr.Length; i++) {
			sum += arr[i];
		}
		return sum / arr.Length;
	}

	private void FillArrayWithValue (float[] arr, float val) {
		for(int i = 0; i < arr.Length; i++) {
			arr[i] = val;
		}
	}

	void Update () {

		// touched is cleared each frame and set only while a drag that began in mouseRect is
		// active. While it stays false, the SmoothDamp easing below moves smoothValue.
		if(controlEnabled) {
			touched = false;

			if(allowInput) {
				// Escape leaves the map unless the shop is open. LifeManager is unparented and the
				// money saved before scene 1 loads.
				if(Input.GetKeyUp((KeyCode.Escape)) && !LifeManager.shopOpened){
					GameObject.Find("LifeManager").transform.parent = null;
					PlayerPrefs.SetInt("TotalMoney", StagesParser.currentMoney);
					PlayerPrefs.Save();
					Application.LoadLevel(1);
				}
				// check for back button
				if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
					// Mouse y is flipped to a top-left origin and mapped through the inverse
					// matrix, so tPos shares coordinates with mouseRect and the edge rects.
					pos = new Vector3(Input.mousePosition[0], Screen.height - Input.mousePosition[1], 0);
					tPos = matrix.inverse.MultiplyPoint3x4(pos);

					clickedOnObj = RaycastFunct(Input.mousePosition);

					// Marking -5 on press means the back action below fires only when both the
					// press and the release hit HolderButtonBack.
					if(Input.GetMouseButtonDown(0) && clickedOnObj != null && clickedOnObj.name.Equals("HolderButtonBack"))
						mouseStartArea = -5;
					else if(Input.GetMouseButtonDown(0) &&
					   mouseRect.Contains(tPos)) {
						mouseStartArea = 1;
					} else if(Input.GetMouseButtonUp(0) && clickedOnObj != null && clickedOnObj.name.Equals("HolderButtonBack") && mouseStartArea == -5 && !LifeManager.shopOpened) {
						if(PlaySounds.soundOn) {
							PlaySounds.Play_Button_GoBack();
						}
						GameObject.Find("ButtonBack").animation.Play();
						GameObject.Find("LifeManager").transform.parent = null;
                        PlayerPrefs.SetInt("TotalMoney", StagesParser.currentMoney);
                        PlayerPrefs.Save();
						Application.LoadLevel(1);
					}
				if(mouseStartArea == 1) {
					touched = true;
					// smoothStartPos stores smoothValue plus the pointer x in index units, and
					// later frames subtract the current x. Moving the pointer left by one
					// partWidth therefore raises smoothValue by one.
					if(Input.GetMouseButtonDown(0)) { // press
						// store initial startPos
						mStartPos = tPos;
						// set desired value to temporary smoothValue to be able to calculate desired position
						smoothStartPos = smoothValue + (tPos.x * partFactor);
						// Filling the history with the value at press time keeps samples from an
						// earlier drag out of the first average.
						FillArrayWithValue(prevSmoothValue, smoothValue);
					}


					smoothValue = smoothStartPos - (tPos.x * partFactor);
					// smoothValue is allowed to overshoot either end by 0.12 while dragging.
					if(smoothValue < -0.12f) {
						smoothValue = -0.12f;
					} else if(smoothValue > maxValue + 0.12f) {
						smoothValue = maxValue + 0.12f;
					}

					if(Input.GetMouseButtonUp(0)) {
						// on mouse up (dragging stopped)
						// currently dragging, check for movement and modify smooth
						if((tPos - mStartPos).sqrMagnitude < SWIPE_TOLERANCE) { // must be on any screen
							// check to see if we dragged too little to switch
							if((tPos - mStartPos).sqrMagnitude < MAGNITUDE_FACTOR) {
								clickedOnObj = RaycastFunct(Input.mousePosition);
								// check to see if pressableObj is the clicked object
                                if (clickedOnObj != null && !LifeManager.shopOpened) {
                                    // Only objects named "0" to "9" are treated as worlds. A tap
                                    // on a world that is not focused only sets currentValue; a tap
                                    // on the focused one tries to open it.
                                    if (clickedOnObj.name.Equals("0") || clickedOnObj.name.Equals("1") || clickedOnObj.name.Equals("2") || clickedOnObj.name.Equals("3") || clickedOnObj.name.Equals("4") || clickedOnObj.name.Equals("5") || clickedOnObj.name.Equals("6") || clickedOnObj.name.Equals("7") || clickedOnObj.name.Equals("8") || clickedOnObj.name.Equals("9")) {
                                        if (clickedOnObj.name.Equals("0") && currentValue != 0) {
                                            currentValue = 0;
                                        } else if (clickedOnObj.name.Equals("1") && currentValue != 1) {
                                            currentValue = 1;
                                        } else if (clickedOnObj.name.Equals("2") && currentValue != 2) {
                                            currentValue = 2;
                                        } else if (clickedOnObj.name.Equals("3") && currentValue != 3) {
                                            currentValue = 3;
                                        } else if (clickedOnObj.name.Equals("4") && currentValue != 4) {
                                            currentValue = 4;
                                        } else if (clickedOnObj.name.Equals("5") && currentValue != 5) {
                                            currentValue = 5;
                                        } else if (clickedOnObj.name.Equals("6") && currentValue != 6) {
                                            currentValue = 6;
                                        } else if (clickedOnObj.name.Equals("7") && currentValue != 7) {
                                            currentValue = 7;
                                        } else if (clickedOnObj.name.Equals("8") && currentValue != 8) {
                                            currentValue = 8;
                                        } else if (clickedOnObj.name.Equals("9") && currentValue != 9) {
                                            currentValue = 9;
                                        } else if (clickedOnObj.name.Equals("0") && currentValue == 0 && !lockControls) {//open press
                                            //animate open
                                            StagesParser.currSetIndex = 0;//OVAJ = JEDAN JEDINI PUT VRACA CAM CONTROL U STAGE IZBOR
                                            if (PlaySounds.soundOn) {
                                                PlaySounds.Play_Button_OpenWorld();
                                            }
                                            GameObject.Find("" + 0).transform.GetChild(0).animation.Play("ClickOpenWorld");
                                            Animation animation = GameObject.Find("" + 0).transform.GetChild(0).animation;
                                            //open scene animation
                                            StartCoroutine(PlayAndWaitForAnimation(animation, true, 4));

                                        } else if ((clickedOnObj.name.Equals("1") && currentValue == 1) || (clickedOnObj.name.Equals("2") && currentValue == 2) || (clickedOnObj.name.Equals("3") && currentValue == 3) || (clickedOnObj.name.Equals("4") && currentValue == 4) || (clickedOnObj.name.Equals("5") && currentValue == 5) || (clickedOnObj.name.Equals("6") && currentValue == 6) || (clickedOnObj.name.Equals("7") && currentValue == 7) || (clickedOnObj.name.Equals("8") && currentValue == 8) || (clickedOnObj.name.Equals("9") && currentValue == 9)) {

                                            // The name is parsed back to an index to look up the
                                            // threshold. For example, tapping the focused "3" with
                                            // 50 stars against its 69 plays ClosedWorld and the
                                            // locked sound.
                                            string worldToFocus = clickedOnObj.name;
                                            int indexOfWorldToFocus;
                                            int.TryParse(worldToFocus, out indexOfWorldToFocus);

                                            int starsNeededForThisWorldIndex = 0;

                                            starsNeededForThisWorldIndex = StagesParser.SetsInGame[indexOfWorldToFocus].StarRequirement;


                                            //"StarRequirement 5w > lastWorldStars"
                                            if (starsNeededForThisWorldIndex > StagesParser.currentStarsNEW) {




                                                GameObject.Find(worldToFocus).transform.GetChild(0).animation.Play("ClosedWorld");
                                                if (PlaySounds.soundOn) {
                                                    PlaySounds.Play_Button_LockedLevel_Click();
                                                }

                                            } else if (starsNeededForThisWorldIndex <= StagesParser.currentStarsNEW) {//open press
                                                if (PlaySounds.soundOn) {
                                                    PlaySounds.Play_Button_OpenWorld();
                                                }
                                                // currSetIndex records the opened world before scene
                                                // 4 loads.
                                                StagesParser.currSetIndex = indexOfWorldToFocus;//OVAJ = JEDAN JEDINI PUT VRACA CAM CONTROL U STAGE IZBOR
                                                GameObject.Find("" + indexOfWorldToFocus).transform.GetChild(0).animation.Play("ClickOpenWorld");
                                                Animation animation = GameObject.Find("" + indexOfWorldToFocus).transform.GetChild(0).animation;
                                                //open scene animation
                                                StartCoroutine(PlayAndWaitForAnimation(animation, true, 4));
                                            }

                                        }
                                    }
                                }
							}

							// do left or right if enabled (checks rects from calculate rects method)
							if(clickEdgeToSwitch) {
								// This runs for every release below SWIPE_TOLERANCE, including
								// taps handled above, and steps one index toward the clicked half.
								if(leftEdgeRectForClickSwitch.Contains(tPos)) {
									currentValue -= 1;
									if(currentValue < 0) {
										currentValue = 0;
									}
								} else if(rightEdgeRectForClickSwitch.Contains(tPos)) {
									currentValue += 1;
									if(currentValue > maxValue) {
										currentValue = maxValue;
									}
								}
							}
						} else {
							// The projected position is smoothValue plus its offset from the
							// recent average. For example, smoothValue 2.3 and average 2.0 give
							// 2.6; with currentValue 2 the gap of 0.6 exceeds 0.2, so currentValue
							// becomes 3 and xVelocity 0.3 seeds the easing.
							if((currentValue) - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) > smoothDragOffset ||
							   (currentValue) - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) < -smoothDragOffset) { // held long enough, do switch sequence

								currentValue = (int)(Mathf.Round(smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))));
								xVelocity = smoothValue - GetAvgValue(prevSmoothValue);
								if(currentValue > maxValue) {
									currentValue = maxValue;
								} else if(currentValue < 0) {
									currentValue = 0;
								}
							}
						}
						// Resetting the area ends the drag, so touched stays false from the next
						// frame.
						mouseStartArea = 0;
					}
					// push in array thingy
					for(int i = prevSmoothValue.Length - 1; i > 0; i--) {
						prevSmoothValue[i] = prevSmoothValue[i - 1];
					}
					prevSmoothValue[0] = smoothValue;
				}
				}

			}
			if(!touched) {
				// SmoothDamp uses a 0.3 smoothing time capped at maxSpeed, and its step is the
				// real time since the previous enabled frame.
				smoothValue = Mathf.SmoothDamp(smoothValue, currentValue, ref xVelocity, 0.3f, maxSpeed, Time.realtimeSinceStartup - realtimeStamp);
			}
			// The stamp is refreshed on every enabled frame, dragging or not, so the next easing
			// step covers only one frame.
			realtimeStamp = Time.realtimeSinceStartup;

		}
	}

	//USED TO DETECT OBJECT PRESSED
	private GameObject RaycastFunct (Vector3 v) {
		// Only objects on the GUI layer are hit, at any distance.
		Ray ray = GameObject.Find("Main Camera").camera.ScreenPointToRay(v + Vector3.forward * 10);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("GUI"))) {
			return hit.transform.gameObject;
		}
		return null;
	}


	/// <summary>
	/// When debug is on, shows pos and tPos beside the first touch and draws mouseRect through the
	/// same matrix that input mapping uses.
	/// </summary>
	void OnGUI () {
		if(debug) {
			if(Input.touchCount > 0)
				GUI.Label(new Rect(Input.GetTouch(0).position.x + 15, Screen.height - Input.GetTouch(0).position.y - 60, 200, 100), "pos : " + pos.ToString() + "\ntPos: " + tPos.ToString());
			GUI.matrix = matrix;
			GUI.Box(mouseRect, GUIContent.none); // touch area
		}
	}
}
