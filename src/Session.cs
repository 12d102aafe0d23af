/*
 * Holds process-wide login state in static fields: the current user's data, which also supplies
 * the user id, and the item manager.
 */
using LitJson;

/// <summary>
/// session
/// </summary>
public class Session
{
    private static UserData m_MyUserData = new UserData();
    private static ItemManager _itemManager = new ItemManager();
    public const string KEY_USER_ID = "user_id";

    public Session() { }

    public static UserData myUserData{
        get { return m_MyUserData; }
    }

    public static int myUserId{
        get { return m_MyUserData.id; }
    }

    public static int GetLastLoginUserId() {
        return PlayerPrefsManager.GetInt(KEY_USER_ID);
    }

    /// <summary>
    /// Saves the id from the current user data so the next login can read it back through
    /// GetLastLoginUserId.
    /// </summary>
    public static void SaveLoginUserId() {
        PlayerPrefsManager.Set(KEY_USER_ID, myUserId);
    }

    public static ItemManager itemManager
    {
        get { return _itemManager; }
    }
}
