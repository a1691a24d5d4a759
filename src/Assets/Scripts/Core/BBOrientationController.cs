/*
 * Keeps one scene-wide component that classifies the screen (landscape, wide, tablet), picks a
 * resolution set from configuration, swaps atlas resolutions and drives the registered
 * BBOrientationAnimation components when the screen changes. Awake, or the first access to
 * instance, reads the screen size, subscribes to config and skin notifications, and runs
 * loadConfig, calculateAspectScale, calculateResolutionMode and setAtlasResolutions in that order.
 * The order matters: calculateAspectScale walks the list that loadConfig loads, and
 * calculateResolutionMode reads the set that calculateAspectScale picks. LateUpdate detects a
 * width change and reruns the same pass through orientationWillChange. The static screenWidth and
 * screenHeight are read by the animation components, and the orientation lock is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBOrientationController : MonoBehaviour
{
  #region singleton
  static private BBOrientationController sharedInstance;
  
  /// <summary>
  /// Lazy lookup: the first access searches the scene and calls Awake on the found object, so it is
  /// initialised even when reached before Unity's own Awake. The hasStartedUp guard then turns
  /// Unity's later Awake call into a no-op. Returns null, after logging, when no controller exists.
  /// </summary>
  static public BBOrientationController instance
  {
    get {
      if (sharedInstance == null) {
        sharedInstance = FindObjectOfType(typeof(BBOrientationController)) as BBOrientationController;
        if (sharedInstance != null) {
          sharedInstance.Awake();
        }
        if (sharedInstance == null) {
          Debug.Log("Could not locate a BBOrientationController object. You have to have exactly one BBOrientationController in the scene.");
        }
      }
  
      return sharedInstance;
    }
  }
  #endregion
  
  
  public float rotationDuration = 0.5f;
  public OrientationResolution resolutionMode;
  public bool doubleColumn;
  public bool HDAtlases;
  public bool isTablet;
  public bool isLandscape;
  public bool isWide;
  private ScreenOrientation screenOrientation;
  /// <summary>
  /// Width at the last layout pass. LateUpdate compares Screen.width against it, so only a width
  /// change triggers a new pass.
  /// </summary>
  private float savedScreenWidth;
  /// <summary>
  /// Components added by registerMover. Each orientation pass notifies them in registration order.
  /// </summary>
  private List<BBOrientationAnimation> movers = new List<BBOrientationAnimation>();
  public List<BBAtlasSet> atlasSets = new List<BBAtlasSet>();
  public float aspectScale = 1;
  public float maxInlineImageWidth = 300f;
  public float maxInlineImageHeight = 400f;
  /// <summary>
  /// Hashtables read by calculateAspectScale through the keys x, y, scale, twoColumn, tablet, rez
  /// and fontSize. loadConfig fills it from the portrait or landscape config key.
  /// </summary>
  private ArrayList aspectConfigList;
  /// <summary>
  /// The entry picked by calculateAspectScale. It stays null when the list has no entries.
  /// </summary>
  public Hashtable currentRezSet;
  /// <summary>
  /// Makes Awake run once even though both the instance getter and Unity can call it.
  /// </summary>
  private bool hasStartedUp = false;
  /// <summary>
  /// Start at 768x1024 and are overwritten with the real screen size in Awake and on every
  /// orientation pass.
  /// </summary>
  static public float screenWidth = 768f;
  static public float screenHeight = 1024f;
  
  public void Awake() {
    if (hasStartedUp) return;
      hasStartedUp = true;  
      screenWidth = Screen.width;
      screenHeight = Screen.height;
      savedScreenWidth = Screen.width;
      
      // These notification names match the public methods BBConfigDidUpdate and BBSkinDidChange
      // below.
      BBNotificationServer.instance.addObserver(this.gameObject, "BBConfigDidUpdate");
      BBNotificationServer.instance.addObserver(this.gameObject, "BBSkinDidChange");
      
      loadConfig();
      calculateAspectScale();
      calculateResolutionMode();  
      setAtlasResolutions();
      
      BBFontController.instance.updateDynamicFlag();  
      // Runs after calculateAspectScale because it reads fontSize from currentRezSet.
      setInitialFontSize();
      
  }
  
  /// <summary>
  /// Unlocking stores 0 and restores auto-rotation. Locking stores 1 plus an orientation derived
  /// from the device: for example, a device lying FaceUp while isLandscape is true locks to
  /// LandscapeLeft.
  /// </summary>
  public void lockOrientation(bool isLocked) {
    Debug.Log("LOCK ORIENTATION "+isLocked);
    if (isLocked == false) {
      PlayerPrefs.SetInt("BBScreenOrientationIsLocked", 0);
      setLockedOrientation();
    } else {
      PlayerPrefs.SetInt("BBScreenOrientationIsLocked", 1); 
      // Portrait is the default, which covers a device held in Portrait.
      ScreenOrientation screenLock = ScreenOrientation.Portrait;
      if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
        screenLock = ScreenOrientation.LandscapeLeft;
      } 
      if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
        screenLock = ScreenOrientation.LandscapeRight;
      }
      if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown) {
        screenLock = ScreenOrientation.PortraitUpsideDown;
      } 
      // Flat or unknown device orientations fall back to the isLandscape flag from the last
      // calculateAspectScale run.
      if (Input.deviceOrientation == DeviceOrientation.FaceDown || Input.deviceOrientation == DeviceOrientation.FaceUp || Input.deviceOrientation == DeviceOrientation.Unknown) {
        if (isLandscape) {
          screenLock = ScreenOrientation.LandscapeLeft;
        } else {
          screenLock = ScreenOrientation.Portrait;
        }
      }
      Debug.Log("LOCK ORIENTATION set to:"+screenLock+" "+Input.deviceOrientation);
      // Stored as the enum's int value; setLockedOrientation casts it back.
      PlayerPrefs.SetInt("BBScreenOrientationLockValue", (int)screenLock); 
      PlayerPrefs.Save();
      setLockedOrientation();
    }
  }
  
  public void setLockedOrientation() {
    // A missing lock key counts as unlocked, giving auto-rotation.
    if (PlayerPrefs.GetInt("BBScreenOrientationIsLocked", 0) == 1) {
      ScreenOrientation screenLock = (ScreenOrientation)PlayerPrefs.GetInt("BBScreenOrientationLockValue", 0);
      Debug.Log("DO LOCK ORIENTATION set to:"+screenLock);
      Screen.orientation = screenLock;
      
    } else {
      Debug.Log("DO UNLOCK ORIENTATION set to: auto");
      Screen.orientation = ScreenOrientation.AutoRotation;
      
    }
  }
  
  /// <summary>
  /// Seeds BBFontSize from the current resolution set only on first run, so a stored size is never
  /// overwritten.
  /// </summary>
  public void setInitialFontSize() {
    if (PlayerPrefs.HasKey("BBFontSize")) {
      return;
    }
    float fontSize = BBSystemHelper.floatFromHashObject(currentRezSet["fontSize"]);
    PlayerPrefs.SetFloat("BBFontSize",fontSize);
  }
  
  public void BBConfigDidUpdate() {
    // Reloads only the list. Scale and resolution are not recomputed until the next orientation
    // pass.
    loadConfig();
  }
  
  public void BBSkinDidChange() {
    // A skin change reruns the full orientation pass, including the movers.
    orientationWillChange();
  }
  
  public void loadConfig() {
    int scrW = Screen.width;
    int scrH = Screen.height;
    // Only a strictly wider screen uses the landscape list; a square screen uses the portrait
    // list.
    if (scrW > scrH) {
      aspectConfigList = BBConfigManager.instance.arrayListForKey("aspectSetConfigLandscape");
    } else {
      aspectConfigList = BBConfigManager.instance.arrayListForKey("aspectSetConfigPortrait");
    }
    
  }
  /// <summary>
  /// Scales the rect uniformly to fit inside the screen. It first matches the height, then matches
  /// the width if the result overflows. Example: 768x1024 on a 1024x768 screen gives factor 0.75,
  /// which is 576x768 and fits. x and y are kept.
  /// </summary>
  public static Rect fitToScreen(Rect source) {
    Rect newRect = source;
    float newW = Screen.width;
    float newH = Screen.height;
    float factor = newH / source.height;
    newRect.width = source.width * factor;
    newRect.height = source.height * factor;
    if (newRect.width > newW) {
      factor = newW / source.width;
      newRect.width = source.width * factor;
      newRect.height = source.height * factor;
    }
    return newRect;
  }
  
  /// <summary>
  /// Scales the rect uniformly to cover the screen. Example: 768x1024 on a 1024x768 screen first
  /// gives 576x768; 576 is narrower than 1024, so the factor becomes 1024/768 and the result is
  /// 1024x1365.3.
  /// </summary>
  public static Rect fillScreen(Rect source) {
    Rect newRect = source;
    float newW = Screen.width;
    float newH = Screen.height;
    float factor = newH / source.height;
    newRect.width = source.width * factor;
    newRect.height = source.height * factor;
    if (newRect.width < newW) {
      factor = newW / source.width;
      newRect.width = source.width * factor;
      newRect.height = source.height * factor;
    }
    return newRect;
  }

  /// <summary>
  /// Points each reference atlas at its high or medium set according to HDAtlases. No branch
  /// selects a low set.
  /// </summary>
  private void setAtlasResolutions() {
    if (HDAtlases) {
      foreach (BBAtlasSet atlasSet in atlasSets) {
        atlasSet.referenceAtlas.replacement = atlasSet.highRezAtlas;
      }
    } else {
      foreach (BBAtlasSet atlasSet in atlasSets) {
        atlasSet.referenceAtlas.replacement = atlasSet.mediumRezAtlas;
      }
    }
  }

  /// <summary>
  /// Picks the resolution set. An entry with exactly the screen's x and y wins and returns at once.
  /// Otherwise each entry becomes current until one covers the screen in both dimensions while a
  /// previous pick exists; the loop then stops and keeps that previous pick. Example with entries
  /// 320x480, 640x960, 768x1024: a 700x1000 screen stops at 768x1024 and keeps 640x960, while a
  /// 750x1334 screen is not covered by any entry and ends on 768x1024.
  /// </summary>
  private void calculateAspectScale() {
    int scrW = Screen.width;
    int scrH = Screen.height;
    if (scrW > scrH) {
      isLandscape = true;
    } else {
      isLandscape = false;
    }
    isWide = false;
    if (isLandscape == true) {
      // The threshold sits just above 4:3. 1136x640 (1.775) counts as wide; 1024x768 (1.333) does
      // not.
      if (((float)scrW / (float)scrH) > 1.34) {
        isWide = true;
      }
    }
    // Cleared so that the first entry in the list is always taken.
    currentRezSet = null;
    foreach (Hashtable rezSet in aspectConfigList) {
      int sh = BBSystemHelper.intFromHashObject(rezSet["y"]);
      int sw = BBSystemHelper.intFromHashObject(rezSet["x"]);
      if (sw == scrW && sh == scrH) {
        aspectScale = BBSystemHelper.floatFromHashObject(rezSet["scale"]);
        doubleColumn = BBSystemHelper.boolFromHashObject(rezSet["twoColumn"]);
        if (isLandscape == true) {
          // Landscape limits inline images to 35% of width, portrait to 80%; both limit height to
          // 60%. Example: a 1024x768 landscape screen gives 358.4x460.8.
          maxInlineImageWidth = scrW * 0.35f;
          maxInlineImageHeight = scrH * 0.6f;
        } else {
          maxInlineImageWidth = scrW * 0.8f;
          maxInlineImageHeight = scrH * 0.6f;
        }
        // Android always uses a single column, whatever the config says.
        if (Application.platform == RuntimePlatform.Android) {
          doubleColumn = false;
        }
        if (rezSet["tablet"] as string == "YES" && Application.platform == RuntimePlatform.IPhonePlayer) {
          isTablet = true;
        } else {
          isTablet = false;
        }
        // On an exact match, the editor on macOS is also treated as a tablet when the entry says
        // so.
        if (rezSet["tablet"] as string == "YES" && Application.platform == RuntimePlatform.OSXEditor) {
          isTablet = true;
        }
        currentRezSet = rezSet;
        return;
      }
      // A covering entry ends the search only if an earlier entry has already been taken.
      if (sw >= scrW && sh >= scrH && currentRezSet != null) {
        sh = BBSystemHelper.intFromHashObject(currentRezSet["y"]);
        sw = BBSystemHelper.intFromHashObject(currentRezSet["x"]);
        return;
      } else {
        currentRezSet = rezSet;
        // In this non-exact branch only the iPhone player can set isTablet.
        if (rezSet["tablet"] as string == "YES" && Application.platform == RuntimePlatform.IPhonePlayer) {
          isTablet = true;
        } else {
          isTablet = false;
        }
        
        aspectScale = BBSystemHelper.floatFromHashObject(rezSet["scale"]);
        doubleColumn = BBSystemHelper.boolFromHashObject(rezSet["twoColumn"]);
        if (isLandscape == true) {
          maxInlineImageWidth = scrW * 0.35f;
          maxInlineImageHeight = scrH * 0.6f;
        } else {
          maxInlineImageWidth = scrW * 0.8f;
          maxInlineImageHeight = scrH * 0.6f;
        }
        if (Application.platform == RuntimePlatform.Android) {
          doubleColumn = false;
        }        
      }
    }    
  }
  
  /// <summary>
  /// Maps rez values "SD", "LOW" and "HD" to a mode; anything else becomes Standard. It reads
  /// currentRezSet, so calculateAspectScale must run first.
  /// </summary>
  public void calculateResolutionMode() {
    if ((currentRezSet["rez"] as string) == "SD") {
      resolutionMode = OrientationResolution.Standard;
      return;
    }
    if ((currentRezSet["rez"] as string) == "LOW") {
      resolutionMode = OrientationResolution.Low;
      return;
    }    
    if ((currentRezSet["rez"] as string) == "HD") {
      resolutionMode = OrientationResolution.High;
      return;
    }    
    
    resolutionMode = OrientationResolution.Standard;
  }

  /// <summary>
  /// Goes through instance, so registering can locate and initialise the controller. With no
  /// controller in the scene, the mover is not recorded.
  /// </summary>
  public static void registerMover(BBOrientationAnimation aMover) {
    if (instance != null) {
      instance.movers.Add(aMover);
    }
  }

  public static void deregisterMover(BBOrientationAnimation aMover) {
    // Checks the cached field directly, so deregistering never triggers a scene search or an
    // Awake.
    if (sharedInstance == null) {
      return;
    }
    instance.movers.Remove(aMover);
  }

  /// <summary>
  /// Coroutine that advances every mover once per frame over duration seconds, then calls
  /// orientationDidChange on each.
  /// </summary>
  IEnumerator moveTo(float duration){
    // Timestamp for the start of the lerp.
    float fStartTime = Time.time;
    
    // The time between the start and destination positions.
    float fLerpLength = duration;
    
    // Find our fraction between the two.
    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
    
    // Loop while we are not there (as measured by our fraction being >= 1).
    while ( fCurrLerp <= 1 ) {
      
      // Update how far through the lerp we are using our timestamps for fidelity. 
      fCurrLerp = (Time.time - fStartTime) / fLerpLength;
      
      // Go through our list of objects and tell them to actually lerp to the correct positions.
      foreach (BBOrientationAnimation mover in movers) {
        // The last pass can see a fraction above 1 (0.52 s into 0.5 s gives 1.04), so Min clamps
        // it to the end pose.
        mover.moveToLerp (Mathf.Min(fCurrLerp, 1f));
      }
      
      // Wait until the start of the next frame and continue.
      yield return null;
    }
    foreach (BBOrientationAnimation mover in movers) {
      mover.orientationDidChange();
    }
    
  }

  /// <summary>
  /// Recomputes from the config Awake loaded and applies any saved lock. The first full pass is
  /// deferred by 0.01 s through Invoke, so it runs in a later update rather than inside Start.
  /// </summary>
  void Start () {
    
    savedScreenWidth = Screen.width;
    
    calculateAspectScale();
    calculateResolutionMode();  
    setAtlasResolutions();
    BBFontController.instance.updateDynamicFlag();
    
    setLockedOrientation();
    
    Invoke("startupOrientation", 0.01f);
  }
  /// <summary>
  /// After a scene load, refreshes the static size, reapplies the lock and runs a full pass on the
  /// next frame.
  /// </summary>
  void OnLevelWasLoaded(int level) {
    
    calculateScreenSize();
    setLockedOrientation();
    
    BBAnimationHelper.playOnNextFrame(this, ()=>{
      startupOrientation();
      });
  }

  public bool orientationIsPortrait(DeviceOrientation orientation) {
    if (orientation == DeviceOrientation.Portrait) return true;
    if (orientation == DeviceOrientation.PortraitUpsideDown) return true;
    return false;
  }

  public bool orientationIsLandscape(DeviceOrientation orientation) {
    if (orientation == DeviceOrientation.LandscapeLeft) return true;
    if (orientation == DeviceOrientation.LandscapeRight) return true;
    return false;
  }

  /// <summary>
  /// FaceUp and FaceDown belong to neither the portrait nor the landscape test.
  /// </summary>
  public bool orientationIsFlat(DeviceOrientation orientation) {
    if (orientation == DeviceOrientation.FaceUp) return true;
    if (orientation == DeviceOrientation.FaceDown) return true;
    return false;
  }
  
  void LateUpdate () {
    
    // Only width is compared. A turn between Portrait and PortraitUpsideDown keeps the width and
    // causes no pass.
    if (savedScreenWidth != Screen.width) {
      orientationWillChange();
    }
    
  }

  public void startupOrientation() {
    orientationWillChange();
  }
  
  private void calculateScreenSize() {
    screenWidth = Screen.width;
    screenHeight = Screen.height;
  }

  /// <summary>
  /// Full recompute followed by an immediate, non-animated update: each mover gets
  /// orientationWillChange, moveToLerp(1) and orientationDidChange in that order.
  /// </summary>
  private void orientationWillChange() {
    calculateScreenSize();
    // Updated first so that LateUpdate does not start the pass again on the next frame.
    savedScreenWidth = screenWidth;
    loadConfig();
    calculateAspectScale();
    calculateResolutionMode();  
    setAtlasResolutions();
    BBFontController.instance.updateDynamicFlag();
    foreach (BBOrientationAnimation orientableObject in movers) {
      orientableObject.orientationWillChange();
      orientableObject.moveToLerp(1f);
      orientableObject.orientationDidChange();
    }
    
  }
  
}
