/*
 * A pickup that drifts toward the player along z with a pulsing label, and is collected once the
 * player is within its radius plus the magnet range. After that it flies to the player with
 * increasing speed, and on arrival it applies its effect according to type, shows a floating
 * "+value" message, plays a sound and an effect, and passes the type and value to the ship. An
 * item that reaches z -10 without being collected is destroyed.
 */
using INFO;

using UnityEngine;

public class Object_Item : ISceneObject
{
    public ITEM_TYPE type = ITEM_TYPE.SCORE;
    private float m_end_z = -10.0f;
    private float m_velocity_getin = 30.0f;
    private float m_accel_getin = 30.0f;
    private float m_speed_offset = 0.0f;
    private bool m_is_get = false;

    /// <summary>
    /// Amount set through SetValue; what it means depends on type.
    /// </summary>
    private int m_value = 1;

    private Transform m_model_bg;
    private TextMesh m_text_mesh;
    private Vector3 m_text_scale;
    private Color m_text_color;
    private Color m_text_color_overlay = Color.white;

    private float m_elapsed_time = 0.0f;

    public Object_Item()
        : base()
    {
    }

    public void SetValue(int value)
    {
        m_value = value;
    }

    protected override void OnCreate()
    {
        m_type = TYPE.ITEM;
        m_model_bg = transform.FindChild("Model_BG");

        // The Text child is optional; without it the pulse animation is skipped.
        if (transform.FindChild("Text") != null)
        {
            m_text_mesh = transform.FindChild("Text").GetComponent<TextMesh>();
            m_text_scale = m_text_mesh.transform.localScale;
            m_text_color = m_text_mesh.color;
        }
    }

    protected override void OnBind()
    {
        m_speed = UnityEngine.Random.Range(10.0f, 6.0f);
        m_radius = 0.5f;

        m_velocity_getin = 30.0f;
        m_accel_getin = 30.0f;

        // Starts with extra forward speed of 1.5 times the player speed; OnProcess lowers it by 20
        // per second down to -10.
        m_speed_offset = PLAYER.speed * 1.5f;
        m_is_get = false;
    }

    protected override void OnDestroy()
    {
    }

    protected override void OnCheckCrash()
    {
        if (SCENE.player != null && m_is_get == false)
        {
            Vector3 off = SCENE.player.transform.position - transform.position;
            float dist = off.magnitude;

            // The magnet range widens the pickup distance; once it is triggered, only the homing
            // branch of OnProcess runs.
            if (dist <= m_radius + PLAYER.Magnetic)
                m_is_get = true;
        }
    }

    private void OnPassed()
    {
    }

    private void OnGetInPlayer()
    {
        // Destruction is requested first; the rest of the method still runs in this call.
        SetDestroy();

        string sound_path = "get_item";
        string gain_msg = string.Empty;
        Color message_color = Color.white;

        int final = m_value;

        if (type == ITEM_TYPE.BATTERY)
        {
            gain_msg = "+" + final;
            message_color = Color.yellow;
            PLAYER.DeltaBattery(final);
        }
        else if (type == ITEM_TYPE.ENERGY)
        {
            gain_msg = "+" + final;
            message_color = Color.blue;
            PLAYER.DeltaEnergy(final);
        }
        else if (type == ITEM_TYPE.CELL)
        {
            sound_path = "get_item_cell";
            // Cell and score show the amount returned by PLAY rather than the raw value, so the
            // message reflects any adjustment.
            int final_cell = PLAY.OnGainCell(final);
            gain_msg = "+" + final_cell.ToString();
            message_color = Color.green;
        }
        else if (type == ITEM_TYPE.SCORE)
        {
            int final_score = PLAY.OnGainScore(final);
            gain_msg = "+" + final_score;
            message_color = Color.white;
        }
        else if (type == ITEM_TYPE.POWER)
        {
            // Value is passed as a hundredth, so 5 gives 0.05, and it also extends the remaining
            // time of booster slots 0 and 1 when they exist.
            PLAYER.PowerUp(final * 0.01f, true);

            IBooster booster1 = SCENE.player.GetBooster(0);
            IBooster booster2 = SCENE.player.GetBooster(1);

            if (booster1 != null)
                booster1.DeltaLeftTime(final);

            if (booster2 != null)
                booster2.DeltaLeftTime(final);

            gain_msg = "+" + final;
            message_color = Color.red;
        }

        WorldItem_GetItem worlditem = UI.CreateWorldItem<WorldItem_GetItem>();
        worlditem.BindInfo(transform.position, gain_msg, message_color);

        SOUND.PlaySound("Sound/Effect/Play/Item/" + sound_path, 0.75f, false);

        Effect eff = EFF.PlayEffect("Particle/Common/Eff_Item_Get", SCENE.player.transform.position, Quaternion.identity, 0.0f);
        eff.transform.parent = SCENE.player.transform;

        // Lets the ship pass the pickup on to its drones.
        SCENE.player.OnGetItem(type, final);
    }

    protected override void OnProcess(float deltaTime)
    {
        if (m_is_get == false || SCENE.player == null)
        {
            m_elapsed_time += deltaTime;
            if (m_text_mesh != null)
            {
                // Blend factor goes between 0 and 1 twice per second, pulsing colour and scale
                // together.
                float overlay = Mathf.Sin(m_elapsed_time * Mathf.PI * 4.0f) * 0.5f + 0.5f;
                m_text_mesh.color = Color.Lerp(m_text_color, m_text_color_overlay, overlay);
                m_text_mesh.transform.localScale = Vector3.Lerp(m_text_scale, m_text_scale * 1.1f, overlay);
                m_model_bg.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.2f, overlay);
            }

            m_speed_offset = Mathf.Max(-10.0f, m_speed_offset - 20.0f * deltaTime);

            Vector3 pos = transform.position;

            // Speed relative to the player, scaled from 0.5 at z 0 up to 1 at z 50; for example,
            // at z 25 it is multiplied by 0.75, so items slow as they approach.
            float z = m_speed + m_speed_offset - PLAYER.speed;
            z *= Mathf.Clamp01(pos.z / 50.0f) * 0.5f + 0.5f;
            pos.z += z * deltaTime;

            transform.position = pos;

            if (transform.position.z <= m_end_z)
            {
                SetDestroy();
                OnPassed();
            }
        }
        else
        {
            Vector3 off = SCENE.player.transform.position - transform.position;
            float dist = off.magnitude;
            off.Normalize();

            // Homing speed starts at 30 and grows by 30 per second, so a far item catches up with
            // a moving player.
            m_velocity_getin += m_accel_getin * deltaTime;
            float change = m_velocity_getin * deltaTime;

            // Collected when the player is within this frame's step plus 0.3, so the item never
            // overshoots.
            if (dist <= change + 0.3f)
            {
                OnGetInPlayer();
            }
            else
            {
                Vector3 pos = transform.position + off * change;
                transform.position = pos;
            }
        }
    }
}
