/*
 * Owns the single Origin SDK client used by the game. Start creates and starts the client and
 * keeps this object alive across scene loads. Update calls the client every frame, and pressing X
 * grants an achievement whose id counts up from 1. The static GrantAchievement lets other code,
 * such as OriginAchievement, grant by id without a reference to this object. OnDestroy shuts the
 * client down and clears the static reference.
 */
using UnityEngine;

public class OriginSDK : MonoBehaviour {

    /// <summary>
    /// Static so the static GrantAchievement can reach it. It is null before Start and after
    /// OnDestroy.
    /// </summary>
    public static Origin.SDK Instance = null;

    /// <summary>
    /// Sent as text and incremented after each X press, so the first press grants "1" and the next
    /// "2".
    /// </summary>
    int ID = 1;
    // Use this for initialization
    void Start () {
        Instance = new Origin.SDK();

        // Keeps the client and its per-frame Update alive when scenes change.
        DontDestroyOnLoad(this);

        // The disconnect handler only logs a message; it does not reconnect.
        Instance.Disconnected += Client_Disconnected;

        Origin.SDK.StartupInputT startupinput = new Origin.SDK.StartupInputT();
        startupinput.ContentId = "YOUR_CONTENT_ID";
        startupinput.MultiplayerId = "YOUR_MULTIPLAYER_ID";
        startupinput.Language = "en_US";
        startupinput.Title = "SDK Tool";

        Origin.SDK.StartupOutputT startupoutput;

        Origin.Data.OriginErrorT error = Instance.Startup(0, "YOUR_ORIGIN_SECRET_KEY", startupinput, out startupoutput);
    }

    static Origin.ResponseCallbackT<Origin.Data.AchievementT> GetAchievement1;
    static Origin.ResponseCallbackT<Origin.Data.AchievementT> GetAchievement2;

    // Update is called once per frame
    void Update () {
        // Start always runs before the first Update, so Instance is set here.
        Instance.Update();

        if (Input.GetKeyDown(KeyCode.X))
        {
            // The completion callback is empty and the returned error is not inspected, so the
            // outcome of the grant is not acted on.
            Origin.Data.OriginErrorT error = Instance.GrantAchievement(Instance.DefaultUser,
                                                                    Instance.DefaultPersona,
                                                                    ID.ToString(),
                                                                    "YOUR_ACHIEVEMENT_SET_ID",
                                                                    1,
                                                                    15000,
                                                                    (Origin.Data.AchievementT X, Origin.Data.OriginErrorT Y) =>
                                                                    {
                                                                    });
            ID++;
        }        
    }

    public static void GrantAchievement(string ID)
    {
        // Calls made before Start or after OnDestroy only log a message and grant nothing.
        if (Instance == null)
        {
            Debug.Log("Origin is not initialized.");
            return;
        }

        Origin.Data.OriginErrorT error = Instance.GrantAchievement(Instance.DefaultUser,
                                                                Instance.DefaultPersona,
                                                                ID,
                                                                "YOUR_ACHIEVEMENT_SET_ID",
                                                                1,
                                                                15000,
                                                                (Origin.Data.AchievementT X, Origin.Data.OriginErrorT Y) =>
                                                                {
                                                                });
    }

    void Client_Disconnected()
    {
        Debug.Log("Origin Disconnected");
    }

    void OnDestroy()
    {
        Debug.Log("Origin SDK Shutting Down.");
        // Clearing Instance afterwards sends later GrantAchievement calls to the not-initialized
        // branch.
        Instance.Shutdown();
        Instance = null;
    }
}
