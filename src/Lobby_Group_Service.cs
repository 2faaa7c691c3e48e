/*
 * Runs the lobby's Google Play panel. Awake binds the login button, the leaderboard "on" sprite,
 * and the connected group with its name label and portrait, all found under this object by child
 * name. OnInvalidate sets the panel from GooglePlayConnection.state and the signed-in player: it
 * shows either the login button or the player's name and portrait. Nothing here watches the
 * connection, so the panel changes only when OnInvalidate is called again. The buttons pass
 * connect, leaderboard and achievement requests to MANAGER, and log an analytics view before each
 * of the two boards.
 */
using UnityEngine;

public class Lobby_Group_Service : MonoBehaviour
{
    // bd.
    private UISprite m_button_login;
    private GameObject m_button_leaderboard_on;

    private GameObject m_group_connected;
    private UILabel m_label_player_name;
    private UITexture m_texture_player_portrait;

    void Awake()
    {
        BindUI();
    }

    void BindUI()
    {
        // Every lookup needs the named child to exist; a missing one gives null and Awake throws
        // on the member access that follows.
        m_group_connected = this.transform.FindChild("Group_Connected").gameObject;
        m_label_player_name = m_group_connected.transform.FindChild("Label_Name").GetComponent<UILabel>();
        m_texture_player_portrait = m_group_connected.transform.FindChild("Texture_Portrait").GetComponent<UITexture>();


        m_button_leaderboard_on = m_group_connected.transform.FindChild("Button_LeaderBoard").FindChild("Sprite_On").gameObject;
        m_button_login = this.transform.FindChild("Button_GooglePlay").GetComponent<UISprite>();
    }

    public void OnInvalidate()
    {
        var isConnected = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;

        m_button_login.gameObject.SetActive(!isConnected);
        
        m_button_leaderboard_on.SetActive(isConnected);
        // The group is hidden first so that it stays hidden while connected but the player is
        // still null.
        m_group_connected.SetActive(false);

        if (isConnected)
        {
            if (SA_Singleton<GooglePlayManager>.instance.player != null)
            {
                m_group_connected.SetActive(true);
                string player_name = SA_Singleton<GooglePlayManager>.instance.player.name;
                m_label_player_name.text = player_name;

                Texture2D icon = SA_Singleton<GooglePlayManager>.instance.player.icon;
                // A null icon leaves the portrait's earlier texture in place.
                if (icon != null)
                {
                    m_texture_player_portrait.mainTexture = icon;
                }
            }
        }
    }

    public void OnButton_GooglePlayGameService_Connect()
    {
        MANAGER.PlayService_Connect();
    }

    public void OnButton_GooglePlayGameService_ShowLeaderBoard()
    {
        MANAGER.Analytics_View("Lobby_LeaderBoard");
        MANAGER.ShowLeaderBoard();
    }

    public void OnButton_GooglePlayGameService_ShowAchieve()
    {
        MANAGER.Analytics_View("Lobby_Achieve");
        MANAGER.ShowAchieve();
    }
}
